/*
 * Runs an emotion-matching round loop: each round shows a random character face with a randomly
 * drawn emotion, and the player clicks the emotion button showing the same index. Start registers
 * sounds and click handlers, then LoadLevel starts rounds; a correct click spawns stars whose
 * completion fades the face and schedules the next LoadLevel, while wrong clicks cost lives and
 * grey out buttons. The game is won when the randomizer has no emotions left and lost when lives
 * reach zero.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Interface;

public class EmotionsGame : MainGameScript
{
	public LifeHUD lifeHud;

	public AudioClip shootFXClip;
	public AudioClip goodFXClip;
	public AudioClip badFXClip;

	public ParticleSystemCleaner starsFX;

    public ObjectSequence				charSequence;
	public ObjectSequence[]				emotions;
	

    /// <summary>
    /// Draws emotion indices over emotions[0]'s children; randomRule.getLastBlock() holds the index
    /// asked for in the current round.
    /// </summary>
    Randomizer askedEmotionRandomnes;

	SoundManager		sManager;
	SoundClip 			goodFXSoundClip;
	SoundClip 			badFXSoundClip;
	SoundClip 			shootFXSoundClip;

    /// <summary>
    /// Buttons already clicked wrongly this round, so each costs at most one life; LoadLevel
    /// replaces it with an empty list.
    /// </summary>
    List<GameObject> ClickedEmotions;

    ObjectSequence faceSequence;

	// Use this for initialization	
	public void Start () 
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();

		// create sound objects
		goodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
		badFXSoundClip = sManager.addSound(badFXClip, "SFX");
		shootFXSoundClip = sManager.addSound(shootFXClip, "SFX");

        // Only emotions[0] defines the index range, so every emotion sequence and every face
        // sequence must order their children the same way for the index comparison to match.
        askedEmotionRandomnes = new Randomizer(emotions[0].children, false);

        foreach (var item in emotions)
        {
            // Every emotion sequence gets its own SequenceMouseEvent, all routed to one handler
            // with the clicked sequence as target.
            item.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnEmotionClick;
        }

        LoadLevel();
	}

    /// <summary>
    /// Cleared after a correct answer and set again by LoadLevel, so clicks during the star and
    /// fade animation are ignored.
    /// </summary>
    bool canClick;

    private void OnEmotionClick(ObjectSequence target, MouseEventType type)
    {
        if ((type == MouseEventType.CLICK) && (!gameIsDead))
        {
            if (!canClick)
                return;

            // Correct when the button's visible child index equals the drawn index, for example
            // drawn 2 and the button showing child 2.
            if (target.CurrentChildIndex == askedEmotionRandomnes.randomRule.getLastBlock())
            {
                canClick = false;
                goodFXSoundClip.Play();

                // The round continues only through this callback: the stars' completion fades the
                // face out and schedules the next LoadLevel.
                Instantiate(starsFX, target.transform.position, Quaternion.identity).ParticleSystemDone += EmotionsGame_ParticleSystemDone;
            }
            else
            {
                // Repeat wrong clicks on the same button return here, before any life is taken.
                if (ClickedEmotions.Contains(target.gameObject))
                    return;

                ClickedEmotions.Add(target.gameObject);


                // With no lifeHud assigned, wrong clicks never end the game; otherwise the game is
                // lost once decreaseLifes returns zero or less.
                if (lifeHud != null && lifeHud.decreaseLifes() <= 0)
                {
                    Debug.Log("END GAME BAD!");

                    die(ExitVal.Lose);
                }
                else
                {
                    badFXSoundClip.Play();

                    // Greys both the button and its shown child, adding the effect once and later
                    // re-enabling it by setting the amount to 1 rather than adding a second
                    // component.
                    if (!target.GetComponent<_2dxFX_GrayScale>())
                    {
                        target.gameObject.AddComponent<_2dxFX_GrayScale>();
                    }
                    else                  
                        target.GetComponent<_2dxFX_GrayScale>()._EffectAmount = 1;

                    if (!target.CurrentChild.GetComponent<_2dxFX_GrayScale>())
                    {
                        target.CurrentChild.AddComponent<_2dxFX_GrayScale>();
                    }
                    else
                        target.CurrentChild.GetComponent<_2dxFX_GrayScale>()._EffectAmount = 1;
                }
            }
        }
    }

    private void EmotionsGame_ParticleSystemDone(ParticleSystemEvent target)
    {
        faceSequence.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 0.5f);

        // Invoked by name, so renaming LoadLevel breaks this call without a compile error; the 1.5
        // s delay outlasts the 0.5 s fade.
        Invoke("LoadLevel", 1.5f);
    }

    private void LoadLevel()
    {
        // Once every emotion has been drawn the game ends as a win and returns before clicks are
        // re-enabled.
        if (!askedEmotionRandomnes.randomRule.hasNumbersLeft())
        {
            Debug.Log("END GAME GOOD!");

            die(ExitVal.Win);
            return;
        }
        else
        {
            charSequence.setRandomCurrentChildIndex();

            faceSequence = charSequence.CurrentChild.GetComponent<ObjectSequence>();

            askedEmotionRandomnes.getRandom(false);

            // The face shows the same child index as the drawn emotion, which the click handler
            // later compares against.
            faceSequence.setCurrentChildIndex(askedEmotionRandomnes.randomRule.getLastBlock());

            // Clears the grey effect left from the previous round on every emotion button and its
            // children, inactive ones included.
            foreach (var item in emotions)
            {
                _2dxFX_GrayScale[] grays = item.GetComponentsInChildren<_2dxFX_GrayScale>(true);

                foreach (var gray in grays)
                {
                    gray._EffectAmount = 0;
                }
            }
        }

        ClickedEmotions = new List<GameObject>();

        canClick = true;

        shootFXSoundClip.Play();

        // Fades the new face in; a correct answer had faded the previous face to zero.
        faceSequence.CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0.75f);
    }
}
