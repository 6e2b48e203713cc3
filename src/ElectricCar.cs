/*
 * Moves a car along x with DOTween in two stages: to startX on entry and, when advance is set, on
 * to endX, where it raises raceFinished. ResetCar puts it back at the position captured in Awake
 * and hides it.
 */
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;

public class ElectricCar : ObjectSequence
{

    public float moveToStartDuration;
    public float moveToEndDuration;
    public float startX, endX;
    public Ease enterType = Ease.OutExpo;
    public Ease leaveType = Ease.InOutExpo;
    public bool colorIsSet;

    public bool raceFinished { get; private set; }
    private Vector3 startPosition;

    public void Awake()
    {
        startPosition = transform.position;
    }

    public void Move(float delay = 0, bool advance = false)
    {
        // A fresh random duration between 2.5 and 3.5 seconds on every call makes cars finish at
        // different times.
        moveToEndDuration = UnityEngine.Random.Range(2.5f, 3.5f);
        raceFinished      = false;
        transform.DOMoveX(startX, moveToStartDuration).SetEase(enterType).SetDelay(delay).OnComplete(() =>
        {
            if (advance)
            {
                transform.DOMoveX(endX, moveToEndDuration).SetEase(leaveType).SetDelay(delay).OnComplete(() =>
                {
                    raceFinished = true;
                });
            }
        });
    }

    public void ResetCar()
    {
        transform.position = startPosition;
        gameObject.SetActive(false);
    }
}
