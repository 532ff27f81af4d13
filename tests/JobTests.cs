/*
 * One test for each job of shared/JOBS.md, played from the example's start.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays each job from start to finish using the GameTest helpers. Reach or SkipTo brings the game
/// to a stage, Play feeds it the example's commands, and Find, Shown and Output read back scene
/// objects, visibility and console text. Every test starts on the fresh scene and PlayerPrefs file
/// set up by the base constructor, so only state changed inside the test matters. Several tests
/// play part of a stage's commands with Take, Skip or Last, check the state in between, then play
/// the rest.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void LoadingWaitsForTheNetworkThenMovesOn()
    {
        // With no network, the NoNetwork panel is up after 1.2 seconds, and a z angle above zero
        // shows that SunShine has turned meanwhile.
        Play("net none", "wait 1.2");
        Assert.True(Shown("NoNetwork"));
        Assert.True(Find("SunShine").transform.eulerAngles.z > 0);
        // The network is restored before Retry is clicked, so the panel hides, and 2.5 seconds
        // later stage 1 is running.
        Play("net wifi", "click Retry");
        Assert.False(Shown("NoNetwork"));
        Play("wait 2.5");
        Assert.Equal(1, Game.LevelScore);
        Assert.True(Shown("Stage1"));
    }

    [Fact]
    public void TutorialShowsOnAFirstStart()
    {
        // A fresh PlayerPrefs file holds no FirstStart key, so entering stage 1 shows the tutorial
        // and its first hint.
        Play("wait 2.5");
        Assert.True(Shown("Tutorial"));
        Assert.True(Shown("Hint1.0"));
    }

    [Fact]
    public void LevelCompleteShowsAnAdThenTheNextStage()
    {
        Reach(1);
        Play(Stages[1]);
        Assert.True(Shown("LevelCompliteWindow"));
        // The window must be in its Open animator state, not merely active.
        Assert.Equal("Open", Find("LevelCompliteWindow").GetComponent<Animator>().state);
        Assert.True(Admob_Runner.InterstitialIsLoaded);
        // Six tenths of a second after Next, the wait panel is up. The ad appears within 0.9
        // seconds more, announced on standard output, and stage 2 follows.
        Play("click Next", "wait 0.6");
        Assert.True(Shown("WaitAdsPanel"));
        Assert.Contains("Interstitial ad shown", Output("wait 0.9"));
        Assert.False(Shown("WaitAdsPanel"));
        Assert.False(Shown("LevelCompliteWindow"));
        Assert.Equal(2, Game.LevelScore);
        Assert.True(Shown("Stage2"));
    }

    [Fact]
    public void GameOverRestartsAtStageSix()
    {
        // This plays stage 5 with the second bake stopped after 1 second instead of 2 and without
        // the last drag, which the test expects to end in GameOverWindow.
        string[] burn = { "click OpenedDoor", "click Power", "wait 3", "click Power", "drag MouldsTable 3 0", "click OpenedDoor", "click Power", "wait 1", "click Power" };
        SkipTo(5);
        Play(burn);
        Assert.True(Shown("GameOverWindow"));
        // Restart resumes at stage 6, neither at stage 5 nor back on the loading screen.
        Play("click Restart", "wait 0.5");
        Assert.Equal(6, Game.LevelScore);
        Assert.True(Shown("Stage6"));
        Assert.False(Shown("Loading"));

        // The same in a game played again after a finished one.
        SkipTo(8);
        // After a replay, Restart must also leave Stage1 hidden.
        Play("click PlayAgain", "wait 0.5");
        SkipTo(5);
        Play(burn);
        Play("click Restart", "wait 0.5");
        Assert.Equal(6, Game.LevelScore);
        Assert.True(Shown("Stage6"));
        Assert.False(Shown("Stage1"));
    }

    [Fact]
    public void FinishingStartsANewGameWithoutTutorial()
    {
        // The debug key alone reaches the end at stage 8, and PlayAgain starts over at stage 1.
        SkipTo(8);
        Play("click PlayAgain", "wait 0.5");
        // The finished game has stored FirstStart, so the new game starts without the tutorial.
        Assert.True(PlayerPrefs.HasKey("FirstStart"));
        Assert.Equal(1, Game.LevelScore);
        Assert.True(Shown("Stage1"));
        Assert.False(Shown("Tutorial"));
    }

    [Fact]
    public void DebugKeysDeleteThePrefsAndSkipAStage()
    {
        PlayerPrefs.SetInt("FirstStart", 1);
        Play("key D");
        Assert.False(PlayerPrefs.HasKey("FirstStart"));
        // Key N works from the loading screen too: half a second later stage 1 is running without
        // the 2.5-second load.
        Play("key N", "wait .5");
        Assert.Equal(1, Game.LevelScore);
        Assert.True(Shown("Stage1"));
    }

    [Fact]
    public void StageOneTakesSixIngredients()
    {
        Reach(1);
        // Five of the six drops leave the stage open. The window appears only with the sixth drop,
        // Oil at (5, 2).
        Play(Stages[1].Take(5).ToArray());
        Assert.False(Shown("LevelCompliteWindow"));
        Play(Stages[1].Last());
        // The filled place swaps its outline for the oil sprite in plain white and plays Spawn,
        // while the dragged Oil hides and the stage's sound plays.
        var target = Find("OilPlace").GetComponent<Image>();
        Assert.Equal("oil", target.sprite.name);
        Assert.Equal(Color.white, target.color);
        Assert.Equal("Spawn", target.GetComponent<Animator>().state);
        Assert.False(Shown("Oil"));
        Assert.True(Find<Stage1>().GetComponent<AudioSource>().isPlaying);
        Assert.True(Shown("LevelCompliteWindow"));
    }

    [Fact]
    public void StageTwoMixesTheIngredientsInTheBowl()
    {
        Reach(2);
        Play(Stages[2].Take(6).ToArray());
        Assert.All(new[] { "BowlDough", "BowlSalt", "BowlSugar", "BowlMilk", "BowlEgg", "BowlOil" }, n => Assert.True(Shown(n)));
        Assert.True(Shown("Mixer"));
        // Stirring for 3 of the 7 units that Stages[2] uses leaves Batter partly opaque, with
        // alpha between 0.5 and 0.95, and the mixer silent at that moment.
        Play("stir 0 1 3");
        Assert.InRange(Find("Batter").GetComponent<Image>().color.a, .5f, .95f);
        Assert.False(Find("Mixer").GetComponent<AudioSource>().isPlaying);
        Play("stir 0 1 4");
        Assert.True(Shown("LevelCompliteWindow"));
        Assert.False(Shown("Mixer"));
    }

    [Fact]
    public void StageThreeTintsTheDoughWithTheChosenFruit()
    {
        Reach(3);
        // The second Left needs the 0.3-second pause before it, or it is ignored. From the
        // starting fruit, two presses land on banana.
        Play("click Left", "wait .3", "click Left", "click Confirm", "wait 1");
        Assert.True(Shown("Banana"));
        Assert.Equal(new Color(1, .9f, .45f, 1), GameManager.ColorTesto);
        Play("stir 0 0 6");
        // The stirred Batter's blue lies near the banana tint's 0.45.
        Assert.InRange(Find("Batter").GetComponent<Image>().color.b, .45f, .55f);
        Assert.True(Shown("LevelCompliteWindow"));
    }

    [Fact]
    public void StageFourFillsTheMouldsWithDough()
    {
        Reach(4);
        // Mould2 dropped on the slot Mould1 already fills stays at its source, and no object named
        // obj is left behind.
        Play("drag Mould1 -3 1", "drag Mould2 -3 1");
        Assert.True(Find("Mould2").GetComponent<Image>().enabled);
        Assert.Null(Find("obj"));
        // The last three drops fill the other slots, set the fourth FormsForBaking entry and close
        // Moulds.
        Play(Stages[4].Skip(1).Take(3).ToArray());
        Assert.Equal("yellow mould", GameManager.FormsForBaking[3].name);
        Assert.Equal("Close", Find("Moulds").GetComponent<Animator>().state);
        // The plate appears only after the 1.2-second wait that follows.
        Play("wait 1.2");
        Assert.True(Shown("Plate"));
        Play(Stages[4].Skip(5).ToArray());
        // Each hold pours dough in ColorTesto, the colour chosen in stage 3.
        Assert.Equal(GameManager.ColorTesto, Find("Dough4").GetComponent<Image>().color);
        Assert.True(Shown("LevelCompliteWindow"));
    }

    [Fact]
    public void StageFiveBakesTheCupcakes()
    {
        Reach(5);
        // After the first eight commands the oven is at its step 3 and Smile shows as baked, not
        // burnt.
        Play(Stages[5].Take(8).ToArray());
        Assert.Equal(3, Find<Stage5>().stage);
        Assert.Equal("smile baked", Find("Smile").GetComponent<Image>().sprite.name);
        Play(Stages[5].Skip(8).ToArray());
        Assert.True(Shown("OpenedDoor"));
        Assert.True(Shown("TableCupcake4"));
        Assert.True(Shown("LevelCompliteWindow"));
    }

    [Fact]
    public void StageSixDecoratesTheCupcakes()
    {
        Reach(6);
        Play(Stages[6].Take(5).ToArray());
        Assert.Equal("chocolate cream", GameManager.Cream[3].name);
        Assert.True(Shown("Candy"));
        Play(Stages[6].Skip(5).ToArray());
        Assert.Equal("heart on cream", GameManager.Candy[0].name);
        Assert.Equal("heart on cream", Find("CandySlot1").GetComponent<Image>().sprite.name);
        Assert.True(Shown("LevelCompliteWindow"));
    }

    [Fact]
    public void StageSevenEatsTheCupcakesChosenBefore()
    {
        Reach(7);
        // Reach plays the stage lists unchanged, so stage 7 shows what they chose: a pink mould,
        // chocolate cream second and a heart candy third.
        Assert.Equal("pink mould", Find("Form1").GetComponent<Image>().sprite.name);
        Assert.Equal("chocolate cream", Find("Cream2").GetComponent<Image>().sprite.name);
        Assert.Equal("heart on cream", Find("Candy3").GetComponent<Image>().sprite.name);
        Play(Stages[7].Take(10).ToArray());
        var bites = Find("Bites").transform;
        // Ten taps leave eleven children under Bites, the last at (0, 3) with its first child
        // active, and the stage is still open. The eleventh tap completes it.
        Assert.Equal(11, bites.childCount);
        Assert.Equal(new Vector2(0, 3), (Vector2)bites.GetChild(10).position);
        Assert.True(bites.GetChild(10).GetChild(0).gameObject.activeSelf);
        Assert.False(Shown("LevelCompliteWindow"));
        Play(Stages[7].Last());
        Assert.True(Shown("LevelCompliteWindow"));
    }

    [Fact]
    public void MoreGamesLoadsItsIconsAndOpensItsLinks()
    {
        var icon = Path.GetTempFileName();
        File.WriteAllBytes(icon, new byte[] { 1, 2, 3 });
        // The scene is reloaded with the three-byte file's URL as its argument. Icon1, reached at
        // stage 8, must hold those exact bytes.
        Scene.Load(new[] { "file://" + icon });
        SkipTo(8);
        Play("wait 1");
        Assert.Equal(new byte[] { 1, 2, 3 }, Find("Icon1").GetComponent<Image>().sprite.texture.GetRawTextureData());
        // Clicking moreapp5 writes the link it opens to standard output.
        Assert.Contains("Open URL: http://moregames.example/links/link5", Output("click moreapp5"));
    }

    [Fact]
    public void WithoutNetworkNoAdLoadsAndTheGameGoesOn()
    {
        Reach(1);
        // The network is cut after stage 1 has started, so the ad load at completion fails, the
        // flag stays false, and Next moves on with no wait panel.
        Play("net none");
        Assert.Contains("Interstitial failed to load", Output(Stages[1]));
        Assert.False(Admob_Runner.InterstitialIsLoaded);
        Play("click Next", "wait 0.6");
        Assert.False(Shown("WaitAdsPanel"));
        Assert.Equal(2, Game.LevelScore);
    }
}
