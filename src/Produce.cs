using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// A produce whose children are its types. Init sends it along pathPoints to the sorting point,
/// where it waits waitTime for a box; DoPath with isBoxPath sends it into a box.
/// </summary>
public class Produce : ObjectSequence {

    [Header("Settings")]
    public Vector3[] pathPoints;
    public float pathDuration = 1;
    public float waitTime = 10;

    // Clicks are ignored while it travels to the sorting point and after its wait has ended.
    public bool isDisabled;
    public bool isSelected;

    public event UnityAction<bool, Produce> DestinationReached;
    public event UnityAction OnWaitTimeEnd;

    public void Init() {
        this.isDisabled = true;
        this.DoPath(this.pathPoints, this.pathDuration, false);
    }

    public void DoPath(Vector3[] points, float duration, bool isBoxPath) {
        transform.DOPath(points, duration).SetEase(Ease.Linear).OnComplete(() => {
            if (!isBoxPath) {
                this.isDisabled = false;
                Invoke("WaitTimeEnd", this.waitTime);
            }
            this.DestinationReached?.Invoke(isBoxPath, this);
        });
    }

    public void KillTimer() {
        CancelInvoke("WaitTimeEnd");
    }

    private void WaitTimeEnd() {
        this.isDisabled = true;
        this.OnWaitTimeEnd?.Invoke();
    }
}
