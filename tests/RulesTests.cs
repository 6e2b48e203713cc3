/*
 * Checks the shared library pieces and a set of game rules. RandomizerTests exercise Randomizer
 * directly: draws without repetition, blocked numbers, refilling and ArrayUtils.randomize.
 * LibraryTests build minimal scenes with Kit after resetting EngineLoop, then check
 * ObjectSequence, MouseEventProccessor event order, SoundManager layers and playback timing, and
 * LifeHUD and MainGameScript ending. GameRulesTests load full scenes and check timeouts that cost
 * no life, answer placement across seeds, hover feedback, relisten gating and losing on the last
 * life.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class RandomizerTests
{
    [Fact]
    public void DrawsEachNumberOnceWithMinAndMaxIncludedAndRefillsOnlyWhenAsked()
    {
        var r = new Randomizer(2, 5, false);
        // Four draws exhaust the inclusive range 2..5.
        var drawn = Enumerable.Range(0, 4).Select(_ => r.getRandom()).ToList();
        Assert.Equal(new[] { 2, 3, 4, 5 }, drawn.OrderBy(n => n));
        // The last drawn number is recorded as the rule's last block.
        Assert.Equal(drawn.Last(), r.randomRule.getLastBlock());
        Assert.False(r.randomRule.hasNumbersLeft());
        // An exhausted pool returns -1 when no refill is asked for; passing true refills it and
        // draws again.
        Assert.Equal(-1, r.getRandom(false));
        Assert.InRange(r.getRandom(true), 2, 5);
    }

    [Fact]
    public void SkipsBlockedNumbersAndAnAutoResetOneRefillsItself()
    {
        // An array of length 3 gives the range 0..2.
        var r = new Randomizer(new int[3]);
        // Blocking 1 leaves only 0 and 2 for the next two draws.
        r.randomRule.addBlock(1);
        var drawn = new[] { r.getRandom(), r.getRandom() };
        Assert.Equal(new[] { 0, 2 }, drawn.OrderBy(n => n));
        // The third draw still succeeds because this randomizer refills itself once empty.
        Assert.InRange(r.getRandom(), 0, 2);
        Assert.True(r.randomRule.hasNumbersLeft());

        var shuffled = Enumerable.Range(0, 20).ToArray();
        // randomize permutes the array in place through ref; sorting it must restore 0..19.
        ArrayUtils.randomize(ref shuffled);
        Assert.Equal(Enumerable.Range(0, 20), shuffled.OrderBy(n => n));
    }
}

public class LibraryTests : GameTest
{
    /// <summary>
    /// Every library test starts here so engine state and objects from earlier tests do not leak
    /// in.
    /// </summary>
    static GameObject Scene()
    {
        EngineLoop.Reset();
        Kit.MainCamera();
        return Kit.Obj("root");
    }

    [Fact]
    public void ObjectSequence_ShowsOneChildAndAPrefabAnswersBeforeAnyAwake()
    {
        Scene();
        // While Building is true, objects are created as prefab parts; FinishBuilding closes that
        // phase before the prefab's children are read.
        EngineLoop.Building = true;
        var prefab = Kit.Prefab(Kit.Seq("seq", null, 0, 0, "a", "b", "c"));
        EngineLoop.FinishBuilding();
        Assert.Equal(new[] { "a", "b", "c" }, prefab.children.Select(c => c.name));
        var clone = Object.Instantiate(prefab);
        clone.setCurrentChildIndex(2);
        // Setting index 2 activates only the third child.
        Assert.Equal(new[] { false, false, true }, clone.children.Select(c => c.activeSelf));
        Assert.Equal("c", clone.CurrentChild.name);
        clone.setRandomCurrentChildIndex();
        // A random index must still leave exactly one child active.
        Assert.Single(clone.children, c => c.activeSelf);
    }

    [Fact]
    public void MouseEventProccessor_ClicksOnlyWhereThePressStartedAndMovesOnlyWhileCaptured()
    {
        Scene();
        var events = new List<string>();
        var a = Kit.Button("a", null, -2, 0);
        var b = Kit.Button("b", null, 2, 0);
        // Each button logs its name and event type, giving an ordered event log.
        foreach (var go in new[] { a, b }) go.AddComponent<MouseEventSystem>().MouseEvent += (target, type) => events.Add(target.name + " " + type);
        Wait(0.1f);

        Click(a);
        // A press and release on the same object yields DOWN, UP, CLICK in that order.
        Assert.Equal(new[] { "a DOWN", "a UP", "a CLICK" }, events);

        events.Clear();
        Host.PointAt(a);
        Input.SetButton(true);
        Wait(0.1f);
        Host.PointAt(b);
        Input.SetButton(false);
        Wait(0.1f);
        // Pressing on a and releasing over b gives PRESSED while held, then UP on b and no CLICK
        // anywhere.
        Assert.Equal(new[] { "a DOWN", "a PRESSED", "a PRESSED", "b UP" }, events);

        events.Clear();
        // ENTER, OVER and EXIT are only produced after move capture is switched on.
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        host.Hover(a);
        host.Hover(a);
        host.Hover(b);
        Assert.Equal(new[] { "a ENTER", "a OVER", "a EXIT", "b ENTER" }, events);

        events.Clear();
        a.GetComponent<Collider2D>().enabled = false;
        Click(a);
        // With a's collider disabled, the click hits nothing and only reports the pointer leaving
        // b.
        Assert.Equal(new[] { "b EXIT" }, events);
    }

    [Fact]
    public void SoundManager_FindsClipsByLayerAndPlaysThemForTheirLength()
    {
        Scene();
        SoundManager.reset();
        var manager = SoundManager.getInstance();
        var word = manager.addSound(Kit.Clip("word", 1), "VOICE");
        manager.addSound(Kit.Clip("good"), "SFX");
        Assert.Same(word, manager.getLayerByName("VOICE").getSoundByName("word"));
        Assert.Null(manager.getLayerByName("SFX").getSoundByName("word"));

        bool complete = false;
        // The voice clip lasts one second, so it must still play at 0.5 s and be finished, with
        // SoundComplete raised, by 1.1 s.
        word.Play().SoundComplete += sound => complete = true;
        Wait(0.5f);
        Assert.True(manager.IsPlaying(word));
        Assert.False(complete);
        Wait(0.6f);
        Assert.False(manager.IsPlaying(word));
        Assert.True(complete);

        word.Play();
        manager.StopAll();
        Assert.False(manager.IsPlaying(word));
        // reset drops all layers, so even the old manager reference no longer finds VOICE.
        SoundManager.reset();
        Assert.Null(manager.getLayerByName("VOICE"));
    }

    [Fact]
    public void LifeHUD_CountsDownToZeroAndDieEndsTheGameOnce()
    {
        Scene();
        var hud = Kit.Lifes(3);
        // decreaseLifes returns the remaining count and stays at 0 once reached.
        Assert.Equal(new[] { 2, 1, 0, 0 }, Enumerable.Range(0, 4).Select(_ => hud.decreaseLifes()));
        var game = Kit.Obj("game").AddComponent<MainGameScript>();
        game.die(ExitVal.Win);
        // The second die call is ignored: only one Game over line is logged and the first result,
        // Win, stands.
        game.die(ExitVal.Lose);
        Assert.True(game.gameIsDead);
        Assert.Single(host.Lines, line => line.StartsWith("Game over"));
        Assert.True(Over("Win"));
    }
}

public class GameRulesTests : GameTest
{
    [Fact]
    public void ProduceSortMain_AProduceLeftWaitingIsReplacedWithoutCost()
    {
        Load("ProduceSortMain");
        var spawner = One<ProduceSpawner>();
        WaitUntil(() => !spawner.SpawnedProduce.isDisabled);
        var first = spawner.SpawnedProduce;
        // A produce left untouched for 8.5 s is destroyed and replaced, and lives stay at 3.
        Wait(8.5f);
        Assert.True(first == null);
        Assert.NotNull(spawner.SpawnedProduce);
        Assert.Equal(3, Lifes());
    }

    [Fact]
    public void ProductCorrectSelectionManager_AProductAtTheBarrierDisintegratesAndTheNextSpawns()
    {
        Load("ProductCorrectSelectionManager");
        var first = One<SequenceProductController>();
        // The first product must disappear and a new one spawn without costing a life.
        WaitUntil(() => first == null && One<SequenceProductController>() != null, 60);
        Assert.Equal(3, Lifes());
    }

    [Fact]
    public void TheAnswerCanStandInEveryPlace()
    {
        var friendlyPlaces = new List<int>();
        var firstCards = new List<string>();
        for (int seed = 0; seed < 8; seed++)
        {
            // Seeding before each load makes every iteration reproducible while the eight seeds
            // vary placement.
            Random.InitState(seed);
            Load("EnvironmentallyFriendlyImagesGame");
            friendlyPlaces.Add(System.Array.FindIndex(One<EnvironmentallyFriendlyImagesGame>().stuffSequences, s => s.CurrentChild.name.EndsWith("good")));
            Load("TruckGame");
            var quiz = One<TruckGame>().tQuestion;
            WaitUntil(() => quiz.gameObject.activeSelf, 40);
            firstCards.Add(quiz.cards[0].CurrentChild.name);
        }
        // Across the seeds the good image must appear in each of places 0 to 3, and the first card
        // must sometimes be bad and sometimes good.
        Assert.Equal(new[] { 0, 1, 2, 3 }, friendlyPlaces.Distinct().OrderBy(i => i));
        Assert.Equal(new[] { "bad", "good" }, firstCards.Distinct().OrderBy(n => n));
    }

    [Fact]
    public void Hover_ShowsAGroupsBorderAndAButtonsHighlight()
    {
        Load("StuffCountGame");
        var group = One<StuffCountGame>().groups[0];
        // Hovering group 1 first ensures hovering group 0 later is a fresh enter.
        host.Hover(One<StuffCountGame>().groups[1].gameObject);
        WaitUntil(() => group.Ready && group.transform.localScale.x > 0.99f);
        host.Hover(group.gameObject);
        Assert.True(group.groupBorder.activeSelf);
        host.Hover(One<StuffCountGame>().groups[1].gameObject);
        Assert.False(group.groupBorder.activeSelf);

        Load("SyllableCount");
        var button = Find("count3");
        host.Hover(button);
        // The button's highlight is its first child.
        Assert.True(button.transform.GetChild(0).gameObject.activeSelf);
        host.Hover(Find("relisten"));
        Assert.False(button.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void Relisten_ReplaysTheVoiceOnlyWhenItHasEnded()
    {
        Load("SyllableCount");
        var game = One<SyllableCount>();
        WaitUntil(() => game.canClick);
        // Voice plays are counted by excluding the good and bad feedback sounds.
        int plays = host.Lines.Count(l => l.StartsWith("Playing sound: ") && !l.EndsWith("good") && !l.EndsWith("bad"));
        Click(Find("relisten"));
        Wait(1);
        Click(Find("relisten"));
        Click(Find("relisten"));
        // Only the first click may add a play; the next two fall while that replay is still
        // sounding and are ignored.
        Assert.Equal(plays + 1, host.Lines.Count(l => l.StartsWith("Playing sound: ") && !l.EndsWith("good") && !l.EndsWith("bad")));
    }

    [Fact]
    public void TheLastLifeEndsTheGameAsALoss()
    {
        Load("EmotionsGame");
        var game = One<EmotionsGame>();
        Wait(1);
        var face = game.charSequence.CurrentChild.GetComponent<ObjectSequence>().CurrentChild.name;
        // Choosing every emotion that does not match the shown face must end the game as a loss.
        foreach (var wrong in game.emotions.Where(b => b.CurrentChild.name != face)) Click(wrong);
        Assert.True(Over("Lose"));

        Load("AppleBoxMain");
        var apples = One<AppleBoxMain>();
        WaitUntil(() => apples.canClick);
        // The wanted apple count is read from the name of the number sequence's current child.
        int wanted = int.Parse(apples.appleBox.countNumberSequence.CurrentChild.name);
        for (int i = 0; i < 3; i++)
        {
            // Each round deliberately avoids reaching the wanted count, so all three answers are
            // wrong.
            if (apples.appleBox.currentCount + 1 == wanted) Click(apples.appleBox.apples.First(a => a.activeSelf));
            else Click(Find("appleButton"));
            Click(Find("next"));
        }
        // host.Lines keeps entries across both loads, so one loss from each game gives two lines.
        Assert.Equal(2, host.Lines.Count(line => line == "Game over: Lose"));
        Assert.False(Over("Win"));
    }
}
