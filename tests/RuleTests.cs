/*
 * The rules, branches and error paths that the jobs rest on, grouped by the part they belong to.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Checks the rules behind the jobs in three groups on the GameTest base: drops that miss their
/// target, each stage's input rules such as carousels, mixing and baking, and GameManager's
/// handling of ads, network and FirstStart. Each test reaches a stage, plays a small departure from
/// the usual commands, and checks that the scene is unchanged or that the expected branch was
/// taken.
/// </summary>
public class DragAndDropRules : GameTest
{
    [Fact]
    public void AnIngredientDroppedAwayFromItsPlaceGoesBack()
    {
        Reach(1);
        // A drop 1.5 units from the place is refused, so Dough stays and the outline remains. A
        // drop 0.9 below the place is accepted and raises Score to 1.
        Play("drag Dough -3.5 2");
        Assert.True(Find("Dough").GetComponent<Image>().enabled);
        Assert.Equal("outline", Find("DoughPlace").GetComponent<Image>().sprite.name);
        Play("drag Dough -5 1.1");
        Assert.Equal(1, Find<Stage1>().Score);
    }

    [Fact]
    public void AnIngredientThatMissesTheBowlGoesBack()
    {
        Reach(2);
        // The point (0, -1) is two units below (0, 1), where Stages[2] drops into the bowl.
        Play("drag Salt 0 -1");
        Assert.True(Find("Salt").GetComponent<Image>().enabled);
        Assert.False(Shown("BowlSalt"));
    }

    [Fact]
    public void AMouldDroppedAwayFromTheSlotsGoesBack()
    {
        Reach(4);
        // The point (-2, 0) is below the slot row at y = 1, so no slot appears.
        Play("drag Mould1 -2 0");
        Assert.True(Find("Mould1").GetComponent<Image>().enabled);
        Assert.All(new[] { "Slot1", "Slot2", "Slot3", "Slot4" }, slot => Assert.False(Shown(slot)));
    }

    [Fact]
    public void MouldsDroppedOutsideTheOvenGoBackToTheTable()
    {
        Reach(5);
        // After heating, dropping at (0, 0) instead of (3, 0) leaves the moulds on the table.
        Play("click OpenedDoor", "click Power", "wait 4.1", "drag MouldsTable 0 0");
        Assert.True(Shown("MouldsTable"));
        Assert.False(Shown("MouldsTableMini"));
    }

    [Fact]
    public void ACreamOnADecoratedCupcakeChangesNothing()
    {
        Reach(6);
        // After Right, the second drop lands on the first cupcake, which already has cream, so its
        // cream stays vanilla and stage stays 0.
        Play("drag Cream -3 1.6", "click Right", "drag Cream -3 1.6");
        Assert.Equal("vanilla cream", GameManager.Cream[0].name);
        Assert.Equal(0, Find<Stage6>().stage);
    }
}

public class StageRules : GameTest
{
    [Fact]
    public void StirringAwayFromTheBowlDoesNotMix()
    {
        Reach(2);
        Play(Stages[2].Take(6).ToArray());
        // The point (3, -2) is off the bowl, so two seconds of stirring leave Batter fully
        // transparent.
        Play("stir 3 -2 2");
        Assert.Equal(0, Find("Batter").GetComponent<Image>().color.a);
    }

    [Fact]
    public void FruitCarouselWrapsBothWaysAndIgnoresQuickPresses()
    {
        Reach(3);
        // Left from the starting fruit wraps to blueberry. An immediate Right is ignored, and
        // after 0.3 seconds Right wraps on to strawberry.
        Play("click Left");
        Assert.Equal("blueberry", Find("Fruit").GetComponent<Image>().sprite.name);
        Play("click Right");
        Assert.Equal("blueberry", Find("Fruit").GetComponent<Image>().sprite.name);
        Play("wait .3", "click Right");
        Assert.Equal("strawberry", Find("Fruit").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void TheMixerHeldStillDoesNotMix()
    {
        Reach(3);
        // Holding the mixer still for 2 seconds keeps the Strawberry layer at alpha 1.
        Play("click Confirm", "wait 1", "hold 0 0 2");
        Assert.Equal(1, Find("Strawberry").GetComponent<Image>().color.a);
    }

    [Fact]
    public void ThePlatePoursOnlyIntoEmptyMoulds()
    {
        Reach(4);
        Play(Stages[4].Take(5).ToArray());
        // Holding over the first mould for 3 seconds pours nothing into the second.
        Play("hold -3 1 3");
        Assert.False(Shown("Dough2"));
        Assert.False(Shown("LevelCompliteWindow"));
    }

    [Fact]
    public void CreamAndCandyCarouselsWrapBothWaysAndIgnoreQuickPresses()
    {
        Reach(6);
        // Two quick Lefts count as one, landing on mint cream. The four cream drops then switch to
        // candy, where three Rights 0.3 seconds apart reach cherry candy.
        Play("click Left", "click Left");
        Assert.Equal("mint cream", Find("Cream").GetComponent<Image>().sprite.name);
        Play(Stages[6].Skip(1).Take(4).ToArray());
        Play("click Right", "wait .3", "click Right", "wait .3", "click Right");
        Assert.Equal("cherry candy", Find("Candy").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void TheWarmUpButtonIsIgnoredBelowHeatPointSeven()
    {
        Reach(5);
        Play("click Power", "click OpenedDoor", "click OpenedDoor", "click Power");
        Assert.Equal(1, Find<Stage5>().stage);
        Assert.True(Shown("ClosedDoor"));
        // After two seconds of heat this Power press is ignored. Two seconds later the oven
        // reaches stage 2 by itself and opens.
        Play("wait 2", "click Power");
        Assert.Equal(1, Find<Stage5>().stage);
        Play("wait 2");
        Assert.Equal(2, Find<Stage5>().stage);
        Assert.True(Shown("OpenedDoor"));
    }

    [Fact]
    public void BakingTooLongEndsTheGame()
    {
        Reach(5);
        Play(Stages[5].Take(8).ToArray());
        // Without the ninth command, Power, the bake runs 2.5 seconds more and burns.
        Play("wait 2.5");
        Assert.Equal("smile burnt", Find("Smile").GetComponent<Image>().sprite.name);
        Assert.True(Shown("GameOverWindow"));
    }
}

public class GameManagerRules : GameTest
{
    [Fact]
    public void EveryOtherAdvanceGoesStraightOnWithAnAdLoaded()
    {
        Reach(2);
        Play(Stages[2]);
        Assert.True(Admob_Runner.InterstitialIsLoaded);
        // On the advance from stage 2 the loaded ad is not waited for: no panel appears, and stage
        // 3 follows within 0.6 seconds.
        Play("click Next", "wait 0.6");
        Assert.False(Shown("WaitAdsPanel"));
        Assert.Equal(3, Game.LevelScore);
    }

    [Fact]
    public void AnAdThatCannotBeShownDoesNotStopTheGame()
    {
        Play("wait 2.5", "net none");
        Play(Stages[1]);
        // The flag is static, so it outlives the ad it was set for, as after a new scene.
        Admob_Runner.InterstitialIsLoaded = true;
        Play("click Next", "wait 0.5");
        // The panel still opens, then closes by 1.3 seconds after Next, and stage 2 starts.
        Assert.True(Shown("WaitAdsPanel"));
        Play("wait 0.8");
        Assert.False(Shown("WaitAdsPanel"));
        Assert.Equal(2, Game.LevelScore);
    }

    [Fact]
    public void FirstStartHidesTheTutorialOnTheNextStart()
    {
        PlayerPrefs.SetInt("FirstStart", 1);
        // The reload is needed because the constructor's load ran before the key was stored.
        Scene.Load(new string[0]);
        Play("wait 2.5");
        Assert.False(Shown("Tutorial"));
        // activeSelf shows the hint is switched off itself, not only hidden along with the
        // tutorial.
        Assert.False(Find("Hint1.0").activeSelf);
    }

    [Fact]
    public void MobileDataMovesOnToo()
    {
        // Mobile data counts as reachable, so loading ends on stage 1 as it does with wifi.
        Play("net mobile", "wait 2.5");
        Assert.Equal(1, Game.LevelScore);
    }
}
