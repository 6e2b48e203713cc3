/*
 * A clickable card that is itself an ObjectSequence, whose current child holds another sequence. A
 * click reports whether that inner sequence shows its first child, along with this card. Hovering
 * swaps sprites and tilts the card. MoveIn slides it up to Y_Pos1 and opens clicks, AddGrayScale
 * greys it and closes them, and MoveOut slides it down to Y_Pos2, then clears the grey,
 * straightens it and raises StuffSequenceReadyEvent.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

public class ClickableStuffSequence : ObjectSequence {

    [Header("General references")]
    public Sprite hoverSprite;
    public Sprite defaultSprite;
    public bool canClick;

    public readonly float Y_Pos1 = -1.68f;
    public readonly float Y_Pos2 = -8f;

    [Header("Settings")]
    public float duration = .5f;
    public Ease easeType = Ease.OutExpo;

    SpriteRenderer _renderer;

    public event UnityAction<bool, ClickableStuffSequence> OnStuffClickEvent;
    public event UnityAction StuffSequenceReadyEvent;

    // Start is called before the first frame update
    void Start() {
        // Setup only runs in play mode.
        if (Application.isPlaying) {
            this._renderer = GetComponent<SpriteRenderer>();
            this.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += OnStuffClick;
            // Mouse-move capture is a single flag on the shared processor, and every instance
            // switches it on here.
            MouseEventProccessor.Instance.captureMouseMouveEvents = true;    
        }
    }

    public ObjectSequence CurrentStuffSequence
    {
        get
        {
            // Each child of this sequence is expected to carry its own ObjectSequence;
            // GetComponent returns null when one is missing.
            return this.CurrentChild.GetComponent<ObjectSequence>();
        }
    }
   

    /// <summary>
    /// Eveniment: cand este aplasat un bonus
    /// </summary>
    /// <param name="target"></param>
    /// <param name="type"></param>
    private void OnStuffClick(ObjectSequence target, MouseEventType type) {
        if (type == MouseEventType.CLICK) {
            if(canClick) {
                this.OnStuffClickEvent?.Invoke(this.CurrentStuffSequence.CurrentChildIndex == 0, this);
            }
        }
        // Hover effects apply only while clickable; DOKill stops any running rotation first so
        // tilt and untilt tweens do not overlap.
        if (type == MouseEventType.ENTER && canClick) {
            this._renderer.sprite = this.hoverSprite;
            this.transform.DOKill();
            // The tilt goes either 10 or -10 degrees about z, picked at random.
            Vector3 angle = new Vector3(0, 0, (Random.value >= .5f) ? 10 : -10);
            this.transform.DORotate(angle, 0.25f).SetEase(Ease.OutExpo);
        }
        if (type == MouseEventType.EXIT && canClick) {
            this._renderer.sprite = this.defaultSprite;
            this.transform.DOKill();
            this.transform.DORotate(Vector3.zero, 0.25f).SetEase(Ease.OutExpo);
        }
    }

    /// <summary>
    /// Mutarea obiectului
    /// </summary>
    /// <param name="delay"></param>
    public void MoveIn (float delay) {
        var sr = this.GetComponentsInChildren<SpriteRenderer>();
        foreach (var spr in sr) {
            // Grey effects are stripped here too, so a card moved in after AddGrayScale without a
            // MoveOut shows in colour.
            if (spr.GetComponent<_2dxFX_GrayScale>() != null) {
                Destroy(spr.GetComponent<_2dxFX_GrayScale>());
            }
        }
        transform.DOMoveY(Y_Pos1, this.duration).SetDelay(delay).SetEase(easeType).OnComplete(() => {
            canClick = true;
        });
    }
    public void MoveOut (float delay) {
        transform.DOMoveY(Y_Pos2, this.duration).SetDelay(delay).SetEase(easeType).OnComplete(() => {
            RemoveGrayScale();
        });
    }
    public void AddGrayScale () {
        canClick = false;
        var sr = this.GetComponentsInChildren<SpriteRenderer>();
        foreach(var spr in sr) {
            // GetComponentsInChildren includes this object's own renderer, so the card and every
            // child sprite turn grey.
            spr.gameObject.AddComponent<_2dxFX_GrayScale>();
        }
    }

    public void RemoveGrayScale () {
        var sr = this.GetComponentsInChildren<SpriteRenderer>();
        foreach (var spr in sr) {
            if (spr.GetComponent<_2dxFX_GrayScale>() != null) {
                Destroy(spr.GetComponent<_2dxFX_GrayScale>());
            }
        }
        // Clears any tilt left from a hover whose EXIT tween was cut short or skipped while the
        // card was unclickable.
        this.transform.rotation = Quaternion.Euler(Vector3.zero);
        StuffSequenceReadyEvent?.Invoke();
    }
}
