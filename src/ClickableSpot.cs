/*
 * A spot that slides vertically between its starting height, recorded in Start, and screen_y; each
 * DoProccess call reverses direction and keeps a single mouse handler on its colorSequence.
 * Presses are forwarded through OnClickableSpotClick, and hovering fades the sprite that
 * this[target] returns in and out.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine.Events;

public class ClickableSpot : Spot
{
    public float screen_y;
    public float start_y;

    public bool isOnScreen;

    public event UnityAction<ClickableSpot> OnClickableSpotClick;

    public override bool spotIsReady
    {
        get{ return base.spotIsReady; }
    }

    public void Start()
    {
        this.start_y = this.transform.position.y;
    }

    public override void DoProccess()
    {
        // Killing the tween also drops its OnComplete, so isOnScreen keeps its old value and a
        // call made mid-slide sends the spot the same way again.
        this.transform.DOKill();

        // Removing first keeps one handler however often DoProccess is called.
        colorSequence.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent -= ClickableSpot_MouseEvent;
        colorSequence.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += ClickableSpot_MouseEvent;

        if (this.isOnScreen)
            this.MoveOut();
        else
            this.MoveIn();

        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
    }

    private void ClickableSpot_MouseEvent(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {
            if (OnClickableSpotClick != null)
                OnClickableSpotClick(this);
        }

        if (type == MouseEventType.ENTER)
        {
            this[target].DOKill();
            this[target].DOFade(1, 0.25f);
        }

        if (type == MouseEventType.EXIT)
        {
            this[target].DOKill();
            this[target].DOFade(0, 0.25f);
        }
    }

    public void MoveIn()
    {
        // The random 0.15 to 0.25 second delay staggers several spots; isOnScreen turns true only
        // when the move finishes.
        this.transform.DOMoveY(screen_y, moveDuration).SetDelay(Random.Range(0.15f, 0.25f)).SetEase(moveInType).OnComplete(() =>
        {
            this.isOnScreen = true;
        });
    }

    public void MoveOut()
    {
        this.transform.DOMoveY(start_y, moveDuration).SetDelay(Random.Range(0.15f, 0.25f)).SetEase(moveOutType).OnComplete(()=>
        {
            this.isOnScreen = false;
        });
    }
}
