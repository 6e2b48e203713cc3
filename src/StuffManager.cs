/*
 * Runs a listening game over several ClickableStuffSequence items. Each round sets every item to
 * the same group index. The item at position randomBad has its inner sequence set to child 0 with
 * a random element, and the others are set to child 1 with elements from one shared randomizer.
 * The voice clip named after the first item's group child then plays, and the listen button can
 * replay it. A wrong pick greys the item and costs a life. A right pick blocks all items and
 * spawns confetti; when the confetti finishes, ResetStuff shuffles and moves the items out, and
 * the ready event of the sequence that was first at Start calls Ask again.
 */
using System;
using System.Linq;
using System.Collections;
using UnityEngine;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Sound;
using System.Collections.Generic;

public class StuffManager : MainGameScript {

	#region Fields

	[Header("General references")]

	public LifeHUD lifeHud;

	public ParticleSystemCleaner confettiFX;

	public ClickableStuffSequence[] clickableStuffs;

	public GameObject listenButton;

	[Header("Audio references")]

	public AudioClip[] stuffClips;

	public AudioClip goodClickFXClip;

	public AudioClip badClickFXClip;

	[Header("Settings")]

	public int toAsk;

	[ReadOnly]
	public int asked;

	private Randomizer stuffSequenceRandomizer;

	private SoundManager sManager;

	private SoundClip goodFXSoundclip;

	private SoundClip badFXSoundclip;

	private bool canClick = true;

	#endregion

	// Use this for initialization
	public void Start () {

		// The sound manager is reset before the effect clips and the per-group voice clips are
		// added; voice clips are later looked up by name on the "VOICE" layer.
		SoundManager.reset ();

		sManager = SoundManager.getInstance ();

		// Add all the needed clips:

		goodFXSoundclip = sManager.addSound (goodClickFXClip, "SFX");

		badFXSoundclip = sManager.addSound (badClickFXClip, "SFX");

		sManager.addSounds (stuffClips, "VOICE");

		// Group indices are drawn from the first item's children and then applied to every item in
		// AskRoutine.
		stuffSequenceRandomizer = new Randomizer ( clickableStuffs[0].children, false);

		listenButton.AddComponent<MouseEventSystem>().MouseEvent += OnListenButtonClick;

		foreach (var stuff in clickableStuffs) {

			stuff.OnStuffClickEvent += HandleStuffClickResult;
		}

		clickableStuffs [0].StuffSequenceReadyEvent += Ask;

		// The first pair of group indices is drawn before the first Ask.
		currentGroupsIndexes = getGroups ();

		Ask ();
	}

	private void OnListenButtonClick (GameObject target, MouseEventType type)
	{
		// A replay is allowed only on release, while clicks are enabled, and if the group's voice
		// clip is not already playing.
		if (type == MouseEventType.UP && canClick && !sManager.IsPlaying (sManager.getLayerByName ("VOICE").getSoundByName (clickableStuffs [0].CurrentChild.name))) {
			sManager.Play (sManager.getLayerByName ("VOICE").getSoundByName (clickableStuffs [0].CurrentChild.name));
		}
	}

	private void HandleStuffClickResult(bool goodStuff, ClickableStuffSequence stuff)
	{
		// A wrong item is greyed and stays in play; a right one stops clicks on every item.
		if (!goodStuff)
			stuff.AddGrayScale ();
		else
			BlockStuffEvents ();

		canClick = !goodStuff;

		sManager.Play (goodStuff ? goodFXSoundclip : badFXSoundclip);

		if (goodStuff) {

			canClick = false;

			var particleFXInstance = Instantiate (confettiFX, Vector3.zero, Quaternion.identity);

			// The round advances only after the confetti particle system reports it is done.
			particleFXInstance.ParticleSystemDone += ResetStuff;
		} 
		else if (lifeHud != null && lifeHud.decreaseLifes () <= 0) {

			Debug.Log ("END GAME BAD!");

			die (ExitVal.Lose);
		}
	}

	[SerializeField]
	private int[] currentGroupsIndexes;

	/// <summary>
	/// Position within currentGroupsIndexes; once it reaches 2, AskRoutine draws a new pair.
	/// </summary>
	private int groupIndex = 0;

