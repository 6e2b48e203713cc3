/*
 * A sorting box stays unclickable from Awake until Move slides it along x to X_POSITION and that
 * tween completes. ProduceBoxMouseEvent binds the shared mouse-event helper to this box type.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class ProduceBox : MonoBehaviour {
    [Header("Settings")]
    public Transform[] atachedPathPoints;
    public float X_POSITION;
    public float duration;
    public Ease easeType = Ease.Linear;
    public bool interactable = true;

    public void Awake() {
        this.interactable = false;
    }

    public void Move() {
        transform.DOMoveX(X_POSITION, duration)
            .SetEase(easeType)
            .OnComplete(() => {
                this.interactable = true;
            });
    }
}

public class ProduceBoxMouseEvent : GenericMouseEvent<ProduceBox> {
}
