/*
 * Runs the apple-counting game. The player adds apples with appleButton or removes them by
 * clicking apples in appleBox, then presses nextButton to check the count against the box number.
 * A match locks input and either ends with a win after toAsk correct rounds or sends the box out
 * for a new round; input reopens in BoxCentered. A mismatch costs a life when lifeHud is set and
 * ends with a loss at zero lives.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class AppleBoxMain : MainGameScript {

    [Header("References")]
    public LifeHUD lifeHud;
    public AudioClip clickFXClip, goodFXClip, badFXClip;
    public ParticleSystemCleaner starsFXParticles;

    public AppleBoxController appleBox;
    public GameObject appleButton, nextButton;

    [Space(10)]
    [Header("Settings")]
    public int toAsk;
    [ReadOnly]
    public int asked;
    [ReadOnly]
    public bool canClick;
    
    private SoundManager sManager;
    SoundClip clickFXSoundclip, goodFXSoundclip, badFXSoundclip;

    /// <summary>
    /// Aceasta variabila se populeaza in functie de ce input da jucatorul
    /// </summary>
    private int lastAction = -1;
    public int LastAction
    {
        get
        {
            return lastAction;
        }

        set
        {
            lastAction = value;
        }
    }

    public void Start () {
        SoundManager.reset();
        this.sManager = SoundManager.getInstance();
        this.clickFXSoundclip = sManager.addSound(this.clickFXClip, SoundFormatEnum.SFX.ToString());
        this.goodFXSoundclip = sManager.addSound(this.goodFXClip, SoundFormatEnum.SFX.ToString());
        this.badFXSoundclip = sManager.addSound(this.badFXClip, SoundFormatEnum.SFX.ToString());

        this.appleButton.AddComponent<MouseEventSystem>().MouseEvent += OnAppleButtonClick;
        this.nextButton.AddComponent<MouseEventSystem>().MouseEvent += OnNextButtonClick;
        this.appleBox.OnBoxCentered += BoxCentered;
        this.appleBox.OnAppleClickEvent += AppleBox_OnAppleClickEvent;
    }

    private void AppleBox_OnAppleClickEvent()
    {
        LastAction = 1;
        clickFXSoundclip.Play();
    }

    /// <summary>
    /// Eveneimentul dupa ce cutia ajunge la mijlolc
    /// </summary>
    private void BoxCentered () {
        this.sManager.CleanUp();
        canClick = true;
    }

    /// <summary>
    /// Eveneimentul de cand este apasat butonul de verificare
    /// </summary>
    /// <param name="target"></param>
    /// <param name="type"></param>
    private void OnNextButtonClick (GameObject target, MouseEventType type) {
        if (type == MouseEventType.CLICK) {
            if (canClick) {
                if (this.appleBox.isGoodMatch()) {
                    Debug.Log("Good!");
                    this.goodFXSoundclip.Play();
                    // Both flags are cleared so neither apples nor buttons respond while the box
                    // leaves; they return once the next round's box is centred.
                    this.appleBox.canClick = false;
                    this.canClick = false;
                    this.asked++;
                    if (this.asked >= this.toAsk) {
                        Debug.Log("END GAME GOOD!");
                        die(ExitVal.Win);
                    }
                    else {
                        // The position passed is replaced because reset is true: the box goes to x
                        // = 14 and the controller starts the next round itself.
                        this.appleBox.MoveBox(Vector3.right, true);
                    }
                }
                else {
                    // A repeated check with no apple change since the last mistake is ignored, so
                    // the same wrong count cannot cost several lives.
                    if (this.LastAction == -1) {
                        return;
                    }
                    if (this.lifeHud != null) {
                        // Without a lifeHud mistakes never end the game; with one, reaching zero
                        // lives ends it before the bad sound plays.
                        if (this.lifeHud.decreaseLifes() <= 0) {
                            Debug.Log("END GAME BAD!");
                            die(ExitVal.Lose);
                            return;
                        }
                    }
                    //am actionat gresit
                    this.LastAction = -1;
                    badFXSoundclip.Play();
                    Debug.Log("Bad!");
                }
                
            }

        }
    }

    /// <summary>
    /// Eveniementul de catre apasarea unui mar
    /// </summary>
    /// <param name="target"></param>
    /// <param name="type"></param>
    private void OnAppleButtonClick (GameObject target, MouseEventType type) {
        if (type == MouseEventType.CLICK) {
            if (this.canClick) {
                //cutia e plina nu e posibil sa mai adaugam mere 
                if (this.appleBox.getActivedAppleCount() >= this.appleBox.apples.Length) {
                    return;
                }
                this.clickFXSoundclip.Play();
                LastAction = 1;
                this.appleBox.AppendApple();

            }
        }
    }
}