	private int [] getGroups ()
	{       
		// Get the groups in the prefab part of the sequence: (each prefab that is not the target)

		var groups =  clickableStuffs[0].GetComponentsInChildren<ElementsGroup> (true);

		var current = stuffSequenceRandomizer.getRandom ();

		int [] currentIndices = new int [2];

		currentIndices [0] = current;

		// Pairs the drawn group with a neighbour: with current 3, if groups[2] has the same
		// groupIndex as groups[3] the pair is {3, 2}, else {3, 4}; with current 0 it is {0, 1}.
		var other = current - 1;

		if (other >= 0) {
			
			if (groups [other].groupIndex == groups [current].groupIndex) {

				currentIndices [1] = other;
			} else {

				currentIndices [1] = current + 1;
			}
		} else {

			currentIndices [1] = current + 1;
		}

		// Block both:

		stuffSequenceRandomizer.randomRule.addBlock (currentIndices [0]);

		stuffSequenceRandomizer.randomRule.addBlock (currentIndices [1]);

		// Both indices are passed to the rule's addBlock before the pair is returned.
		return currentIndices;
	}

	private void BlockStuffEvents ()
	{
		foreach (var stuff in clickableStuffs) {

			stuff.canClick = false;
		}
	}

	public void ResetStuff(ParticleSystemEvent target)
	{
		// The next Ask uses the second index of the pair, or draws a new pair after both are used.
		asked++;

		groupIndex++;

		// The shuffle changes the item order, so position randomBad lands on a different item.
		ArrayUtils.randomize (ref clickableStuffs);

		foreach (var stuff in clickableStuffs) {

			// Each item leaves after its own random delay of 0.1 to 0.25 s.
			stuff.MoveOut (UnityEngine.Random.Range (0.1f, 0.25f));
		}
	}

	private void Ask ()
	{
		StartCoroutine (AskRoutine ());
	}

	private IEnumerator AskRoutine ()
	{
		// The count is checked at the start of each round, so the win comes on the Ask after the
		// toAsk-th right pick.
		if (asked >= toAsk) {

			Debug.Log ("END GAME GOOD!");

			die (ExitVal.Win);

			yield break;
		}

		// Example: after two rounds groupIndex is 2, which reaches the pair's length of 2, so a
		// new pair is drawn and groupIndex returns to 0.
		if (groupIndex >= currentGroupsIndexes.Length) {

			currentGroupsIndexes = getGroups ();

			groupIndex = 0;
		}

		var currentIndex = currentGroupsIndexes [groupIndex];

		// The integer Range excludes its upper bound, so with 4 sequences this picks 0 to 3.
		var randomBad = UnityEngine.Random.Range(0, clickableStuffs.Length);

		var i = 0;

		var askedName = string.Empty;

		// Created lazily from the first non-asked item's element children, then shared so all
		// other items draw from the same randomizer.
		Randomizer noPassRandom = null;

		foreach (var clickableStuff in clickableStuffs) {

			clickableStuff.setCurrentChildIndex (currentIndex);

			var clickableStuffSequence = clickableStuff.CurrentChild.GetComponent<ObjectSequence> ();

			if (i == randomBad) {

				clickableStuffSequence.setCurrentChildIndex (0);

				var element = clickableStuffSequence.CurrentChild.GetComponent<ObjectSequence> ();

				element.setRandomCurrentChildIndex ();

				// askedName feeds only the debug log below.
				askedName = clickableStuffSequence.CurrentChild.GetComponent<ObjectSequence> ().CurrentChild.name;
			}
			else {

				clickableStuffSequence.setCurrentChildIndex (1);


				if (noPassRandom == null) {

					noPassRandom = new Randomizer (clickableStuffSequence.CurrentChild.GetComponent<ObjectSequence> ().children, false);
				}

				var correctlyAskedElement = clickableStuffSequence.CurrentChild.GetComponent<ObjectSequence> ();

				correctlyAskedElement.setCurrentChildIndex (noPassRandom.getRandom());
			}

			i++;

			// i is already incremented, so the items move in after 0.01, 0.02, 0.03 s and so on.
			clickableStuff.MoveIn (i * 0.01f);
		}

		Debug.Log ("Asking for: " + GetCorrectAskedString (askedName));

		// All items share currentIndex, so the first item's child name identifies the group's
		// voice clip.
		sManager.Play (sManager.getLayerByName ("VOICE").getSoundByName (clickableStuffs [0].CurrentChild.name));

		canClick = true;
	}

	private ClickableStuffSequence getBadStuff ()
	{
		// Returns the first item whose inner sequence is not on child 0, or null if none is.
		return clickableStuffs.Where (stuff => stuff.CurrentStuffSequence.CurrentChildIndex != 0).FirstOrDefault ();
	}


	private string GetCorrectAskedString (string askedName)
	{
		var nameSplitted = askedName.Split ('_');

		var fixedName = new string [nameSplitted.Length];

		// Each pass overwrites fixedName, so only the last '_' part counts: "apple_big(2)" gives
		// "big".
		foreach (var fName in nameSplitted)
			fixedName = fName.Split ('(');

		return fixedName [0];
	}
	
}
