/*
 * Runs a round-based balance quiz. Each round instantiates a Balance stepX to the right of the
 * last one, shows the same randomly drawn arrangement on every plate with a random number of its
 * items active, and tweens the camera across. A correct press plays the good sound and spawns
 * confetti; when the confetti reports it is done, a coroutine waits awaitDelay, counts the round
 * and either ends with a win or spawns the next balance. Wrong presses cost lives through lifeHud
 * and can end the game with a loss.
 */
using UnityEngine;
using System.Collections;
using EduUtils.Visual;
using System.Linq;
using EduUtils.Interface;
using EduUtils.GameUtil;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.Events;

public class BalanceSpawner : MainGameScript
{
    [Header("References")]
    public LifeHUD lifeHud;
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public Balance balancePrefab;
    public ObjectSequence referencePlateSequence;
    public ParticleSystemCleaner conffettiFX;
    public Transform camTransform;

    [Header("Settings")]
    public float stepX;
    public float spawnY;
    public int toAsk;	
    [ReadOnly]
    public int asked;

    private Balance spawnedBalance;
    private float oldX;
    private Randomizer plateElementRandomizer;
    private SoundManager sManager;
    private SoundClip goodFXSoundclip;
    private SoundClip badFXSoundclip;
    private GameObject lastTarget;

    public float awaitDelay = 2.0f;

    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");

        // Starting one step back makes the first balance land at x = 0, since SpawnBalance places
        // it at oldX + stepX.
        oldX = -stepX;

        // Child 0 of a plate is its highlight, so only the arrangements after it are drawn.
        plateElementRandomizer = new Randomizer(1, referencePlateSequence.children.Length - 1, false);

        SpawnBalance();
    }

    private void SpawnBalance()
    {
        spawnedBalance = Instantiate(balancePrefab, new Vector3(oldX+stepX, spawnY, 0), Quaternion.identity);
        spawnedBalance.OnPlateClickEvent += SpawnedBalance_OnPlateClickEvent;



        // One draw is made and read back through getLastBlock, so both plates show the same
        // arrangement and differ only in item count.
        plateElementRandomizer.getRandom(false);

        foreach(ObjectSequence s in spawnedBalance.plates)
        {
            s.setCurrentChildIndex(plateElementRandomizer.randomRule.getLastBlock());
        }


        // Every item is switched off first, so each plate shows exactly the number drawn below and
        // nothing left over from the prefab.
        for (int i = 0; i < spawnedBalance.plates.Length; i++)
        {
            for (int j = 0; j < spawnedBalance.plates[i].CurrentChild.transform.childCount; j++)
            {    
                spawnedBalance.plates[i].CurrentChild.transform.GetChild(j).gameObject.SetActive(false);
            }
        }

        // Each plate gets between 1 and childCount items. The randomizer does not repeat a draw,
        // so one plate always holds fewer items.
        Randomizer activateChildrenRand = new Randomizer(1, spawnedBalance.plates[0].CurrentChild.transform.childCount, false);
        for(int i = 0; i < spawnedBalance.plates.Length; i++)
        {
            activateChildrenRand.getRandom(false);
            Debug.Log(activateChildrenRand.randomRule.getLastBlock());
            // Turns on the first N items in order, e.g. draws of 2 and 4 leave plate 0 with two
            // items and plate 1 with four.
            for (int j = 0; j < activateChildrenRand.randomRule.getLastBlock(); j++)
            {
                spawnedBalance.plates[i].CurrentChild.transform.GetChild(j).gameObject.SetActive(true);
            }
        }

        

        oldX = spawnedBalance.transform.position.x;

        // The old balance is destroyed only after the camera has arrived. Any other Balance found
        // is removed, so only one balance may exist besides the new one; the first has none.
        camTransform.DOMoveX(spawnedBalance.transform.position.x, 1.0f).SetEase(Ease.OutExpo).OnComplete(() => {
            Balance oldBalance = (from x in FindObjectsOfType<Balance>()
                where x.gameObject != spawnedBalance.gameObject
                select x).FirstOrDefault();
            if (oldBalance != null)
                Destroy(oldBalance.gameObject);
        });
    }

    /// <summary>
    /// Balance raises this event on every press, right or wrong, before it locks its own clicks, so
    /// correct is the only cue used here.
    /// </summary>
    private void SpawnedBalance_OnPlateClickEvent(bool correct, Balance target, GameObject clickedSide)
    {
        if (correct)
        {
            goodFXSoundclip.Play();

            ParticleSystemCleaner balanceFX = Instantiate<ParticleSystemCleaner>(conffettiFX, target.transform.position, this.transform.rotation);
            // The next round waits for this confetti to report it is done, not for the click
            // itself.
            balanceFX.ParticleSystemDone += BalanceSpawner_ParticleSystemDone;
        }
        else
        {
            // A repeated wrong press on the same plate is ignored; only a wrong press on a
            // different plate than the last wrong one costs a life.
            if (this.lastTarget == clickedSide)
                return;

            // With no lifeHud assigned, wrong answers only play the bad sound.
            if (lifeHud != null && lifeHud.decreaseLifes() <= 0)
            {
                Debug.Log("END GAME BAD!");
                die (ExitVal.Lose);
                return;
            }

            this.lastTarget = clickedSide;

            badFXSoundclip.Play();
        }
    }

    private void BalanceSpawner_ParticleSystemDone(ParticleSystemEvent target)
    {
        StartCoroutine(WaitForBalanceEffect());
    }

    /// <summary>
    /// asked counts the balances answered, so toAsk = 3 plays three questions in all.
    /// </summary>
    private IEnumerator WaitForBalanceEffect()
    {
        yield return new WaitForSeconds(awaitDelay);

        asked++;
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(ExitVal.Win);
            yield break;
        }

        SpawnBalance();
    }
}
