/*
 * Plays six game scenes through to a win. Each test loads a scene and reads the right answer from
 * the game's public state or from logged lines. On the first round it clicks one wrong target
 * twice and asserts that two lives are left, so a repeated wrong choice costs only one life. It
 * then clicks the right target, waits out the round's transition, and ends with AssertWon. The
 * lookups One, All, Find and Lifes come from GameTest.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class FirstGamesTests : GameTest
{
    [Fact]
    public void AnatomyGame_RightPartsWinAndAWrongButtonCostsOneLifePerQuestion()
    {
        Load("AnatomyGame");
        for (int question = 0; question < 6; question++)
        {
            var level = One<AnatomyLevel>();
            // The question is the latest log line that equals some button's name, and the button
            // with that name is the answer, so the prompt must be logged under exactly that name.
            var asked = level.buttons.First(b => b.name == host.Lines.Last(line => level.buttons.Any(x => x.name == line)));
            if (question == 0)
            {
                var wrong = level.buttons.First(b => b != asked);
                Click(wrong);
                // The second click on the same wrong button checks that a repeat costs nothing
                // more: two lives are left, not one.
                Click(wrong);
                Assert.Equal(2, Lifes());
            }
            Click(asked);
            Wait(1);
        }
        AssertWon();
        // Still two lives at the end, so no right click cost a life and only the first question
        // was answered wrongly.
        Assert.Equal(2, Lifes());
    }

    [Fact]
    public void EmotionsGame_TheFacesEmotionWinsAndAWrongButtonGreysAndCostsOneLifePerRound()
    {
        Load("EmotionsGame");
        var game = One<EmotionsGame>();
        for (int round = 0; round < 4; round++)
        {
            Wait(1);
            // The face shown is the current child of the nested ObjectSequence inside the
            // character's current child, and the right emotion button is the one whose current
            // child has that same name.
            var face = game.charSequence.CurrentChild.GetComponent<ObjectSequence>().CurrentChild.name;
            var right = game.emotions.First(b => b.CurrentChild.name == face);
            if (round == 0)
            {
                var wrong = game.emotions.First(b => b != right);
                Click(wrong);
                Click(wrong);
                Assert.Equal(2, Lifes());
                // An effect amount of 1 on the grayscale component is how the test checks that the
                // wrong button was greyed.
                Assert.Equal(1, wrong.GetComponent<_2dxFX_GrayScale>()._EffectAmount);
            }
            Click(right);
            Wait(3);
        }
        AssertWon();
    }

    static int Shown(ObjectSequence[] items) { return items.Count(i => i.gameObject.activeSelf); }

    [Fact]
    public void StuffCountGame_TheGroupWithOneMoreWinsAndTheSameWrongGroupCostsOnce()
    {
        Load("StuffCountGame");
        var game = One<StuffCountGame>();
        for (int round = 0; round < 3; round++)
        {
            // Counts are read only once every group reports Ready and has grown to nearly full
            // scale (x above 0.99).
            WaitUntil(() => game.groups.All(g => g.Ready) && game.groups.All(g => g.transform.localScale.x > 0.99f));
            int onTable = Shown(game.stuffOnTableSequences);
            // The right group shows exactly one more active item than the table: with 3 on the
            // table, the group showing 4.
            var right = game.groups.First(g => Shown(g.groupElements) == onTable + 1);
            if (round == 0)
            {
                var wrong = game.groups.First(g => g != right);
                Click(wrong);
                Click(wrong);
                Assert.Equal(2, Lifes());
            }
            Click(right);
            Wait(1.5f);
        }
        AssertWon();
    }

    [Fact]
    public void SyllableCount_TheButtonOfTheWordsSyllablesFillsTheNextSlot()
    {
        Load("SyllableCount");
        var game = One<SyllableCount>();
        for (int round = 0; round < 3; round++)
        {
            WaitUntil(() => game.canClick);
            // The syllable count is the last space-separated token of the newest "Element: " line,
            // so a line ending in " 2" gives "2".
            string count = host.Lines.Last(l => l.StartsWith("Element: ")).Split(' ').Last();
            if (round == 0)
            {
                // Picks count3 when the answer is 2 and count2 otherwise, so the wrong button
                // never equals the answer.
                var wrong = Find(count == "2" ? "count3" : "count2");
                Click(wrong);
                Click(wrong);
                Assert.Equal(2, Lifes());
            }
            Click(Find("count" + count));
            Assert.True(game.codeCountSequence[round].gameObject.activeSelf);
            // This round's slot must become active and show index count − 1: a count of "3" shows
            // child 2.
            Assert.Equal(int.Parse(count) - 1, game.codeCountSequence[round].CurrentChildIndex);
            Wait(2);
        }
        AssertWon();
    }

    /// <summary>
    /// Counts every Transform under the plate's current child, its own included, so plates are
    /// compared by size rather than by an exact item count.
    /// </summary>
    static int Items(ObjectSequence plate) { return plate.CurrentChild.GetComponentsInChildren<Transform>().Length; }

    [Fact]
    public void BalanceSpawner_ThePlateWithFewerItemsWinsAndTheSameWrongPlateCostsOnce()
    {
        Load("BalanceSpawner");
        for (int round = 0; round < One<BalanceSpawner>().toAsk; round++)
        {
            Wait(1.2f);
            // The newest balance is the one furthest right, and the camera must have moved to its
            // x within two decimal places.
            var balance = All<Balance>().OrderBy(b => b.transform.position.x).Last();
            Assert.Equal(balance.transform.position.x, Camera.main.transform.position.x, 2);
            // Plates are sorted by ascending item count: plates[0] has the fewest and is the right
            // answer, and plates[1] is used as the wrong one.
            var plates = balance.plates.OrderBy(Items).ToArray();
            if (round == 0)
            {
                Click(plates[1]);
                Click(plates[1]);
                Assert.Equal(2, Lifes());
            }
            Click(plates[0]);
            Wait(2.5f);
        }
        AssertWon();
    }

    [Fact]
    public void ComplementaryClothesColorGame_TheComplementaryShapeColoursTheRightGarment()
    {
        // Each colour maps to its complement both ways, so the lookup works whichever colour the
        // left garment shows.
        var complement = new System.Collections.Generic.Dictionary<string, string>
        {
            ["red"] = "green", ["green"] = "red", ["orange"] = "blue", ["blue"] = "orange", ["yellow"] = "violet", ["violet"] = "yellow",
        };
        Load("ComplementaryClothesColorGame");
        var game = One<ComplementaryClothesColorGame>();
        for (int round = 0; round < 3; round++)
        {
            Wait(1);
            var left = game.clothes[0].CurrentChild.GetComponent<ObjectSequence>().CurrentChild.name;
            var right = game.clickableColorShapes.First(s => s.name == complement[left]);
            if (round == 0)
            {
                // The wrong choice is the shape with the same colour as the left garment, never
                // its complement.
                var wrong = game.clickableColorShapes.First(s => s.name == left).gameObject;
                Click(wrong);
                Click(wrong);
                Assert.Equal(2, Lifes());
                Assert.NotNull(wrong.GetComponent<_2dxFX_GrayScale>());
            }
            Click(right);
            Assert.Equal(complement[left], game.clothes[1].CurrentChild.GetComponent<ObjectSequence>().CurrentChild.name);
            Wait(3);
        }
        AssertWon();
    }

    [Fact]
    public void AppleBoxMain_MatchingTheNumberWinsAndOnlyAChangedWrongCheckCostsALife()
    {
        Load("AppleBoxMain");
        var game = One<AppleBoxMain>();
        for (int round = 0; round < 2; round++)
        {
            WaitUntil(() => game.canClick);
            int wanted = int.Parse(game.appleBox.countNumberSequence.CurrentChild.name);
            if (round == 0)
            {
                // Clicking next with the count unchanged leaves three lives. The count is then
                // moved one step away from the wanted number: if adding one apple would reach it,
                // one apple is removed instead (count 2 with 3 wanted drops to 1). Otherwise one
                // is added. The next click must then cost a life.
                Click(Find("next"));
                Assert.Equal(3, Lifes());
                Click(game.appleBox.currentCount + 1 == wanted ? game.appleBox.apples.First(a => a.activeSelf) : Find("appleButton"));
                Click(Find("next"));
                Assert.Equal(2, Lifes());
            }
            while (game.appleBox.currentCount < wanted) Click(Find("appleButton"));
            while (game.appleBox.currentCount > wanted) Click(game.appleBox.apples.First(a => a.activeSelf));
            // The two loops above add apples with appleButton or remove active apples until the
            // count equals the wanted number.
            Click(Find("next"));
            Wait(1.5f);
        }
        AssertWon();
    }
}
