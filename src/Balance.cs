/*
 * Turns a set of plates into a click-to-answer comparison. Start attaches a SequenceMouseEvent to
 * each plate. A press compares the active-transform counts of the clicked plate and the first
 * other plate, and raises OnPlateClickEvent with the result. A correct press (the clicked plate
 * has fewer) blocks further clicks and adds massModifier to the other plate's Rigidbody2D, and
 * every press flashes the clicked plate's highlight sprite.
 */
using UnityEngine;
using System.Linq;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Events;
using UnityEngine.Events;

public class Balance : MonoBehaviour
{
    [Header("References")]
    public ObjectSequence[] plates;

    [Header("Settings")]
    public float massModifier = 0.05f;

    private bool canClick = true;

    public event UnityAction<bool, Balance, GameObject> OnPlateClickEvent;

    /// <summary>
    /// Counts the target and each active descendant, since the no-argument GetComponentsInChildren
    /// skips inactive objects; with hierarchies otherwise alike, a plate showing 3 of 5 items
    /// counts 2 fewer than one showing all 5.
    /// </summary>
    public int this[Transform target]
    {
        get {
            return target.GetComponentsInChildren<Transform> ().Length;
        }
    }

    public SpriteRenderer this[int index]
    {
        get {
            return plates [index].transform.GetChild (0).gameObject.GetComponent<SpriteRenderer>();
        }
    }

	public void Start ()
    {
	    foreach(ObjectSequence s in plates)
        {
            s.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += Balance_MouseEvent;
        }
	}

    private void Balance_MouseEvent(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && this.canClick)
        {
            Transform selectedTransform = target.transform;
            Transform otherTransform = plates.Where(x => x.gameObject != target.gameObject).FirstOrDefault().transform;

            if (OnPlateClickEvent != null)
                OnPlateClickEvent(this[selectedTransform] < this[otherTransform], this, target.gameObject);

            if (this[selectedTransform] < this[otherTransform])
            {
                this.canClick = false;
                Debug.Log("Good!");
                otherTransform.GetComponent<Rigidbody2D>().mass += massModifier;
            }
            else
            {
                Debug.Log("Bad!");
            }

            SpriteRenderer selectRenderer = this[System.Array.IndexOf(plates, target)];

            selectRenderer.DOKill();
            selectRenderer.gameObject.SetActive(true);
            selectRenderer.color = Color.white;
            selectRenderer.DOFade(0, 2.5f).OnComplete(() => {
                selectRenderer.gameObject.SetActive(false);
            });
        }
    }
}
