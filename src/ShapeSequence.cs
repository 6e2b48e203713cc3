/*
 * Holds one spawned shape: the current child of this sequence carries a nested sequence whose
 * chosen child is the visible, clickable shape. SetShape must run first, since it fills childShape
 * and attaches the click handler that shapeIndex, Shape and OnBad rely on. Only the first click
 * raises OnShapeClickEvent; the owner then calls OnGood, OnBad or MoveBack.
 */
using UnityEngine.Events;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using DG.Tweening;

public class ShapeSequence : ObjectSequence 
{
    public event UnityAction<ShapeSequence> OnShapeClickEvent;

    bool onceClicked;
    ObjectSequence childShape;

    public bool isGoodShape { get; private set; }
    public Vector3 startPosition { get; set; }
    public int shapeIndex { get { return childShape.CurrentChildIndex; } }

    public GameObject Shape { get { return childShape.CurrentChild; } }

    public void SetShape(int shapeIndex = -1, bool isGoodTarget = false)
    {
        childShape = CurrentChild.GetComponent<ObjectSequence>();
        isGoodShape = isGoodTarget;

        // -1 picks a random shape from the nested sequence; any other value is used as the shape
        // child index.
        if (shapeIndex == -1)
        {
            childShape.setRandomCurrentChildIndex();
        } else
        {
            childShape.setCurrentChildIndex(shapeIndex);
        }

        childShape.CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += OnShapeClick;
    }

    public void MoveBack()
    {
        transform.DOMove(startPosition, 0.5f).OnComplete(()=> {
            Destroy(gameObject);
        });
    }

    public void OnBad()
    {
        Shape.GetComponent<MouseEventSystem>().MouseEvent -= OnShapeClick;
        Shape.AddComponent<_2dxFX_GrayScale>();
    }

    public void OnGood()
    {
        // Tilts 10 degrees either way at even odds; the 0.6 s destroy lets the 0.5 s tweens finish
        // first.
        float rotateSide = Random.value >= 0.5f ? -10 : 10;
        transform.DORotate(new Vector3(0, 0, rotateSide), 0.45f);
        transform.DOScale(1.05f, 0.5f);
        Destroy(gameObject, 0.6f);
    }

    void OnShapeClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (onceClicked)
                return;
            if (OnShapeClickEvent != null)
                OnShapeClickEvent(this);
            onceClicked = true;
        }
    }
}
