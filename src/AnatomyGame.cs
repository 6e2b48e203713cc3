/*
 * Runs a series of AnatomyLevel objects one at a time. ShowLevel activates the level at
 * currentLevelIndex and subscribes to its events. The level's LevelDone advances the index and
 * shows the next level, and each LevelClick result plays a sound or takes a life. A replay button
 * repeats the current level's question sound.
 */
using EduUtils;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Extension;
using EduUtils.Events;
using UnityEngine;
using EduUtils.Sound;

public class AnatomyGame : MainGameScript {
    #region
    public LifeHUD lifeHud;
	public AnatomyLevel[] levels;
	public  GameObject replayButton;
	[ReadOnly]public int currentLevelIndex = 0;
	public AudioClip badSound;
	public AudioClip goodSound;
    #endregion 
    #region VARIABLES
    private AnatomyLevel currentLevel;
	private SoundClip badClip;
	private SoundClip goodClip;
	#endregion
	#region UNITY_FUNCTIONS
	void Start () {
		ShowLevel();

		badClip = SoundManager.getInstance ().addSound (badSound, "SFX");
		goodClip = SoundManager.getInstance ().addSound (goodSound, "SFX");

		replayButton.AddComponent<MouseEventSystem>().MouseEvent +=  doReplay;
	}
	#endregion

	#region EVENTS
	void doReplay (GameObject target, MouseEventType type)
	{
		// Only press events replay the sound; other mouse event types are ignored.
		if (type == MouseEventType.DOWN)
		{
			currentLevel.DoPlaySound();
			return;
		}
	}
	#endregion

	#region METHODS
	/// <summary>
	/// Past the last level the game ends as a win (die(ExitVal.Win)) instead of indexing out of range.
	/// </summary>
	private void ShowLevel(){
		if (currentLevelIndex >= levels.Length){
            Debug.Log("end game good!");
            die(ExitVal.Win);
            return;
		}

		// Hiding every level first leaves only the current one active.
		foreach (AnatomyLevel level in levels) {
			level.gameObject.SetActive(false);
		}

		currentLevel = levels [currentLevelIndex];
        currentLevel.gameObject.SetActive(true);
        // Subscriptions are made on each ShowLevel call, to the level being shown.
        currentLevel.LevelDone += DoneLevel;
        currentLevel.LevelClick += LevelBadClick;
	}
	#endregion
	#region PROCCESULUI

	void LevelBadClick (bool good){
		if (!good) {
            // The Unity object test skips life loss when no LifeHUD is set, so bad clicks then
            // only play the sound.
            if (lifeHud && lifeHud.decreaseLifes() <= 0) {
                Debug.Log("end game bad!");
                die(ExitVal.Lose);
                return;
            }
            badClip.Play ();
		} else {
			goodClip.Play ();
		}
	}

    void DoneLevel()
    {
        currentLevelIndex++;
        ShowLevel();
	}
	#endregion

}
