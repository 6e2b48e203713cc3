/*
 * Handles a clickable group of item sprites that uses a DOTweenAnimation for showing and hiding.
 * Activate plays the tween forward, shuffles the items and shows some of them with one child
 * index. DoBack plays the tween backward, and DoReset hides all items. Mouse input is ignored
 * while the tween plays; otherwise a press raises OnClickableStuffClickEvent and hovering toggles
 * the border.
 */
using UnityEngine;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Common;
using UnityEngine.Events;

public class ClickableStuffGroup : MonoBehaviour {
    #region REFERENCES
    [Header("References")]
	public ObjectSequence[] groupElements;
	public GameObject groupBorder;
	public DOTweenAnimation stuffTween;
	#endregion
	#region SETTINGS
	[Header("Settings")]
	[ReadOnly]public int state = -1;
    #endregion
    #region DELEGATES, EVENTS
    public event UnityAction<ClickableStuffGroup> OnClickableStuffClickEvent;
    #endregion
    #region PROPRIETIES
    public bool Ready
	{
		get
		{
			return !stuffTween.tween.IsPlaying();
		}		   
	}
	#endregion 

	#region UNITY_FUNCTIONS
	public void Start () {
		// Replaces any inspector value with this object's own DOTweenAnimation.
		stuffTween = GetComponent <DOTweenAnimation>();

		if(stuffTween == null){
			throw new System.Exception("No component of type " + typeof(DOTweenAnimation) + " atached on this gameObject! ");
		}

		if (groupBorder == null) {
			// Defaults the border to the first child.
			groupBorder = transform.GetChild(0).gameObject;
		}

		gameObject.AddComponent<MouseEventSystem>().MouseEvent += ClickableStuffGroup_MouseEvent;
		MouseEventProccessor.Instance.captureMouseMouveEvents = true;
	}
    #endregion

    #region METHODS
    public void DoBack ()
	{
		stuffTween.DOPlayBackwards ();
	}

	public void Activate (int count, int blockedIndex, int childIndex)
	{
		DoReset ();
		stuffTween.DOPlayForward();

		// Shuffling makes the shown items a random subset of the positions.
		ArrayUtils.randomize (ref groupElements);

		if (count != -1) {
			state = 1;
			for (int i = 0; i < count; i++) {
				groupElements [i].gameObject.SetActive (true);
				groupElements[i].setCurrentChildIndex(childIndex);
			}
		} else {
			// Draws a count from 1 to the number of items, with blockedIndex added as a block. The
			// drawn value is then read back through getLastBlock as the loop bound.
			Randomizer countRandomizer = new Randomizer (1, groupElements.Length);

			countRandomizer.randomRule.addBlock (blockedIndex);
			countRandomizer.getRandom ();

			for (int i = 0; i < countRandomizer.randomRule.getLastBlock(); i++) {
				groupElements [i].gameObject.SetActive (true);
				groupElements[i].setCurrentChildIndex(childIndex);
			}
		}
	}

	public void DoReset ()
	{
		state = -1;
		foreach (ObjectSequence seq in groupElements) {
			seq.gameObject.SetActive (false);
		}
	}
	#endregion
	#region EVENTS
	private void ClickableStuffGroup_MouseEvent (GameObject target, MouseEventType type)
	{
        if (!Ready)
			return;

		if (type == MouseEventType.DOWN)
		{
            if (OnClickableStuffClickEvent != null)
                OnClickableStuffClickEvent(this);
        }

		if (type == MouseEventType.ENTER)
		{
			groupBorder.SetActive (true);
		}

		if (type == MouseEventType.EXIT)
		{
			groupBorder.SetActive (false);
		}
	}
	#endregion

}
