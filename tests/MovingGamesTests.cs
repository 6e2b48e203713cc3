/*
 * Drives the moving game scenes through the helpers inherited from GameTest. Each test loads a
 * scene by name and polls with WaitUntil until objects are ready. It then clicks one wrong target,
 * checks that the life count drops to 2 and that the wrong target is removed or closed, and then
 * plays correctly until the game reports a win.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class MovingGamesTests : GameTest
{
    [Fact]
    public void M_LetterRaceGame_ClickingMCarsWinsAndAWrongLetterCostsALifeAndTheCar()
    {
        Load("M_LetterRaceGame");
        var clicked = new List<RaceCar>();
        bool wrongTried = false;
        WaitUntil(() =>
        {
            // Only cars not yet clicked and with x above -8 are candidates; ToList takes a
            // snapshot because a click can destroy the car while the loop runs.
            foreach (var car in All<RaceCar>().Where(c => !clicked.Contains(c) && c.transform.position.x > -8).ToList())
            {
                // Once one wrong letter has been tried, other non-M cars are skipped, so exactly
                // one life is spent.
                if (car.Letter != "M" && wrongTried) continue;
                clicked.Add(car);
                Click(car.CurrentChild);
                if (car.Letter != "M")
                {
                    wrongTried = true;
                    Assert.Equal(2, Lifes());
                    // Unity's overloaded equality makes a destroyed car compare equal to null, so
                    // this checks that the wrong car was removed.
                    Assert.True(car == null);
                }
                // Only one car is clicked per poll; the next poll re-reads positions.
                break;
            }
            return Over("Win");
        }, 120);
        Assert.True(wrongTried);
        AssertWon();
    }

    [Fact]
    public void ProduceSortMain_TheBoxOfTheProducesTypeTakesItAndAWrongBoxCloses()
    {
        Load("ProduceSortMain");
        var game = One<ProduceSortMain>();
        for (int round = 0; round < 2; round++)
        {
            // Clicking before every box is interactable and the produce is enabled would not be
            // counted as an answer.
            WaitUntil(() => game.boxes.All(b => b.interactable) && game.spawner.SpawnedProduce != null && !game.spawner.SpawnedProduce.isDisabled);
            // The right box is the one whose index matches the produce's current child index, so
            // box order must match child order.
            var right = game.boxes[game.spawner.SpawnedProduce.CurrentChildIndex];
            if (round == 0)
            {
                var wrong = game.boxes.First(b => b != right);
                Click(wrong);
                // The second click lands on a box whose collider is already disabled, so lives
                // must stay at 2 rather than drop again.
                Click(wrong);
                Assert.Equal(2, Lifes());
                Assert.False(wrong.GetComponent<Collider2D>().enabled);
            }
            Click(right);
            // Gives the next produce time to spawn before the next round polls.
            Wait(2.5f);
        }
        WaitUntil(() => Over("Win"), 5);
        AssertWon();
    }

    /// <summary>
    /// True when the product's x lies inside the bowl limits shrunk by margin; with limits [-1, 1],
    /// margin 0.4 gives [-0.6, 0.6] and margin -0.5 widens it to [-1.5, 1.5].
    /// </summary>
    static bool Above(SequenceProductController product, Bowl bowl, float margin)
    {
        float x = product.transform.position.x;
        return x >= bowl.limits[0] + margin && x <= bowl.limits[1] - margin;
    }

    [Fact]
    public void ProductCorrectSelectionManager_ReleasingOnTheBowlUnderTheProductDropsItInAndAMissedBowlCostsOnce()
    {
        Load("ProductCorrectSelectionManager");
        var game = One<ProductCorrectSelectionManager>();
        for (int product = 0; product < 2; product++)
        {
            SequenceProductController current = null;
            // A product above y 8 is taken to be the newly spawned one.
            WaitUntil(() => (current = All<SequenceProductController>().FirstOrDefault(p => p.transform.position.y > 8)) != null);
            var bowl = game.clickableBowls[current.CurrentChildIndex];
            if (product == 0)
            {
                // The negative margin waits until the product is well clear of the bowl, so the
                // click is a definite miss.
                WaitUntil(() => !Above(current, bowl, -0.5f));
                Click(bowl);
                Assert.Equal(2, Lifes());
                Click(game.clickableBowls.First(b => b != bowl));
                // The other bowl and the repeated bowl together must cost only one more life,
                // leaving 1.
                Click(bowl);
                Assert.Equal(1, Lifes());
            }
            else
            {
                // The positive margin waits until the product is well inside the bowl, so the
                // release counts as a drop.
                WaitUntil(() => Above(current, bowl, 0.4f));
                Click(bowl);
                Assert.Contains("Good!", host.Lines);
                Assert.Equal(1, Lifes());
            }
        }
        WaitUntil(() => Over("Win"), 5);
        AssertWon();
    }

    [Fact]
    public void SequenceSpawner_TheGoodElementClimbsAndTheCameraFollows()
    {
        Load("SequenceSpawner");
        for (int round = 0; round < 3; round++)
        {
            Wait(1.5f);
            // The two highest elements form the current choice; the camera's y must equal the top
            // one to two decimal places.
            var pair = All<ElementSequence>().OrderByDescending(e => e.transform.position.y).Take(2).ToList();
            Assert.Equal(pair[0].transform.position.y, Camera.main.transform.position.y, 2);
            // The good element is the one showing child index 0.
            var good = pair.First(e => e.CurrentChildIndex == 0);
            if (round == 0)
            {
                var bad = pair.First(e => e != good);
                Click(bad);
                Click(bad);
                Assert.Equal(2, Lifes());
            }
            Click(good);
        }
        WaitUntil(() => Over("Win"), 5);
        AssertWon();
    }

    [Fact]
    public void TruckGame_EveryStopAsksAndTheGoodCardSendsTheTruckOn()
    {
        Load("TruckGame");
        var quiz = One<TruckGame>().tQuestion;
        int answered = 0;
        while (true)
        {
            // Each loop waits for the next stop's quiz or for the win that ends the trip.
            WaitUntil(() => quiz.gameObject.activeSelf || Over("Win"), 40);
            if (Over("Win")) break;
            // The cards are only read after this pause.
            Wait(1.5f);
            var good = quiz.cards.First(c => c.CurrentChild.name == "good");
            if (answered == 0)
            {
                var bad = quiz.cards.First(c => c != good);
                Click(bad);
                Click(bad);
                Assert.Equal(2, Lifes());
            }
            Click(good);
            Assert.False(quiz.gameObject.activeSelf);
            answered++;
        }
        // The win must come after exactly three stops.
        Assert.Equal(3, answered);
        AssertWon();
    }
}
