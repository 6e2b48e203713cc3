/*
 * Runs a syllable-counting quiz. Each round, Spawn instantiates stuffSequencePrefab at spawn_Y,
 * shows a randomly drawn element, slides it down to screen_Y and plays the VOICE clip named after
 * that element. The number button with child index k answers k + 1 syllables. A correct answer
 * marks the element with a line, reveals codeCountSequence[step] and spawns confetti, after which
 * the element slides back up and Spawn runs again. The game is won once step reaches the length of
 * codeCountSequence, and wrong answers cost lives.
 */
using UnityEngine;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Sound;
using System.Collections.Generic;
using EduUtils.Interface;
using EduUtils.Events;

public class SyllableCount : MainGameScript
{
    [Header("References")]
    public AudioClip[] clips;
    public LifeHUD lifeHud;
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public ObjectSequence stuffSequencePrefab;
    public ObjectSequence lineSequencePrefab;
    public ObjectSequence[] countNumberButtons;
    public ObjectSequence[] codeCountSequence;

    public GameObject relistenButton;

    public ParticleSystemCleaner conffettiFX;


    [Space(5)]
    [Header("Settings")]
    public float spawn_Y;
    public float screen_Y;
    public float moveDuration;

    public Ease moveType = Ease.OutExpo;

    [ReadOnly]
    public bool canClick;
    [ReadOnly]
    public int step; 

    /// <summary>
    /// Child 0 of a number button serves as its hover highlight.
    /// </summary>
    public GameObject this[Transform target]
    {
        get { return target.GetChild(0).gameObject; }
    }

    private ObjectSequence spawnedStuffSequence;
    private Randomizer elementRandomnes;
    private SoundManager sManager;
    private SoundClip goodFXSoundclip;
    private SoundClip badFXSoundclip;
    private List<GameObject> clickedShapes;
    private SoundClip soundToPlay;

    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");
        sManager.addSounds(clips, "VOICE");
        elementRandomnes = new Randomizer(stuffSequencePrefab.children, false);

        foreach (ObjectSequence s in countNumberButtons)
        {
            s.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += SyllableCount_MouseEvent;
        }

        MouseEventProccessor.Instance.captureMouseMouveEvents = true;

        relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten; 

        Spawn();
    }

    private void Spawn()
    {
        // Checked before spawning, so with four codeCountSequence entries the fourth correct
        // answer sets step to 4 and the next Spawn ends the game as a win.
        if (step >= codeCountSequence.Length)
        {
            Debug.Log("GAME DONE!");
            die(ExitVal.Win);
            return;
        }

        // Destroying the previous sequence also removes the line sequence that a correct answer
        // parented to it.
        if (spawnedStuffSequence != null)
            Destroy(spawnedStuffSequence.gameObject);

        spawnedStuffSequence = Instantiate(stuffSequencePrefab, new Vector3(0, spawn_Y, 0), this.transform.rotation);
        // canClick turns true only when the slide-in completes, so buttons ignore presses during
        // the move.
        spawnedStuffSequence.transform.DOMoveY(screen_Y, moveDuration).SetEase(moveType).OnComplete(() => canClick = true);
        spawnedStuffSequence.setCurrentChildIndex(elementRandomnes.getRandom(false));
        Debug.Log("Element: " + spawnedStuffSequence.CurrentChild.name + " => syllable count: " + spawnedStuffSequence.CurrentChild.GetComponent<ElementSyllableCount>().SyllableCount);
        clickedShapes = new List<GameObject>();

        PlaySound();
    }

    private void DoRelisten(GameObject target, MouseEventType type)
    {
        // Relisten is refused while the element slides in and after a correct answer, when
        // canClick is false.
        if (type == MouseEventType.DOWN && this.canClick)
            PlaySound();
    }

    private void PlaySound()
    {
        // Clips are looked up by the current element's name, so each clip must be named after its
        // element; a press while that clip is playing does nothing rather than restart it.
        if (sManager.IsPlaying(sManager.getLayerByName("VOICE").getSoundByName(spawnedStuffSequence.CurrentChild.name)))
            return;

        SoundManager.getInstance().CleanUp();

        sManager.Play(sManager.getLayerByName("VOICE").getSoundByName(spawnedStuffSequence.CurrentChild.name));
    }

    private void SyllableCount_MouseEvent(ObjectSequence target, MouseEventType type)
    {
	    if (type == MouseEventType.DOWN && this.canClick)
        {
            // Button indices are zero-based: the button at index 2 answers three syllables and
            // matches an element whose ElementSyllableCount is 3.
            if ((target.CurrentChildIndex+1) == spawnedStuffSequence.CurrentChild.GetComponent<ElementSyllableCount>().SyllableCount)
            {
                this.canClick = false;

                goodFXSoundclip.Play();
                spawnedStuffSequence.CurrentChild.gameObject.SetActive(false);
                ObjectSequence lineSequence = Instantiate(lineSequencePrefab, spawnedStuffSequence.transform.position, Quaternion.identity);
                lineSequence.setCurrentChildIndex(target.CurrentChildIndex);
                lineSequence.transform.SetParent(spawnedStuffSequence.transform);

                codeCountSequence[step].gameObject.SetActive(true);
                codeCountSequence[step].setCurrentChildIndex(target.CurrentChildIndex);

                ParticleSystemCleaner stuffFX = Instantiate<ParticleSystemCleaner>(conffettiFX, spawnedStuffSequence.transform.position, Quaternion.identity);
                stuffFX.ParticleSystemDone += SyllableCount_ParticleSystemDone;

                // step is advanced only after it has picked the codeCountSequence slot, so the
                // first correct answer fills slot 0.
                step++;
            }
            else
            {
                // Each wrong button costs at most one life per element, since clickedShapes is
                // rebuilt in Spawn.
                if (this.clickedShapes.Contains(target.gameObject))
                    return;

                this.clickedShapes.Add(target.gameObject);

                if (lifeHud != null && lifeHud.decreaseLifes() <= 0)
                {
                    Debug.Log("END GAME BAD!");
                    die(ExitVal.Lose);
                    return;
                }

                badFXSoundclip.Play();
            }    
        }

        if (type == MouseEventType.ENTER)
        {
            // Hovering shows the highlight and tilts the button by up to 10 degrees either way,
            // and leaving hides the highlight and straightens the button; each case kills the
            // running tween first.
            this[target.transform].SetActive(true);
            target.transform.DOKill();
            target.transform.DORotate(new Vector3(0, 0, Random.Range(-10f, 10f)), 0.25f, RotateMode.Fast).SetEase(Ease.OutExpo);
        }

        if (type == MouseEventType.EXIT)
        {
            this[target.transform].SetActive(false);
            target.transform.DOKill();
            target.transform.DORotate(Vector3.zero, 0.25f, RotateMode.Fast).SetEase(Ease.OutExpo);
        }
    }

    private void SyllableCount_ParticleSystemDone(ParticleSystemEvent target)
    {
        // The next Spawn starts only after the solved element has slid back to spawn_Y.
        this.spawnedStuffSequence.transform.DOMoveY(spawn_Y, moveDuration).SetEase(moveType).OnComplete(() => Spawn());
    }
}
