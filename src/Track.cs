/*
 * Marks a lane by the spawn position captured in Awake and the car now on it.
 */
using UnityEngine;

public class Track : MonoBehaviour
{
    public RaceCar assignedCar;

    private Vector3 trackPosition;

    public void Awake()
    {
        trackPosition = transform.position;
    }

    public Vector3 TrackPosition
    {
        get { return trackPosition; }
    }
}
