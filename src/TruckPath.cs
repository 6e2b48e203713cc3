/*
 * Defines a route segment: ordered waypoints and the segments that may follow it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TruckPath : MonoBehaviour {
    public TruckPath[] connectedPaths = new TruckPath[] { };
    public Transform[] points;

    void Update () {
    }
}
