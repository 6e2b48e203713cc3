/*
 * Runs a colour-mixing quiz. Each round draws a ColorCombinationSetup and shows its two input
 * colours, in shuffled order, on the VisualSpots with an arrow each. The ClickableSpots get one
 * spot carrying resultIndex and other drawn colours on the rest, and every spot uses one randomly
 * drawn figure. A press on the result colour locks input, moves that spot to point and spawns
 * stars. When the stars finish, NextQ clears the board, moves the muffin off, counts the round and
 * either wins or starts the next. Wrong presses cost a life once per spot per round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EduUtils.Common;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Interface;

[System.Serializable]
public class ColorCombinationSetup
{
    public int index_1;
    public int index_2;
    public int resultIndex;

    /// <summary>
    /// Builds a fresh array on each call, so shuffling definitionArr leaves the setup's own index_1
    /// and index_2 untouched.
    /// </summary>
    public int[] combinationArr
    {
        get {
            return new int[]{index_1, index_2};
        }
    }
}

public class ColorCombination : MainGameScript
{
    [Header("REFERENCES")]
    public LifeHUD lifeHud;
    public ParticleSystemCleaner starsFX;
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public Transform point;
    public GameObject questionMarkPrefab;
    public GameObject[] arrows;
    public Spot[] spots;
    public ParticleSystemCleaner[] spotFX;
    public ObjectSequence muffin;

    [Header("SETTINGS")]
    public List<ColorCombinationSetup> colorCombinationDefinition;
    public int toAsk;	
    [ReadOnly]
    public int asked;

    private Randomizer combinationRandomnes;
    private Randomizer figureRandomnes;

    private ColorCombinationSetup currentCombinationDefinition;
    private int[] definitionArr;
    private bool canClick;
    private SoundManager sManager;
    private SoundClip goodFXSoundclip;
    private SoundClip badFXSoundclip;
    private List<GameObject> clickedShapes;
    private GameObject clickedTarget;
    private GameObject questionMark;

    private GameObject[] spawnedArrows;
    private Vector3[] spotsInitialPositions;

	public void Start () 
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");

        combinationRandomnes = new Randomizer(colorCombinationDefinition, false);
        figureRandomnes = new Randomizer(spots[0].children, false);

        spotsInitialPositions = new Vector3[spots.Length];

        for (int i = 0; i < spots.Length; i++)
        {
            this.spotsInitialPositions[i] = spots[i].transform.position;
        }

        SpawnRandomCombination();
	}

    private void SpawnRandomCombination()
    {
        // Resetting an exhausted draw lets toAsk exceed the number of definitions; the figure draw
        // below does the same.
        if (!combinationRandomnes.randomRule.hasNumbersLeft())
        {
            combinationRandomnes.randomRule.Reset();
        }

        currentCombinationDefinition = colorCombinationDefinition[combinationRandomnes.getRandom(false)];
        definitionArr = currentCombinationDefinition.combinationArr;
        ArrayUtils.randomize(ref definitionArr);

        if (!figureRandomnes.randomRule.hasNumbersLeft())
        {
            figureRandomnes.randomRule.Reset();
        }

        figureRandomnes.getRandom(false);

        int masterIndex = -1;

        Randomizer sideElementsRandomizer = new Randomizer(spots[0].colorSequence.children, false);
        sideElementsRandomizer.randomRule.addBlock(currentCombinationDefinition.resultIndex);

        this.spawnedArrows = new GameObject[this.arrows.Length];

        for (int i = 0; i < spots.Length; i++)
        {
            Spot spot = spots[i];

            // Spots are re-shown and put back at their start positions because the last correct
            // round hid the others, hid the clicked one and moved it to point.
            spot.gameObject.SetActive(true);

            spot.transform.position = this.spotsInitialPositions[i];

            // The exact type test sends anything other than a plain VisualSpot down the clickable
            // branch, where it is cast with as, so every such spot must be a ClickableSpot.
            if (spot.GetType() == typeof(VisualSpot))
            {
                spot.setCurrentChildIndex(figureRandomnes.randomRule.getLastBlock());
                // definitionArr has two entries, so the visual spots must sit at indices 0 and 1.
                spot.colorSequence.setCurrentChildIndex(definitionArr[i]);

                this.spawnedArrows[i] = Instantiate(this.arrows[i]);
                this.spawnedArrows[i].transform.SetParent(spot.transform);
                this.spawnedArrows[i].transform.localPosition = Vector3.zero;
            }
            else
            {
                if (masterIndex == -1)
                {
                    // Chosen once, at the first clickable spot. Random.Range(int, int) excludes
                    // its upper bound, so with five spots and the first clickable spot at 2, the
                    // result lands on 2, 3 or 4. All spots after that point must be clickable for
                    // the result to land on one of them.
                    masterIndex = Random.Range(i, spots.Length);
                }

                if (i == masterIndex)
                {
                    spot.setCurrentChildIndex(figureRandomnes.randomRule.getLastBlock());
                    spot.colorSequence.setCurrentChildIndex(currentCombinationDefinition.resultIndex);
                }
                else
                {
                    spot.setCurrentChildIndex(figureRandomnes.randomRule.getLastBlock());
                    spot.colorSequence.setCurrentChildIndex(sideElementsRandomizer.getRandom(false));
                }

                ClickableSpot cs = spot as ClickableSpot;
                // Removing first keeps one subscription however many rounds are played.
                cs.OnClickableSpotClick -= ClickableSpot_OnClickableSpotClick;
                cs.OnClickableSpotClick += ClickableSpot_OnClickableSpotClick;
            }

            spot.DoProccess();
        }

        if (this.questionMark != null)
            Destroy(this.questionMark.gameObject);

        this.questionMark = Instantiate(questionMarkPrefab);

        clickedShapes = new List<GameObject>();

        this.canClick = true;
    }

    private void ClickableSpot_OnClickableSpotClick(ClickableSpot target)
    {
        // Sound cleanup runs before the canClick check, so it happens even for presses that are
        // ignored.
        sManager.CleanUp();

        if (!canClick)
            return;

        if (target.colorSequence.CurrentChildIndex == currentCombinationDefinition.resultIndex)
        {
            this.canClick = false;

            muffin.transform.DOMoveX(6.5f, 0.5f);
            muffin.setCurrentChildIndex(target.colorSequence.CurrentChildIndex);

            foreach(Spot s in spots)
            {
                // Spots whose names start with color stay visible alongside the chosen one.
                if (s != target && !s.name.StartsWith("color"))
                {
                    s.gameObject.SetActive(false);
                }
            }

            // Kept so NextQ can hide this spot once the stars are done.
            this.clickedTarget = target.gameObject;

            target.transform.DOMove(point.position, 0.5f).OnComplete(() =>
            {
                goodFXSoundclip.Play();

                if (questionMark != null)
                    Destroy(questionMark);

                ParticleSystemCleaner stars = Instantiate<ParticleSystemCleaner>(starsFX, target.transform.position, this.transform.rotation);
                stars.ParticleSystemDone += ColorCombination_ParticleSystemDone;
            });
        }
        else
        {
            // Each wrong spot costs at most one life per round; the list is rebuilt in
            // SpawnRandomCombination.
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

    private void ColorCombination_ParticleSystemDone(ParticleSystemEvent target)
    {
        StartCoroutine(NextQ());
    }

    private IEnumerator NextQ()
    {
        // DoProccess here sends clickable spots that finished sliding in back out, so the call in
        // the next round's setup slides them in again.
        this.clickedTarget.SetActive(false);
        foreach (Spot s in spots)
            s.DoProccess();

        foreach (GameObject go in this.spawnedArrows)
            Destroy(go.gameObject);

        yield return new WaitForSeconds(0.5f);
        // Waiting on the tween keeps the next round from starting until the muffin has left.
        yield return muffin.transform.DOMoveX(12.67f, 0.5f).WaitForCompletion();

        // asked counts the combinations answered, so toAsk = 3 plays three combinations in all.
        asked++;
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die (ExitVal.Win);
            yield break;
        }
        SpawnRandomCombination();
    }
}
