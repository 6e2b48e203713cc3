/*
 * Moves a spawned group of capsules vertically and reports clicks on them. Activate attaches click
 * handlers, caches each capsule's letter ObjectSequence and tweens the group to END_Y. When the
 * tween finishes, CheckElements logs how many still-active capsules showed the correct letter and
 * then destroys the group.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

public class A_ElementSequence : MonoBehaviour {
	#region REFERENCES
	[Header("References")]
	public GameObject[] capsuleElements;
	/// <summary>
	/// Filled by Activate. Entry i is the letter sequence of capsuleElements[i], the second
	/// ObjectSequence found under it.
	/// </summary>
	[ReadOnly]public ObjectSequence[] letterSequenceArray;
	#endregion
	#region SETTINGS
	[Header("Settings")]
	public float END_Y;
	public float moveDuration;
	public readonly int correctIndex = 5;
	public Ease moveType = Ease.OutExpo;

    public event UnityAction<ObjectSequence> OnCapsuleClickEvent;
	#endregion

	#region METHODS
	public void Activate ()
	{
		foreach (GameObject go in capsuleElements) {
			go.gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnCapsuleElementClick;
		}

		letterSequenceArray = new ObjectSequence[capsuleElements.Length];

		for (int i = 0; i < capsuleElements.Length; i++) {
			letterSequenceArray [i] = capsuleElements [i].GetComponentsInChildren<ObjectSequence> () [1];
		}

		// CheckElements runs only after the move ends, so the group lives for moveDuration plus
		// 0.1 s.
		transform.DOMoveY (END_Y, moveDuration).SetEase(moveType).OnComplete (CheckElements);
	}

	private void CheckElements ()
	{
		int remains = 0;

		foreach (GameObject target in capsuleElements) {
			ObjectSequence secondSequence = target.GetComponentsInChildren <ObjectSequence> () [1];

			// Capsules hidden by a correct click are skipped, so only unclicked correct letters
			// count as missed.
			if (secondSequence.transform.parent.gameObject.activeSelf) {
				if (secondSequence.CurrentChildIndex == correctIndex)
					remains++;
			}
		}

		if (remains > 0) {
			Debug.Log (string.Format ("You missed {0} items with the letter A", remains));
		}

		Destroy (gameObject, 0.1f);
	}
	#endregion
	#region PROCCESULUI
	void OnCapsuleElementClick (GameObject target, MouseEventType type)
	{
		// Only press events are forwarded, and they pass the letter sequence rather than the
		// capsule.
		if (type == MouseEventType.DOWN) {
			if (OnCapsuleClickEvent != null)
				OnCapsuleClickEvent (target.GetComponentsInChildren<ObjectSequence> () [1]);
		}

	}
	#endregion


}
