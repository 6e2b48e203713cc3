/*
 * Runs one quiz round over parallel arrays: question i is answered by clicking buttons[i], reveals
 * anatomyPart[i] and plays sounds[i]. putQ picks a question, plays its sound and opens clicks. A
 * correct click closes clicks, shrinks the button, grows the part and calls putQ again when the
 * reveal ends. Once toAsk questions have been posed, putQ raises LevelDone instead. Every accepted
 * click raises LevelClick with whether it was right.
 */
using UnityEngine;
using System;
using EduUtils;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Common;
using EduUtils.Sound;
using DG.Tweening;
using UnityEngine.Events;

public class AnatomyLevel : MonoBehaviour {
	#region REFERENCES
	public GameObject[] buttons;
	public GameObject[] anatomyPart;
	public AudioClip[] sounds;
	#endregion
	#region SETTINGS
	public int toAsk = 5;
	
	[ReadOnly]public int asked = 0;
	
	#endregion
	#region PRIVATE VARIABLES
	/// <summary>
	/// Holds -1 while no question is open, between a correct click and the next putQ; DoPlaySound
	/// then plays nothing.
	/// </summary>
	private int currentQuestionIndex = -1;
	private bool canClick = false;
	private Randomizer partRandom;
	private List<SoundClip>  soundClips;
	private List<GameObject> badClicks;
	private AudibleSound playingSound;

    public event UnityAction LevelDone;
    public event UnityAction<bool> LevelClick;
    #endregion

    #region UNITY_FUNCTIONS
    public void Start () {

		partRandom = new Randomizer (buttons, false);
		soundClips = SoundManager.getInstance ().addSounds (sounds, "VOICE");

		foreach (GameObject target in buttons) {
			target.GetOrAddComponent<MouseEventSystem>().MouseEvent += doSkeletonClick;
		}

		putQ ();
	}
	#endregion

	#region METHODS
	public void DoPlaySound(){
		if(playingSound != null){
			playingSound.Stop ();
		};
		
		if (currentQuestionIndex == -1) {
			return;
		}
		
		playingSound = soundClips [currentQuestionIndex].Play();
		
		// QuestionDone clears playingSound when playback finishes, so the next call doesn't stop a
		// finished sound.
		playingSound.SoundComplete += QuestionDone;
	}
	
	private void putQ (){
		
		if (playingSound != null) {
			playingSound.Stop ();
		}
		
		// asked rises after each question is posed, so with toAsk 5 the sixth putQ call ends the
		// level.
		if (asked >= toAsk) {
			Debug.Log ("Level done!");

            if (LevelDone == null) return;

            LevelDone();
			
			return;
		}
		
		// Reset for each question, so a wrongly clicked button is ignored only for the rest of
		// that question.
		badClicks = new List<GameObject>();
		currentQuestionIndex = partRandom.getRandom (false);
		canClick = true;
		DoPlaySound();
		asked += 1;

        Debug.Log(buttons[currentQuestionIndex].name);
    }
	#endregion
	#region EVENTS
	void doSkeletonClick (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.DOWN && canClick && !badClicks.Contains(target))
		{
			int targetIndex = Array.IndexOf(buttons, target);
			bool success = targetIndex == currentQuestionIndex;
			
			if(success){

                Debug.Log("Good click");

				canClick = false;
				buttons[currentQuestionIndex].transform.DOScale(Vector3.zero, 0.5f);

				// Starts the part at zero scale so it grows in over the same 0.5 s in which the
				// button shrinks.
				anatomyPart[currentQuestionIndex].transform.localScale = Vector3.zero;
				anatomyPart[currentQuestionIndex].SetActive(true);
				anatomyPart [currentQuestionIndex].transform.DOScale (Vector3.one, 0.5f).OnComplete (delegate {
					putQ ();
				});
				currentQuestionIndex = -1;
			}else{
                badClicks.Add(target);
                Debug.Log("Bad click");
            }
            if (LevelClick == null) return;

            LevelClick(success);
		}
	}


	
	void QuestionDone (AudibleSound sound){
		playingSound = null;
	}
	#endregion

}
