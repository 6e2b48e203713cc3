/*
 * Runs a counting race in rounds. Init puts a random number of colored cars on the track and shows
 * panels of car pictures, one of which is marked correct by its child index. A correct panel click
 * copies that panel's car colors onto the idle cars, and DoProccess sends every car to the finish.
 * waitEndRaceCoroutine then waits for all raceFinished flags, counts the round, and either ends
 * with a win or calls Init again. A wrong panel costs a life once per round, and losing the last
 * life ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Events;
using UnityEngine;

public class ElectricCarRace : MainGameScript
{
    [Header("References")]
    public LifeHUD lifeHud;
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public ParticleSystemCleaner starsFX;
    public ElectricCar[] electricCars;
    public ObjectSequence[] carPanels;

    private Randomizer carsOnTrackRandomnes;
    private Randomizer carColorRandomnes;

    [Header("Settings")]
    public int toAsk;
    [ReadOnly]
    public int asked;
    public int carsReady = -1, requiredCars = -1;
    public float moveDelayThreeshold = 0.05f, panelEnterDelayThreeshold = 0.05f;
    [Space(10)]
    public bool UseRandomCars;
    private const int maxInactiveCars = 4;
    private List<GameObject> clickedPanels;
    private ObjectSequence goodClickedTarget;
    public List<int> clickedCarSequence;

    //Sound
    private SoundManager sManager;
    private SoundClip goodFXSoundClip, badFXSoundClip;

    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundClip = sManager.addSound(badFXClip, "SFX");

        // The randomizers are built once here, and Init draws from them on every round, so their
        // state carries across rounds.
        carsOnTrackRandomnes = new Randomizer(1, electricCars.Length - 1, true);
        carColorRandomnes    = new Randomizer(electricCars[0].children, true);

        Init();
    }

    private void Init()
    {
        carsReady = carsOnTrackRandomnes.getRandom(false);

        // The array is shuffled before the loop, so a different set of cars can form the first
        // carsReady entries that go on the track; every car is first put back at its start
        // position and hidden.
        ArrayUtils.randomize(ref electricCars);

        if (!UseRandomCars)
        {
            // In fixed-color mode one color index is drawn per round. Every ready car below and
            // every car picture in the panels reads it back through getLastBlock with no draw in
            // between, so they all share that color.
            carColorRandomnes.getRandom(false);
        }

        foreach (var car in electricCars)
            car.ResetCar();

        for (int i = 0; i < carsReady; i++)
        {
            if (!UseRandomCars)
            {
                electricCars[i].setCurrentChildIndex(carColorRandomnes.randomRule.getLastBlock());
            }
            else
            {
                electricCars[i].setRandomCurrentChildIndex();
            }

            // colorIsSet marks the cars already on the track, so DoProccess recolors only the
            // others.
            electricCars[i].colorIsSet = true;
            electricCars[i].gameObject.SetActive(true);
            // Staggered start: with a threshold of 0.05 the cars leave at 0, 0.05 and 0.1 seconds
            // and so on; advance is false, so they stop at startX.
            electricCars[i].Move(i * moveDelayThreeshold);
        }

        // Example: with 2 cars ready, requiredCars is 4 - 2 + 1 = 3, and the correct panel shows
        // child index 2.
        requiredCars = maxInactiveCars - carsReady + 1;

        // The int Range excludes its upper bound, so any panel can be the correct one.
        var goodPanelIndex = UnityEngine.Random.Range(0, carPanels.Length);
        carPanels[goodPanelIndex].setCurrentChildIndex(requiredCars - 1);

        var panelRandomnes = new Randomizer(carPanels[0].children, false);
        // The correct index goes to addBlock before the other panels draw from this randomizer.
        // OnPanelClick judges a click by child index alone, so any panel showing requiredCars - 1
        // counts as correct.
        panelRandomnes.randomRule.addBlock(requiredCars - 1);

        for (int i = 0; i < carPanels.Length; i++)
        {
            if (i != goodPanelIndex)
                carPanels[i].setCurrentChildIndex(panelRandomnes.getRandom(false));

            var objectSequences = carPanels[i].CurrentChild.GetComponentsInChildren<ObjectSequence>();
            foreach (var obj in objectSequences)
            {
                if (!UseRandomCars)
                {
                    obj.setCurrentChildIndex(carColorRandomnes.randomRule.getLastBlock());
                }
                else
                {
                    obj.setRandomCurrentChildIndex();
                }
            }
            // GetOrAdd avoids a second component on later rounds, and removing the handler first
            // avoids a second subscription.
            carPanels[i].gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent -= OnPanelClick;
            carPanels[i].gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += OnPanelClick;

            // Panel pictures start transparent and fade in over half a second.
            var spriteRenderers = carPanels[i].CurrentChild.GetComponentsInChildren<SpriteRenderer>();
            foreach(var sprite in spriteRenderers)
            {
                var col     = sprite.color;
                col.a       = 0;
                sprite.color = col;
                sprite.DOFade(1, 0.5f);
            }
        }

        // Per-round state is rebuilt here; clearing goodClickedTarget enables clicks again.
        clickedPanels   = new List<GameObject>();
        clickedCarSequence = new List<int>();
        goodClickedTarget = null;
    }

    private void OnPanelClick(ObjectSequence target, MouseEventType type)
    {
        // After a correct click goodClickedTarget stays set, so every further click is ignored
        // until the next Init.
        if(type == MouseEventType.CLICK && goodClickedTarget == null)
        {
            if(target.CurrentChildIndex == requiredCars - 1)
            {
                goodFXSoundClip.Play();
                Instantiate(starsFX, target.transform.position, Quaternion.identity);
                // The car pictures in the chosen panel supply, in component order, the color
                // indices that DoProccess hands to the idle cars.
                var seqs = target.CurrentChild.GetComponentsInChildren<ObjectSequence>();
                foreach(var seq in seqs)
                    clickedCarSequence.Add(seq.CurrentChildIndex);
                foreach (int index in clickedCarSequence)
                    Debug.Log(index);
                goodClickedTarget = target;

                var spriteRenderers = target.CurrentChild.GetComponentsInChildren<SpriteRenderer>();
                foreach (var sprite in spriteRenderers)
                {
                    sprite.DOFade(0, 0.5f);
                }
                DoProccess();
            }
            else
            {
                // A wrong panel costs a life only on its first click in a round; with no LifeHUD
                // assigned, only the sound plays.
                if (clickedPanels.Contains(target.gameObject)) return;
                if (lifeHud != null)
                {
                    // When the last life goes, the game ends before the sound plays or the panel
                    // is recorded.
                    if (lifeHud.decreaseLifes() <= 0)
                    {
                        Debug.Log("END GAME BAD!");
                        die(ExitVal.Lose);
                        return;
                    }
                }

                badFXSoundClip.Play();
                clickedPanels.Add(target.gameObject);
            }
        }
    }

    private void DoProccess()
    {
        int index = 0;
        // Idle cars (colorIsSet false) take the next entry of clickedCarSequence in array order,
        // so the list needs at least as many entries as there are idle cars.
        for (int i = 0; i < electricCars.Length; i++)
        {
            if(!electricCars[i].colorIsSet)
            {
                electricCars[i].colorIsSet = true;
                electricCars[i].setCurrentChildIndex(clickedCarSequence[index]);
                index++;
            }
            electricCars[i].gameObject.SetActive(true);
            // Every car advances, including those already waiting at startX. Move clears
            // raceFinished at once, so the coroutine cannot see flags left over from the previous
            // round.
            electricCars[i].Move( 0, true);
        }
        foreach (var carPanel in carPanels)
        {
            var spriteRenderers = carPanel.CurrentChild.GetComponentsInChildren<SpriteRenderer>();
            foreach (var sprite in spriteRenderers)
            {
                sprite.DOFade(0, 0.5f);
            }
        }
        StartCoroutine(waitEndRaceCoroutine());
    }

    IEnumerator waitEndRaceCoroutine()
    {
        // Checked once per frame until every car's last tween has completed.
        while (!CarsReady())
        {
            yield return new WaitForEndOfFrame();
        }
        asked++;

        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(ExitVal.Win);
            yield break;
        }

        // Colors are released before Init, so the next round can recolor the idle cars.
        for (int i = 0; i < electricCars.Length; i++)
        {
            electricCars[i].colorIsSet = false;
        }

        Init();
    }

    private bool CarsReady()
    {
        foreach(var car in electricCars)
        {
            if (!car.raceFinished) return false;
        }
        return true;
    }
}
