using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

public class StartTests
{
    [Fact]
    public void MainSceneGrantsFoodAndDiamondsOnFirstRun()
    {
        using Game game = new Game();
        Prefs prefs = game.Get<Prefs>();
        Assert.Equal("(5 / 5)", prefs.foodText.text);
        Assert.Equal("100", prefs.diaText.text);
        Assert.True(prefs.firstFreeDIA.activeSelf);
        Assert.Equal(100, ObscuredPrefs.GetInt("DIA"));
    }
}
