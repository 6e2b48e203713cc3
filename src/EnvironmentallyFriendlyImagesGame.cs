/*
 * Runs a pick-the-friendly-item game. Each round DoStuffDisplay gives one sequence a picture from
 * the "good" range and the others pictures from the rest, replays the MOVE tweens, and allows
 * clicks once the last tween ends. A friendly click locks input and plays a punch and a fade, then
 * DoTrashCollect flies the other items into the trash. Each arrival runs DoTrashEffect, which
 * counts the round after three arrivals and schedules DoStuffDisplay again. Unfriendly clicks gray
 * the item and cost a life once each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Loading;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Events;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnvironmentallyFriendlyImagesGame : MainGameScript
{
    [Header("References")]
    public LifeHUD lifeHud;
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public ParticleSystemCleaner starsFX;
    public ParticleSystemCleaner trashFX;
    public Transform trash;
    public GameObject[] masks;
    public ObjectSequence[] stuffSequences;

    [Header("Settings")]
    [ReadOnly]
    public int asked;
    public int toAsk;

    /// <summary>
    /// Last child index of the friendly range; it is set in Start.
    /// </summary>
    private int maxFriendlyIndex = -1;
    private Randomizer friendlyStuffRandomnes, unfriendlyStuffRandomnes;
    /// <summary>
    /// Number of items that have reached the trash this round.
    /// </summary>
    private int count;
    private bool canClick;
    private Vector3[] stuffSequenceStartPositions;
    private List<GameObject> badClickedStuffs;

    //Sound
    private SoundManager sManager;
    private SoundClip goodFXSoundClip, badFXSoundClip;

    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundClip  = sManager.addSound(badFXClip, "SFX");

        stuffSequenceStartPositions = new Vector3[stuffSequences.Length];
        for (int i = 0; i < stuffSequences.Length; i++)
        {
            stuffSequenceStartPositions[i] = stuffSequences[i].transform.position;
            // Start positions are stored so that each round can bring items back after their
            // flight to the trash.
            stuffSequences[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnStuffClick;
        }

        // Counting the children whose names end in "good" only gives a range, so those children
        // must come first in the array. Example: 3 "good" children out of 8 give maxFriendlyIndex
        // 2, friendly indices 0 to 2 and unfriendly indices 3 to 7.
        maxFriendlyIndex      = stuffSequences[0].children.Count(temp => temp.name.EndsWith("good")) - 1;
        friendlyStuffRandomnes   = new Randomizer(0, maxFriendlyIndex, false);
        unfriendlyStuffRandomnes = new Randomizer(maxFriendlyIndex + 1, stuffSequences[0].children.Length - 1, false);
        DoStuffDisplay();
    }

    private void OnStuffClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            if (target.CurrentChildIndex <= maxFriendlyIndex)
            {
                goodFXSoundClip.Play();
                // Input stays locked until the next round's last MOVE tween completes.
                canClick = false;
                Debug.Log("Clicked good stuff!");
                Instantiate(starsFX, target.transform.position, transform.rotation);

                var punchScale = target.GetComponents<DOTweenAnimation>().Where(t => t.id == "PUNCH").FirstOrDefault();
                punchScale.DOPlay();

                // The friendly picture fades over one second after a one-second delay, and only
                // then do the other items leave.
                target.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1).SetDelay(1).OnComplete(() => {
                    DoTrashCollect(target);
                });
            }
            else
            {
                // Each wrong item costs a life once per round; DoStuffDisplay recreates
                // badClickedStuffs.
                if (badClickedStuffs.Contains(target.gameObject)) return;
                if (lifeHud != null)
                {
                    if (lifeHud.decreaseLifes() <= 0)
                    {
                        Debug.Log("END GAME BAD!");
                        die(ExitVal.Lose);
                        return;
                    }
                }

                badFXSoundClip.Play();
                Debug.Log("Clicked bad stuff! Take Life!");
                // The grayscale component marks the wrong pick and is removed again when the item
                // reaches the trash.
                target.CurrentChild.AddComponent<_2dxFX_GrayScale>();
                badClickedStuffs.Add(target.gameObject);
            }
        }
    }

    private void DoTrashCollect(ObjectSequence target)
    {
        for (int i = 0; i < stuffSequences.Length; i++)
        {
            var stuffTarget = stuffSequences[i];
            if (stuffTarget != target)
            {
                // The item is shown outside its mask while it flies. The masks of all slots are
                // turned off, the clicked one included, so masks needs at least as many entries as
                // stuffSequences.
                stuffTarget.CurrentChild.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
                stuffTarget.transform.DOMove(trash.position, 0.5f).OnComplete(() =>
                {
                    Destroy(stuffTarget.CurrentChild.GetComponent<_2dxFX_GrayScale>());
                    DoTrashEffect();
                });
                stuffTarget.transform.DOScale(0.35f, 0.5f);
            }
            masks[i].SetActive(false);
        }
    }

    private void DoTrashEffect()
    {
        count++;
        Instantiate(trashFX, trash.position, trash.rotation);
        // Every item except the clicked one reports here when it arrives. The round is counted at
        // the third arrival, and DoStuffDisplay clears count.
        if (count >= 3)
        {
            asked++;
            // The half-second pause lets the last trash effect play before the next round starts.
            Invoke("DoStuffDisplay", 0.5f);
        }
    }

    private void DoStuffDisplay()
    {
        // The win check runs as each round starts, so the game is won when the next round would
        // begin.
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(ExitVal.Win);
            return;
        }

        // The int Range excludes its upper bound, so any sequence can get the friendly picture.
        var friendlySequenceIndex = UnityEngine.Random.Range(0, stuffSequences.Length);
        stuffSequences[friendlySequenceIndex].setCurrentChildIndex(friendlyStuffRandomnes.getRandom(false));

        // MOVE tweens are paired with items by list position, so moveTo[i] must belong to
        // stuffSequences[i].
        List<Tween> moveTo = DOTween.TweensById("MOVE");
        for (int i = 0; i < stuffSequences.Length; i++)
        {
            if(i != friendlySequenceIndex)
            {
                // Once every unfriendly picture has been used, the rule is reset, so pictures
                // repeat instead of running out.
                if (!unfriendlyStuffRandomnes.randomRule.hasNumbersLeft()) unfriendlyStuffRandomnes.randomRule.Reset();
                stuffSequences[i].setCurrentChildIndex(unfriendlyStuffRandomnes.getRandom(false));
            }
            // Position and scale are restored after the trash flight. The move tween is then
            // rewound and re-initialized, so it starts again from its own start values.
            stuffSequences[i].transform.position = stuffSequenceStartPositions[i];
            stuffSequences[i].transform.localScale = Vector3.one;

            moveTo[i].Rewind(true);
            moveTo[i].ForceInit();

            // A copy of i is captured because the lambda would otherwise see the loop variable's
            // final value.
            int index = i;
            moveTo[i].Play().SetDelay(i * 0.05f).OnComplete(() =>
            {
                // Clicks unlock only when the last item's tween completes; with 0.05-second steps,
                // that item is the last to start.
                if (index >= stuffSequences.Length - 1) canClick = true;
            });
            stuffSequences[i].CurrentChild.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
            masks[i].SetActive(true);
        }
        badClickedStuffs = new List<GameObject>();
        count = 0;
    }
}
