/*
 * Runs a two-choice round game that climbs upward. Each round instantiates the sequence prefab one
 * stepY higher on a random side, moves the camera there, and sets one of its two ElementSequence
 * children to child 0, the good slot, and the other to child 1, each showing a variant drawn from
 * its own randomizer. Clicks stay blocked until the camera move finishes. A good click slides the
 * wrong element away and the right one to centre, then spawns the next round. Repeat clicks on the
 * same wrong element cost only one life.
 */
using System;
using System.Linq;
using UnityEngine;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Sound;
using DG.Tweening;

public class SequenceSpawner : MainGameScript {

	#region Fields

	[Header("References")]

	public LifeHUD lifeHud;

	public AudioClip goodFXClip;

	public AudioClip badFXClip;

	public GameObject sequencePrefab;

	[Header("Settings")]

	public float stepY = 12f;

	public float xOffset;

	public int toAsk;

	public int asked;

	/// <summary>
	/// Y of the last spawned sequence; it starts at 0, so the first round spawns at y = stepY (12
	/// by default).
	/// </summary>
	private float currentY;

	private Randomizer goodSequenceRandomizer;

	private Randomizer badSequenceRandomizer;

	private ObjectSequence goodSequence;

	private ObjectSequence badSequence;

	private ObjectSequence currentGood;

	private ObjectSequence currentBad;

	private GameObject spawnedSequence;

	private GameObject oldSequence;

	/// <summary>
	/// Starts false and is set true only in Instance_MoveDoneEvent, so nothing is clickable before
	/// the first camera move ends.
	/// </summary>
	private bool canClick = false;

	private SoundManager sManager;

	private SoundClip goodFXSoundclip;

	private SoundClip badFXSoundclip;

	/// <summary>
	/// The last wrong element clicked this round; a second click on it returns before any life is
	/// taken.
	/// </summary>
	private GameObject lastTarget = null;

	#endregion

	#region MonoBehaviour

	private void Start ()
	{
		SoundManager.reset ();

		sManager = SoundManager.getInstance ();

		goodFXSoundclip = sManager.addSound (goodFXClip, "SFX");

		badFXSoundclip = sManager.addSound (badFXClip, "SFX");

		// Both template sequences are found by name among the prefab's children, inactive ones
		// included, and their children seed the two randomizers.
		goodSequence = sequencePrefab.GetComponentsInChildren<ObjectSequence> (true).Where(x => x.name == "good").FirstOrDefault();

		badSequence = sequencePrefab.GetComponentsInChildren<ObjectSequence>(true).Where(x => x.name == "bad").FirstOrDefault ();

		goodSequenceRandomizer = new Randomizer (goodSequence.children, false);

		badSequenceRandomizer = new Randomizer (badSequence.children, false);

		// Spawn the first forward sequence:
		SpawnForwardSequence ();
	}

	#endregion

	#region Methods

