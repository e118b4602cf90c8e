/*
 * Tests for the Paradise feather game, reached from the main scene's factory button. Paradise
 * seeds 20 tier-50 doves and the sound setting, then switches scenes. Play presses start, waits
 * three seconds and clicks. A cleared stage pays diamonds after the result button and saves the
 * reached stage. The third clear saves a treasure that the factory scene shows, while a timeout
 * shows the fail panel and keeps the stage.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class ParadiseTests
{
    /// <summary>Main scene with 20 doves of tier 50 saved (1000 feathers a click), then Paradise.</summary>
    static Game Paradise(out Paradise paradise, bool sfx = true)
    {
        Game game = new Game(seed: () =>
        {
            ObscuredPrefs.SetInt("DOVE50", 20);
            ObscuredPrefs.SetBool("ISSFX", sfx);
        });
        // The button loads the Paradise scene, so Get finds that scene's Paradise rather than a
        // main-scene component.
        game.Run("Factory.GoFactoryBtn");
        paradise = game.Get<Paradise>();
        return game;
    }

    static void Play(Game game, int clicks)
    {
        game.Run("Paradise.StartBtn");
        // The clicks come only after this three-second wait that follows the start button.
        game.Run("wait 3");
        for (int i = 0; i < clicks; i++) game.Run("Paradise.EatTouch");
    }

    [Fact]
    public void ClearedStagesPayDiamondsAndTheThirdSavesATreasureThatFactoryShows()
    {
        using Game game = Paradise(out Paradise paradise);
        Assert.False(Camera.main.GetComponent<AudioSource>().mute);
        Assert.Equal("20", paradise.doveCountTxt.text);
        Assert.Contains("클릭당 깃털 :1000", paradise.infoText.text);
        Assert.Contains("깃털모으기 시작 버튼을 눌러주세요.", game.Run("Paradise.EatTouch"));

        Play(game, 9);
        // The bar shows what is left: 9 clicks of 1000 leave 1000 of 10000, and the tenth clears
        // the stage.
        Assert.Equal("1000/10000", paradise.barText[0].text);
        Assert.False(paradise.resultPanelSuccess.activeSelf);
        game.Run("Paradise.EatTouch");
        Assert.True(paradise.resultPanelSuccess.activeSelf);
        Assert.Equal("다이아 10개", paradise.resultText.text);
        Assert.Equal(1, ObscuredPrefs.GetInt("FACTORYMAX"));
        game.Run("Paradise.ResultBtn");
        // The reward reaches the display only a second after the result button: 100, then 110.
        Assert.Equal("100", paradise.diaText.text);
        game.Run("wait 1");
        Assert.Equal("110", paradise.diaText.text);
        Assert.Equal("깃털 모으기 2단계", paradise.stageText.text);

        Play(game, 13);
        game.Run("Paradise.ResultBtn");
        Play(game, 17);
        Assert.StartsWith("깃털펜 획득", paradise.resultText.text);
        Assert.True(ObscuredPrefs.GetBool("TREASURE0", false));
        game.Run("Paradise.ResultBtn");
        game.Run("wait 1");
        Assert.Equal("120", paradise.diaText.text);

        game.Run("Paradise.SceneChange");
        Assert.True(game.Get<Factory>().treasureBtn[0].activeSelf);
        Assert.False(game.Get<Factory>().treasureBtn[1].activeSelf);
        Assert.Equal(0.03f, game.Get<Prefs>().factoryPercent, 4);
    }

    [Fact]
    public void RunningOutOfTimeShowsTheFailResultAndKeepsTheStage()
    {
        using Game game = Paradise(out Paradise paradise, sfx: false);
        // With ISSFX false the main camera's AudioSource starts muted.
        Assert.True(Camera.main.GetComponent<AudioSource>().mute);
        Play(game, 1);
        // With 3 s of wait, one click and 25 s, time is not up yet. Ten more seconds pass the
        // 30-second limit shown after the reset.
        game.Run("wait 25");
        Assert.False(paradise.resultPanelFail.activeSelf);
        game.Run("wait 10");
        Assert.True(paradise.resultPanelFail.activeSelf);
        Assert.Equal("1단계 결과", paradise.resultTextFail.text);
        Assert.Equal("0초", paradise.barText[1].text);
        // A failed first stage saves no progress.
        Assert.Equal(0, ObscuredPrefs.GetInt("FACTORYMAX"));

        game.Run("Paradise.ResultBtnFail");
        Assert.False(paradise.resultPanelFail.activeSelf);
        Assert.True(paradise.startBtn.interactable);
        Assert.Equal("30초", paradise.barText[1].text);
    }
}
