/*
 * Runs a falling-capsule game. Start sets up the sounds and a letter randomizer, then calls Spawn
 * at once and again on a timer. Each Spawn instantiates an A_ElementSequence, gives every capsule
 * a letter and subscribes to the capsule click event; the sequence moves and destroys itself.
 * Correct clicks count toward toAsk, and the first Spawn after that total is reached ends the game
 * as a win. Wrong clicks cost lives. spawnedSequence and clickedShapes always refer to the most
 * recent spawn.
 */
using EduUtils.GameUtil;
using UnityEngine;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Sound;
using EduUtils;
using EduUtils.Interface;
using EduUtils.Visual;
using System.Collections.Generic;

public class A_ElementGame : MainGameScript {
    #region REFERENCES
    [Header("References")]
    public LifeHUD lifeHud;
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public A_ElementSequence elementSequencePrefab;
    public ParticleSystemCleaner[] splashEffects;
	#endregion

	#region SETTINGS
	[Header("Game settings")]
    public int toAsk;
    /// <summary>
    /// Counts correct clicks. It is checked only at the start of Spawn, so the win waits for the
    /// next scheduled spawn.
    /// </summary>
    [ReadOnly]public int asked = 0;

    [Header("Spawn settings")]
	public float SPAWN_Y;
	public float X_LIMITS;
	public float _time;
	public float repeatTime;
	#endregion
	#region PRIVATE VARIABLES
	/// <summary>
	/// Built in Start from the letter ObjectSequence (the second one in hierarchy order) of the
	/// prefab's first capsule, so its range is that sequence's children.
	/// </summary>
	private Randomizer letterRandomnes;
	private A_ElementSequence spawnedSequence;
	private SoundManager sManager;
	private SoundClip goodFXSoundclip;
	private SoundClip badFXSoundclip;
    private List<GameObject> clickedShapes;
    private int spawnedCapsuleCount;
    #endregion

    /// <summary>
    /// Same value as A_ElementSequence.correctIndex, which the click handler compares against.
    /// </summary>
    private const int goodLetterIndex = 5;
	#region UNITY_FUNCTIONS
	public void Start () {

		SoundManager.reset();
		sManager = SoundManager.getInstance ();

		goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
		badFXSoundclip = sManager.addSound(badFXClip, "SFX");
		
		letterRandomnes = new Randomizer(elementSequencePrefab.capsuleElements[0].GetComponentsInChildren<ObjectSequence>()[1].children);

		Spawn ();
		// The first spawn is immediate. Later ones come after _time seconds and then every
		// repeatTime seconds, invoked by method name.
		InvokeRepeating ("Spawn", _time, repeatTime);
	}
	#endregion
	#region METHODS

	/// <summary>
	/// Number of spawns before good letters are forced. With 3, forcing starts on the fifth spawn,
	/// when spawnedCapsuleCount is 4.
	/// </summary>
	public int limitCount = 3;

	public void Spawn(){
		
		if (asked >= toAsk) {
			Debug.Log ("GAME DONE!");
			
			// Stops every running tween, including capsule moves, before the game ends.
			DOTween.KillAll ();
			
			die (ExitVal.Win);

			return;
		}
		Vector3 spawnPosition = new Vector3 (Random.Range(X_LIMITS*-1f, X_LIMITS), SPAWN_Y);
		spawnedSequence = Instantiate(elementSequencePrefab, spawnPosition, transform.rotation);

		spawnedSequence.Activate();

        int appearedCount = 0;

		// Shuffling first puts the forced good letters on random capsules.
		ArrayUtils.randomize(ref spawnedSequence.letterSequenceArray);

        int forceAppear = Random.value >= 0.5f ? 1: 2;

        if (spawnedCapsuleCount > limitCount) {
            letterRandomnes.randomRule.addBlock(goodLetterIndex);
        }

		foreach (ObjectSequence seq in spawnedSequence.letterSequenceArray) {
			// Refills the randomizer's pool once it has been drawn out.
			if (!letterRandomnes.randomRule.hasNumbersLeft())
			{
				letterRandomnes.randomRule.Reset();
			}

            int letterIndex;

            // Because the check is <=, forceAppear + 1 capsules get the good letter: forceAppear 1
            // gives two, and 2 gives three.
            if (spawnedCapsuleCount > limitCount && appearedCount <= forceAppear) {
                letterIndex = goodLetterIndex;
                appearedCount++;
            }
            else
                letterIndex = letterRandomnes.getRandom();

            seq.setCurrentChildIndex(letterIndex);
		}

		spawnedSequence.OnCapsuleClickEvent += SpawnedSequence_OnCapsuleClickEvent;

        // Recreated each spawn, so a wrong capsule can cost one life per wave.
        clickedShapes = new List<GameObject>();

        spawnedCapsuleCount++;
    }

	private void SpawnedSequence_OnCapsuleClickEvent (ObjectSequence target)
	{
		// Compares against the latest spawned sequence's correctIndex.
		if (target.CurrentChildIndex == spawnedSequence.correctIndex) {
			goodFXSoundclip.Play();
			// The splash effect is chosen by the clicked capsule's first ObjectSequence, its colour.
			Instantiate (splashEffects[target.transform.parent.GetComponentsInChildren<ObjectSequence>()[0].CurrentChildIndex], target.transform.position, transform.rotation);
			// Hiding the capsule also excludes it from A_ElementSequence's missed count.
			target.transform.parent.gameObject.SetActive(false);
			asked++;
		}else{
            // Repeat clicks on the same wrong capsule are ignored, so each one costs at most one
            // life.
            if (clickedShapes.Contains(target.gameObject))
                return;

            clickedShapes.Add(target.gameObject);

            // Without a LifeHUD, wrong clicks only play the bad sound.
            if (lifeHud != null && lifeHud.decreaseLifes() <= 0) {
                Debug.Log("END GAME BAD!");
                die(ExitVal.Lose);
                return;
            }

            badFXSoundclip.Play();
		}
	}

    #endregion
}