	/// <summary>
	/// Instantiate prefab of sequence holder.
	/// </summary>
	private void SpawnForwardSequence ()
	{
		// The count is checked when the next round would start, so the win comes right after the
		// toAsk-th good pick.
		if (asked >= toAsk) {

			Debug.Log ("END GAME!");

			die (ExitVal.Win);

			return;
		}

		// With xOffset 3, each round lands at x = -3 or x = 3 with equal chance.
		var targetX = UnityEngine.Random.value < 0.5f ? xOffset * -1 : xOffset;

		// Example: with currentY 12 and stepY 12, the new sequence spawns at y = 24.
		spawnedSequence = Instantiate (sequencePrefab, new Vector3 (targetX, this.currentY + stepY, 0), Quaternion.identity);

		CameraController.Instance.Move (spawnedSequence.transform.position);

		// Subscribed on every spawn; the handler unsubscribes itself, so it runs once per camera
		// move.
		CameraController.Instance.MoveDoneEvent += Instance_MoveDoneEvent;

		// Now set up randomizable childs

		var elements = spawnedSequence.GetComponentsInChildren<ElementSequence> ();

		// Adds a MouseEvent component for all the possible childs

		foreach (var element in elements) {
			
			// Each element of the new instance gets its own mouse component, and every click is
			// routed to SequenceSpawner_MouseEvent.
			element.gameObject.AddComponent<SequenceMouseEvent> ().MouseEvent += SequenceSpawner_MouseEvent;
		}
		
		// Set up which is the right and wrong gameobject:
		
		var goodTargetIndex = UnityEngine.Random.Range (0, 2);
		
		// Range(0, 2) yields 0 or 1; child index 0 marks the good slot, which the click handler
		// checks.
		elements [goodTargetIndex].setCurrentChildIndex (0);

		// The element that is not the good one gets child index 1, the bad slot.
		var bad = elements.Where (x => x.gameObject != elements [goodTargetIndex].gameObject).FirstOrDefault();
		
		bad.setCurrentChildIndex (1);

		// Check for emptiness:

		if (!goodSequenceRandomizer.randomRule.hasNumbersLeft ()) 
		{
			// The rule is refilled once all its numbers are used, before the next draw.
			goodSequenceRandomizer.randomRule.Reset ();
		}

		if (!badSequenceRandomizer.randomRule.hasNumbersLeft ()) 
		{
			badSequenceRandomizer.randomRule.Reset ();
		}
		
		// The chosen slot child is itself a sequence; its shown variant comes from the good
		// randomizer, while the other element draws from the bad one.
		currentGood = elements[goodTargetIndex].CurrentChild.GetComponent<ObjectSequence>();

		currentGood.setCurrentChildIndex (goodSequenceRandomizer.getRandom ());
		
		currentBad = elements.Where (x => x.gameObject != elements [goodTargetIndex].gameObject).FirstOrDefault().CurrentChild.GetComponent<ObjectSequence>();

		currentBad.setCurrentChildIndex ( badSequenceRandomizer.getRandom ());

		// currentY follows the actual spawn height so the next round stacks stepY above it.
		this.currentY = spawnedSequence.transform.position.y;

		// The wrong-click memory is cleared for the new round.
		lastTarget = null;

	}

	private void SequenceSpawner_MouseEvent(ObjectSequence target, MouseEventType type)
	{
		if (type == MouseEventType.UP && canClick) {
			
			// Index 0 is the slot set as good in SpawnForwardSequence.
			if (target.CurrentChildIndex == 0) {
				
				// Good!
				
				canClick = false;

				goodFXSoundclip.Play ();
				
				Debug.Log ("Good!");
				
				// asked counts good picks only; SpawnForwardSequence compares it with toAsk.
				asked++;

				// The finished instance is kept so Instance_MoveDoneEvent destroys it after the
				// camera has moved away. Its wrong element's parent then slides 12 units away from
				// the picked one: with the target at x 2 and the parent at x -1, the parent moves
				// to -13.
				oldSequence = spawnedSequence;

				// Move the bad element out

				// Decide which side to move it depending on its target current position

				currentBad.transform.parent.DOMoveX((target.transform.position.x < currentBad.transform.parent.position.x) ? 
				                                    currentBad.transform.parent.position.x + 12 : currentBad.transform.parent.position.x - 12
				                                    ,0.5f,false).SetEase(Ease.InSine).SetDelay(0.1f);

				//	Move the good element in

				target.transform.DOLocalMoveX (0, 0.5f, false).SetEase (Ease.InSine).OnComplete (() => 
				                                                                                 { 
					// The next round spawns only after the good element has centred (0.5 s);
					// canClick stays false until that spawn's camera move completes.
					SpawnForwardSequence (); //	Move the camera to the desire target

				});
				
			} else {
				// Bad!

				if (lastTarget == target.gameObject)
					return;

				// When the last life goes, the game ends as a loss and returns before lastTarget
				// is recorded.
				if (lifeHud != null && lifeHud.decreaseLifes () <= 0) {
					
					Debug.Log ("END GAME BAD!");
					
					die (ExitVal.Lose);
					
					return;
				}

				// Remembering the element makes further clicks on it free until the next spawn
				// resets lastTarget.
				lastTarget = target.gameObject;

				badFXSoundclip.Play ();
				
				Debug.Log ("Bad!");
			}
		}

	}
	#endregion

	/// <summary>
	/// Runs once per camera move: it unsubscribes, destroys the previous round's instance (none on
	/// the first round) and enables clicks.
	/// </summary>
	void Instance_MoveDoneEvent ()
	{
		CameraController.Instance.MoveDoneEvent -= Instance_MoveDoneEvent;

		if (oldSequence != null)
			Destroy (oldSequence.gameObject);

		canClick = true;
	}


}
