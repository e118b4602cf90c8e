/*
 * Covers the arcade gate and the tutorial, each driven by game.Run commands and timed waits. The
 * arcade tests open the gate popup, enter once, and check that a restart locks the gate, and that
 * a seeded cooldown reopens it one tick after reaching zero. The tutorial tests feed, merge and
 * tap through the steps, reading the step text after each one. They then seed a later step to
 * check the two-tap ending, the one-time mutant gift of 10 diamonds, and tips that return every 45
 * seconds.
 */
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class TutorialAndArcadeTests
{
    [Fact]
    public void ArcadeEntryLoadsTheEmptySceneAndLocksTheGateAfterARestart()
    {
        string folder;
        using (Game game = new Game())
        {
            game.Run("MiniGame.MiniGamePopupOpen");
            MiniGame gate = game.Get<MiniGame>();
            Assert.True(gate.miniGamePanel.activeSelf);
            Assert.True(gate.popupBtn.interactable);
            // Entering returns text instead of a running arcade, so the test checks the returned
            // message.
            Assert.Contains("MiniGameScene holds no code of this project", game.Run("MiniGame.GoMiniGameBtn"));
            folder = game.Folder;
        }
        using (Game again = new Game(folder: folder))
        {
            again.Run("MiniGame.MiniGamePopupOpen");
            // After a restart the gate button is disabled and the second popup button shows.
            Assert.False(again.Get<MiniGame>().popupBtn.interactable);
            Assert.True(again.Get<MiniGame>().popupBtn2.activeSelf);
        }
    }

    [Fact]
    public void ArcadeCooldownOpensOneTickAfterZero()
    {
        using Game game = new Game(seed: () =>
        {
            ObscuredPrefs.SetBool("MINIGAME0", true);
            // Arcade 0 is seeded with one second of cooldown left.
            ObscuredPrefs.SetInt("MINIGAMETIMECOUNT0", 1);
        });
        MiniGame gate = game.Get<MiniGame>();
        game.Run("MiniGame.MiniGamePopupOpen");
        game.Run("wait 1.5");
        // After 1.5 s the timer reads 00:00, yet the gate stays locked.
        Assert.EndsWith("쿨타임 00:00", gate.popupText.text);
        Assert.False(gate.popupBtn.interactable);
        game.Run("wait 1");
        Assert.True(gate.popupBtn.interactable);
        Assert.False(gate.popupBtn2.activeSelf);
        // One more second opens it and resets the shown cooldown to 5 minutes.
        Assert.EndsWith("쿨타임 05:00", gate.popupText.text);
        // The default of true makes this pass only if false is actually stored.
        Assert.False(ObscuredPrefs.GetBool("MINIGAME0", true));
    }

    [Fact]
    public void TutorialStepsFollowFeedingAndMerging()
    {
        using Game game = new Game();
        Prefs prefs = game.Get<Prefs>();
        Tutorial tutorial = game.Get<Tutorial>();
        Assert.True(prefs.tutoActive.activeSelf);
        Assert.Equal("먹이주기 버튼을 눌러 먹이를 주고 비둘기를 불러보세요.", tutorial.tutoText.text);
        game.Run("Food.FoodThrow");
        // The wait lets the called dove arrive, which closes the tutorial panel.
        game.Run("wait 4");
        Assert.False(prefs.tutoActive.activeSelf);
        game.Run("Prefs.DogamPanelActive");
        game.Run("Tutorial.TutoTextStart");
        Assert.Equal("비둘기 한마리를 더 불러보세요.", tutorial.tutoText.text);
        game.Run("Food.FoodThrow");
        game.Run("wait 4");
        game.Run("Tutorial.TutoTextStart");
        Assert.Equal("비둘기를 손가락으로 잡고 겹쳐보세요.", tutorial.tutoText.text);

        Vector3 a = prefs.doveList[0].transform.position, b = prefs.doveList[1].transform.position;
        // InvariantCulture keeps '.' as the decimal mark, so the drag command parses on any
        // locale; dragging dove 0 onto dove 1 merges them.
        game.Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", a.x, a.y, b.x, b.y));
        game.Run("Prefs.DogamPanelActive");
        game.Run("Tutorial.TutoTextStart");
        Assert.Equal("아이템 버튼을 누르고 둘기 최대치 증가를 구매해보세요.", tutorial.tutoText.text);
        Assert.False(tutorial.finger.gameObject.activeSelf);
    }

    [Fact]
    public void LastStepsTakeTwoTapsThenTheMutantGiftAndTipsEvery45Seconds()
    {
        using Game game = new Game(seed: () =>
        {
            // This starts at step 4, with the dove cap raised to 6 and auto-feeding off.
            ObscuredPrefs.SetInt("TUTORIAL", 4);
            ObscuredPrefs.SetInt("DOVEMAXCOUNT", 6);
            ObscuredPrefs.SetBool("FOODAUTOONOFF", false);
        });
        Prefs prefs = game.Get<Prefs>();
        Tutorial tutorial = game.Get<Tutorial>();
        game.Run("Tutorial.TutoTextStart");
        // The first tap leaves the step counter at 4, so these steps take two taps.
        Assert.Equal(4, ObscuredPrefs.GetInt("TUTORIAL"));
        game.Run("Tutorial.TutoTextStart");
        Assert.Equal("같은 비둘기 두마리를 합치면 다음단계의 비둘기가 등장합니다.", tutorial.tutoText.text);
        game.Run("Tutorial.TutoTextStart");
        game.Run("Tutorial.TutoTextStart");
        Assert.Equal("비둘기를 열심히 키워보세요!", tutorial.tutoText.text);
        game.Run("Tutorial.TutoTextStart");
        // The default of true makes this prove the tutorial is stored as finished.
        Assert.False(ObscuredPrefs.GetBool("ISTUTO", true));
        Assert.True(prefs.tutoActive.activeSelf);

        game.Run("Tutorial.TutoTextStart");
        // The closing tap pays the mutant gift, so 100 becomes 110, and it unlocks mutant 1.
        Assert.Equal("110", prefs.diaText.text);
        Assert.True(ObscuredPrefs.GetBool("MUTANTOPEN1", false));
        Assert.False(prefs.tutoActive.activeSelf);
        game.Run("wait 44");
        Assert.False(prefs.tutoActive.activeSelf);
        game.Run("wait 2");
        // No tip appears after 44 s, but one is shown by 46 s, which fits a 45-second period.
        Assert.True(prefs.tutoActive.activeSelf);

        game.Run("Tutorial.TutoTextStart");
        Assert.NotEqual("비둘기를 열심히 키워보세요!", tutorial.tutoText.text);
        game.Run("Tutorial.TutoTextStart");
        Assert.False(prefs.tutoActive.activeSelf);
        game.Run("Tutorial.TutoTextStart");
        // Later taps pay no more diamonds, so the gift is given only once.
        Assert.Equal("110", prefs.diaText.text);
    }
}
