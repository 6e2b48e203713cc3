/*
 * Runs the shape-sorting game: each round places one shape per table point, announces a color and
 * form by voice, and treats clicks on matching shapes as good and others as a lost life.
 * SpawnShapes builds and animates a round and starts the announcement; Update notices when no
 * matching shape is left and hands off to CheckForRemainingShapes, which clears the table and
 * either wins the game or spawns the next round. roundLocked gates clicks, relisten and the
 * round-end check between these steps.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


#pragma warning disable 168 // variable declared but not used.
#pragma warning disable 219 // variable assigned but not used.
#pragma warning disable 414 // private field assigned but not used.


public class TableShapesGame : MainGameScript
{
    [Header("REFERENCES")]
    public LifeHUD lifeHud;
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public AudioClip[] clips;

    public ParticleSystemCleaner destroyFX;
    public ShapeSequence shapeSequencePrefab;
    public ShapesSoundComposition soundComposition;
    public Transform[] tablePoints;
    public GameObject relistenButton;

    [ReadOnly]
    public int shapesOnTable;
    [ReadOnly]
    public int roundsDone;

    List<ShapeSequence> spawnedShapes;
    bool roundLocked = false;
    bool isPlaying = false;

    SoundManager sManager;

    SoundClip goodFXSoundClip;
    SoundClip badFXSoundClip;

    string[] askedSequence;

    List<GameObject> clickedShapes;

    [Header("SETTINGS")]
    public int minGood = 5;
    public int maxGood = 10;
    public int rounds = 1;
    [Range(5, 10)]
    public int similarShapesCount = 5;

    public void Start()
    {
        SoundManager.reset();

        sManager = SoundManager.getInstance();
        sManager.addSounds(clips, "VOICE");

        goodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundClip = sManager.addSound(badFXClip, "SFX");

        relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;

        SpawnShapes();

    }

    void DoRelisten(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {

            // Relisten is ignored while the prompt is already playing or between rounds, so two
            // announcements never overlap.
            if (roundLocked || isPlaying)
                return;

            StartCoroutine(playSequence(askedSequence));
        }
    }

    void SpawnShapes()
    {
        shapesOnTable = tablePoints.Length;

        Randomizer shapesRandom = new Randomizer(shapeSequencePrefab.children);
        askedSequence = soundComposition.MakeSequence();
        string msg = askedSequence[0] + " " + askedSequence[1];
        // Unity's integer Random.Range excludes the upper bound, so with 5 and 10 a round gets 5
        // to 9 matching shapes.
        int goodCount = Random.Range(minGood, maxGood);

        shapesRandom.randomRule.addBlock(int.Parse(askedSequence[2]));

        spawnedShapes = new List<ShapeSequence>();

        Randomizer goodShapesRandom = null;
        int goodIndex = -1;

        // In index order, i below goodCount match color and form, i from goodCount up to
        // similarShapesCount share the color with another form, and the rest get another color.
        // With 12 points, goodCount 6 and similarShapesCount 8, shapes 0-5 match, 6-8 are
        // same-color decoys and 9-11 differ; if goodCount exceeds similarShapesCount there are no
        // same-color decoys.
        for (int i = 0; i < shapesOnTable; i++)
        {
            ShapeSequence ss = Instantiate(shapeSequencePrefab);

            if (goodShapesRandom == null)
                goodShapesRandom = new Randomizer(0, ss.CurrentChild.transform.childCount - 1);

            if (i < goodCount)
            {
                ss.setCurrentChildIndex(int.Parse(askedSequence[2])); // set color
                ss.SetShape(int.Parse(askedSequence[3]), true);   // set shape 

                if (goodIndex == -1)
                    goodIndex = int.Parse(askedSequence[3]);

                goodShapesRandom.randomRule.addBlock(goodIndex);
            }
            else if(i >= goodCount && i <= similarShapesCount)
            {
                if(!goodShapesRandom.randomRule.hasNumbersLeft())
                {
                    // Reset clears the rule, so the asked form is passed to addBlock again before
                    // a decoy form is drawn.
                    goodShapesRandom.randomRule.Reset();
                    goodShapesRandom.randomRule.addBlock(goodIndex);
                }
                ss.setCurrentChildIndex(int.Parse(askedSequence[2])); // same color as good
                ss.SetShape(goodShapesRandom.getRandom(false), false); // nope shape
            }
            else
            {
                if (!shapesRandom.randomRule.hasNumbersLeft())
                {
                    shapesRandom.randomRule.Reset();
                    shapesRandom.randomRule.addBlock(int.Parse(askedSequence[2]));
                }

                ss.setCurrentChildIndex(shapesRandom.getRandom(false));
                ss.SetShape(-1, false);
            }

            spawnedShapes.Add(ss);
            ss.OnShapeClickEvent += Shape_OnShapeClickEvent;
        }

        ArrayUtils.randomize(ref tablePoints);
        ArrayUtils.randomizeList(ref spawnedShapes);

        for (int i = 0; i < tablePoints.Length; i++)
        {
            // Each shape starts at y = -8 under its point and rises into place; startPosition
            // keeps that spot for MoveBack. Delays grow by 0.05 s per index, staggering the
            // arrivals.
            spawnedShapes[i].startPosition = new Vector3(tablePoints[i].position.x, -8);
            spawnedShapes[i].transform.position = new Vector3(tablePoints[i].position.x, -8);

            spawnedShapes[i].transform.DOMove(tablePoints[i].position, 0.5f).SetEase(Ease.OutExpo).SetDelay(i * 0.05f);
        }
        roundLocked = false;

        Debug.Log("Asking: " + msg);

        // A fresh list per round keeps one decoy from costing more than one life.
        clickedShapes = new List<GameObject>();

        StartCoroutine(playSequence(askedSequence));
    }

    IEnumerator playSequence(string[] sequence)
    {
        isPlaying = true;

        // Both lengths are read up front and each wait matches its clip, so the form follows the
        // color without a gap and isPlaying stays true until the second clip ends.
        float firsSequenceLenght = sManager.getLayerByName("VOICE").getSoundByName(sequence[0]).Clip.length;
        float secondSequenceLenght = sManager.getLayerByName("VOICE").getSoundByName(sequence[1]).Clip.length;

        sManager.Play(sManager.getLayerByName("VOICE").getSoundByName(sequence[0]));

        yield return new WaitForSeconds(firsSequenceLenght);

        sManager.Play(sManager.getLayerByName("VOICE").getSoundByName(sequence[1]));

        yield return new WaitForSeconds(secondSequenceLenght);

        isPlaying = false;
    }

    void Update()
    {
        // Good shapes are removed from spawnedShapes when clicked, so this turns true once every
        // matching shape is found; roundLocked makes it fire once per round.
        if (!roundLocked && !hasGoodShapes())
        {
            roundLocked = true;
            StartCoroutine(CheckForRemainingShapes());
        }
    }

    IEnumerator CheckForRemainingShapes()
    {
        // The pause lets the last good shape's tween play before the rest start moving away.
        yield return new WaitForSeconds(0.5f);

        foreach(var shape in spawnedShapes)
        {
            if (shape != null)
                shape.MoveBack();
        }

        bool hasActivedShapes = true;
        // Waits until no ShapeSequence exists in the scene, covering shapes moving back and good
        // shapes still waiting for their delayed destroy.
        while (hasActivedShapes)
        {
            hasActivedShapes = FindObjectsOfType<ShapeSequence>().Length > 0;
            yield return new WaitForEndOfFrame();
        }

        // roundsDone is checked before it is incremented, so rounds = 1 plays two rounds: after
        // the first, 0 >= 1 fails and roundsDone becomes 1; after the second, 1 >= 1 wins.
        if (roundsDone >= rounds)
        {
            Debug.Log("Game done!");
            die(ExitVal.Win);
            yield break;
        }

        yield return new WaitForSeconds(0.5f);
        roundsDone++;

        SpawnShapes();
    }

    private void Shape_OnShapeClickEvent(ShapeSequence target)
    {
        if (roundLocked || gameIsDead)
            return;

        if (target.isGoodShape)
        {
            goodFXSoundClip.Play();
            Instantiate<ParticleSystemCleaner>(destroyFX, target.transform.position, Quaternion.identity);
            target.OnGood();
            
            spawnedShapes.Remove(target);
        }
        else
        {
            if (clickedShapes.Contains(target.gameObject))
                return;

            clickedShapes.Add(target.gameObject);

            // On the last life the game ends at once, stopping the prompt and round coroutines,
            // and the shape is not grayed.
            if (lifeHud != null && lifeHud.decreaseLifes() <= 0)
            {
                Debug.Log("END GAME BAD!");
                StopAllCoroutines();
                die(ExitVal.Lose);
                return;
            }

            badFXSoundClip.Play();
            target.OnBad();
        }
    }

    bool hasGoodShapes()
    {
        foreach (ShapeSequence shape in spawnedShapes)
        {
            // The null check also skips destroyed shapes, since Unity compares destroyed objects
            // equal to null.
            if (shape != null)
            {
                if (shape.isGoodShape)
                    return true;
            }
        }
        return false;
    }
}
