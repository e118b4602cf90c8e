/*
 * Drives trophy progress and diamond payouts through game.Run. Named actions press buttons, and
 * "wait n" advances time. A claim hides the trophy's button at once and raises its goal, but the
 * diamond label changes only after a wait. The second test keeps the save folder so that a new
 * Game reloads the same prefs.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

public class TrophyTests
{
    [Fact]
    public void ThrownFoodEarnsTheFoodTrophyAndAdDiamondsFlyToTheCounter()
    {
        using Game game = new Game();
        Trophy trophy = game.Get<Trophy>();
        Prefs prefs = game.Get<Prefs>();
        // Five throws reach the first food goal of 5.
        for (int i = 0; i < 5; i++) game.Run("Food.FoodThrow");
        Assert.True(trophy.troBtnActive[1].activeSelf);
        Assert.Equal("5 / 5", trophy.troText[1].text);

        game.Run("Trophy.TroBtn 1");
        Assert.False(trophy.troBtnActive[1].activeSelf);
        // After the claim the count stays at 5 and the goal rises to 30.
        Assert.Equal("5 / 30", trophy.troText[1].text);
        Assert.Equal("100", prefs.diaText.text);
        game.Run("wait 2");
        // The claim pays 5, so 100 becomes 105 once the diamonds have flown.
        Assert.Equal("105", prefs.diaText.text);

        game.Run("UnityAdsHelper.AdsBtn 1");
        game.Run("UnityAdsHelper.ShowRewardedAd");
        game.Run("wait 2");
        // The ad reward adds 3, so 105 becomes 108.
        Assert.Equal("108", prefs.diaText.text);
    }

    [Fact]
    public void ClaimOpensOnlyAtTheGoalAndAWaitingClaimSurvivesARestart()
    {
        System.Action seed = () =>
        {
            // This seeds the first food goal as already claimed with 28 throws, so the label reads
            // against a goal of 30.
            ObscuredPrefs.SetInt("foodCountMAXCOUNT", 1);
            ObscuredPrefs.SetInt("TROFOODCOUNT", 28);
            ObscuredPrefs.SetInt("eggMAXCOUNT", 10);
        };
        string folder;
        using (Game game = new Game(seed: seed))
        {
            Trophy trophy = game.Get<Trophy>();
            // With eggMAXCOUNT at 10, trophy 7 shows its finished text.
            Assert.Equal("완료", trophy.troText[7].text);
            // Pressing claim below the goal must do nothing; DIA is still 100 after the wait.
            game.Run("Trophy.TroBtn 1");
            game.Run("Food.FoodThrow");
            Assert.Equal("29 / 30", trophy.troText[1].text);
            Assert.False(trophy.troBtnActive[1].activeSelf);
            game.Run("wait 2");
            Assert.Equal(100, ObscuredPrefs.GetInt("DIA"));
            game.Run("Food.FoodThrow");
            Assert.Equal("30 / 30", trophy.troText[1].text);
            Assert.True(trophy.troBtnActive[1].activeSelf);
            // The folder is kept so the next Game loads this save.
            folder = game.Folder;
        }
        using (Game again = new Game(folder: folder))
        {
            Assert.True(again.Get<Trophy>().troBtnActive[1].activeSelf);
            again.Run("Trophy.TroBtn 1");
            again.Run("wait 2");
            // The second claim pays 10 (100 to 110) and raises the goal to 100.
            Assert.Equal(110, ObscuredPrefs.GetInt("DIA"));
            Assert.Equal("30 / 100", again.Get<Trophy>().troText[1].text);
        }
    }
}
