/*
 * Plays seven more game scenes to a win in the same pattern as the first games: read the answer
 * from the game's state or from logged sounds, test one wrong target with a double click that
 * costs a single life, click the right target, then wait. Capsules, tables and shapes that appear
 * over time are handled with WaitUntil instead of fixed round counts.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class MoreGamesTests : GameTest
{
    [Fact]
    public void A_ElementGame_CapsulesShowingAWinAndAWrongCapsuleCostsOnce()
    {
        Load("A_ElementGame");
        bool wrongTried = false;
        WaitUntil(() =>
        {
            // Only active capsules within 4 units of the origin vertically are considered.
            var capsules = All<A_ElementSequence>().SelectMany(g => g.capsuleElements)
                .Where(c => c.activeInHierarchy && System.Math.Abs(c.transform.position.y) < 4).ToList();
            foreach (var capsule in capsules)
            {
                // The letter is read from the second ObjectSequence in the capsule's subtree.
                var letter = capsule.GetComponentsInChildren<ObjectSequence>()[1].CurrentChild.name;
                // The scan stops at the first "A", so at most one right capsule is clicked per
                // check.
                if (letter == "A") { Click(capsule); break; }
                // The first non-"A" capsule is double-clicked once, checking that a repeat costs a
                // single life.
                if (!wrongTried)
                {
                    Click(capsule);
                    Click(capsule);
                    Assert.Equal(2, Lifes());
                    wrongTried = true;
                }
            }
            return Over("Win");
        }, 120);
        AssertWon();
    }

    [Fact]
    public void ColorCombination_TheSpotOfTheResultingColourWins()
    {
        Load("ColorCombination");
        var game = One<ColorCombination>();
        for (int round = 0; round < game.toAsk; round++)
        {
            Wait(1.2f);
            var sources = new[] { game.spots[0].colorSequence.CurrentChildIndex, game.spots[1].colorSequence.CurrentChildIndex };
            // The two source indices and each combination are compared sorted, so order does not
            // matter: sources {2, 0} match a combination listed as {0, 2}.
            int result = game.colorCombinationDefinition.First(d => d.combinationArr.OrderBy(i => i).SequenceEqual(sources.OrderBy(i => i))).resultIndex;
            // Only spots of type ClickableSpot are answers, and the muffin must then take the
            // result colour.
            var clickable = game.spots.OfType<ClickableSpot>().ToList();
            var right = clickable.First(s => s.colorSequence.CurrentChildIndex == result);
            if (round == 0)
            {
                var wrong = clickable.First(s => s != right).colorSequence;
                Click(wrong);
                Click(wrong);
                Assert.Equal(2, Lifes());
            }
            Click(right.colorSequence);
            Assert.Equal(result, game.muffin.CurrentChildIndex);
            Wait(3);
        }
        AssertWon();
    }

    [Fact]
    public void ElectricCarRace_ThePanelOfTheMissingCarsStartsTheRace()
    {
        Load("ElectricCarRace");
        var game = One<ElectricCarRace>();
        for (int round = 0; round < 2; round++)
        {
            Wait(1);
            // Five cars minus the active ones gives the missing count: with 3 active, 2 are
            // missing, so the right panel shows index 1.
            int missing = 5 - game.electricCars.Count(c => c.gameObject.activeSelf);
            var right = game.carPanels.First(p => p.CurrentChildIndex == missing - 1);
            if (round == 0)
            {
                var wrong = game.carPanels.First(p => p != right);
                Click(wrong);
                Click(wrong);
                Assert.Equal(2, Lifes());
            }
            Click(right);
            // The right panel must make every car active.
            Assert.All(game.electricCars, c => Assert.True(c.gameObject.activeSelf));
            Wait(4.5f);
        }
        AssertWon();
    }

    [Fact]
    public void EnvironmentallyFriendlyImagesGame_TheFriendlyPictureWinsAndAWrongOneGreysOnce()
    {
        Load("EnvironmentallyFriendlyImagesGame");
        var game = One<EnvironmentallyFriendlyImagesGame>();
        for (int round = 0; round < 2; round++)
        {
            Wait(1);
            // The right picture is the one whose current child name ends in "good".
            var right = game.stuffSequences.First(s => s.CurrentChild.name.EndsWith("good"));
            if (round == 0)
            {
                var wrong = game.stuffSequences.First(s => s != right);
                Click(wrong);
                Click(wrong);
                Assert.Equal(2, Lifes());
                Assert.NotNull(wrong.CurrentChild.GetComponent<_2dxFX_GrayScale>());
            }
            Click(right);
            Wait(4);
        }
        AssertWon();
    }

    [Fact]
    public void SpoiltStuffGame_TheSpoiltWordWinsWhileThePluralClonesAndTheNormalWordBlinks()
    {
        Load("SpoiltStuffGame");
        var game = One<SpoiltStuffGame>();
        var words = game.spoiltStuffDefinition.SelectMany(d => d.stuff).ToList();
        for (int round = 0; round < game.toAsk; round++)
        {
            Wait(4);
            // Substring(15) strips "Playing sound: ". The last three stuff words heard are taken
            // as the words of buttons 0 to 2 in order.
            var heard = host.Lines.Where(l => l.StartsWith("Playing sound: ") && words.Contains(l.Substring(15))).Select(l => l.Substring(15)).TakeLast(3).ToList();
            if (round == 0)
            {
                // The normal word has neither the "broken" prefix nor an "s" ending, and clicking
                // it twice costs one life.
                var normal = game.buttons[heard.FindIndex(w => !w.StartsWith("broken") && !w.EndsWith("s"))];
                Click(normal);
                Click(normal);
                Assert.Equal(2, Lifes());
                // The plural word costs one more life, and the assert after it checks that two
                // objects whose names begin with "stuff" now exist.
                Click(game.buttons[heard.FindIndex(w => w.EndsWith("s") && !w.StartsWith("broken"))]);
                Assert.Equal(1, Lifes());
                Assert.Equal(2, All<ObjectSequence>().Count(s => s.name.StartsWith("stuff")));
            }
            Click(game.buttons[heard.FindIndex(w => w.StartsWith("broken"))]);
            Wait(1.5f);
        }
        AssertWon();
    }

    [Fact]
    public void StuffManager_TheOddPieceWinsAndAWrongPieceGreysOnce()
    {
        Load("StuffManager");
        var game = One<StuffManager>();
        for (int round = 0; round < 3; round++)
        {
            WaitUntil(() => game.clickableStuffs.All(s => s.canClick));
            // The odd piece is the one whose stuff sequence is at index 0.
            var odd = game.clickableStuffs.First(s => s.CurrentStuffSequence.CurrentChildIndex == 0);
            if (round == 0)
            {
                var wrong = game.clickableStuffs.First(s => s != odd);
                Click(wrong);
                Click(wrong);
                Assert.Equal(2, Lifes());
            }
            Click(odd);
            Wait(1.5f);
        }
        // The win line may come after the last round's wait, so the test allows up to 5 more
        // seconds.
        WaitUntil(() => Over("Win"), 5);
        AssertWon();
    }

    [Fact]
    public void TableShapesGame_EveryGoodPieceTappedEndsTheRound()
    {
        Load("TableShapesGame");
        for (int round = 0; round < 2; round++)
        {
            // A round has started once some shape is marked good.
            WaitUntil(() => All<ShapeSequence>().Any(s => s.isGoodShape));
            Wait(1);
            if (round == 0)
            {
                var wrong = All<ShapeSequence>().First(s => !s.isGoodShape).Shape;
                Click(wrong);
                Click(wrong);
                Assert.Equal(2, Lifes());
            }
            // The good shapes are collected into a list before the clicking starts.
            foreach (var good in All<ShapeSequence>().Where(s => s.isGoodShape).ToList()) Click(good.Shape);
            Wait(1);
        }
        WaitUntil(() => Over("Win"), 10);
        AssertWon();
    }
}
