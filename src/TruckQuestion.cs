/*
 * Runs a two-card question: each card shows its bad or good variant with a random picture, the
 * card positions are shuffled, and each picture's sound plays as its card scales in. Initalize
 * must be called once before AskQuestion, since it builds the randomizers, registers the sounds
 * and attaches click handlers. Clicks count only after both cards are shown; the card whose
 * current child is named good hides the question, any other card costs a life, and each answer
 * that does not end the game raises QuestionAnswered.
 */
#pragma warning disable 618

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
using UnityEngine.Events;

public class TruckQuestion : MainGameScript
{

    public LifeHUD lifeHud;
    public AudioClip[] flowerSounds;
    public AudioClip badSound;
    public AudioClip goodSound;

    public ObjectSequence[] cards;
    public GameObject[] soundButtons;

    Randomizer goodRandom;
    Randomizer badRandom;

    List<SoundClip> clips;
    bool canClick = false;
    AudibleSound currentSound;

    SoundClip badClip;
    SoundClip goodClip;
    GameObject lastTarget;

    public event UnityAction<bool> QuestionAnswered;

    public void Initalize()
    {
        // The picture pools come from the first card's saved sequences, index 0 for bad and index
        // 1 for good, and AskQuestion applies those indices to both cards, so both must share that
        // layout.
        badRandom = new Randomizer(cards[0].GetSavedComponentAt<ObjectSequence>(0).children);
        goodRandom = new Randomizer(cards[0].GetSavedComponentAt<ObjectSequence>(1).children);

        clips = SoundManager.getInstance().addSounds(flowerSounds, "VOICE");
        goodClip = SoundManager.getInstance().addSound(goodSound, "SFX");
        badClip = SoundManager.getInstance().addSound(badSound, "SFX");

        foreach (GameObject button in soundButtons)
            button.AddComponent<MouseEventSystem>().MouseEvent += playSound;

        foreach (ObjectSequence card in cards)
            card.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += CardClick;
    }

    void CardClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            if (target.CurrentChild.name == "good")
            {
                goodClip.Play();
                // Disable card question :D
                canClick = false;
                // Hiding the object ends the question; lastTarget is cleared so a wrong pick in
                // the next question is charged again.
                gameObject.SetActive(false);
                lastTarget = null;
            }
            else
            {
                // A second click on the same wrong card costs nothing and raises no event.
                if (lastTarget == target.gameObject)
                    return;
                lastTarget = target.gameObject;

                if (lifeHud != null && lifeHud.decreaseLifes() <= 0)
                {
                    Debug.Log("END GAME BAD!");
                    // Returns before QuestionAnswered, so the losing answer is not reported.
                    die(ExitVal.Lose);
                    return;
                }

                badClip.Play();
            }
            Debug.Log("Asked:" + (target.CurrentChild.name == "good"));
            if (QuestionAnswered != null)
                QuestionAnswered(target.CurrentChild.name == "good");
        }
    }

    void playSound(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            if (currentSound != null)
                currentSound.Stop();

            // Buttons pair with cards by array index, so soundButtons[i] plays the picture on
            // cards[i].
            int index = System.Array.IndexOf(soundButtons, target);
            SoundClip clip = GetClipByName(cards[index].CurrentChild.GetComponent<ObjectSequence>().CurrentChild.name);
            currentSound = clip.Play();
        }
    }

    public void AskQuestion()
    {
        Debug.Log("Ask question!");
        gameObject.SetActive(true);

        canClick = false;
        // A coin flip decides which card holds the bad variant (child 0) and which the good one
        // (child 1).
        if (Random.Range(0f, 1f) < 0.5f)
        {
            cards[0].setCurrentChildIndex(0);
            cards[0].GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(badRandom.getRandom(false));
            cards[1].setCurrentChildIndex(1);
            cards[1].GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(goodRandom.getRandom(false));
        }
        else
        {
            cards[0].setCurrentChildIndex(1);
            cards[0].GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(goodRandom.getRandom(false));
            cards[1].setCurrentChildIndex(0);
            cards[1].GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(badRandom.getRandom(false));
        }

        StartCoroutine(DoAskQuestion());
    }

    IEnumerator DoAskQuestion()
    {
        cards[0].transform.localScale = Vector3.zero;
        cards[1].transform.localScale = Vector3.zero;

        // The current positions are read, shuffled and reassigned, so the two cards may swap
        // places on screen.
        Vector3[] positions = new Vector3[cards.Length];
        for (int i = 0; i < cards.Length; i++)
        {
            positions[i] = cards[i].transform.position;
            cards[i].transform.position = positions[i];
        }
        ArrayUtils.randomize<Vector3>(ref positions);
        for (int i = 0; i < positions.Length; i++)
        {
            cards[i].transform.position = positions[i];
        }

        for (int i = 0; i < cards.Length; i++)
        {
            float renderDuration = RenderCard(cards[i]);

            // Cards appear one after another, each waiting for its own sound before the next
            // starts.
            yield return new WaitForSeconds(renderDuration);
        }

        yield return new WaitForEndOfFrame();
        canClick = true;
    }

    float RenderCard(ObjectSequence card)
    {
        if (currentSound != null)
            currentSound.Stop();

        card.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.Linear);
        var clip = GetClipByName(card.GetCurrentSavedComponent<ObjectSequence>().CurrentChild.name);
        currentSound = clip.Play();

        // The wait is at least the 0.3 s scale tween: a 0.2 s clip gives 0.3, a 1.4 s clip gives
        // 1.4.
        return (clip.Length < 0.3f) ? 0.3f : clip.Length;
    }

    SoundClip GetClipByName(string name)
    {
        // The first clip whose Name equals the picture's name wins; null means no voice clip
        // matches.
        foreach (var clip in clips)
        {
            if (clip.Name == name)
                return clip;
        }
        return null;
    }
}
