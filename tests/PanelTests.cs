using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>Panels, the back key, the exit prompt and the macro check, through the main scene.</summary>
public class PanelTests
{
    [Fact]
    public void BackKeyClosesOpenPanelsElseAsksToExit()
    {
        using Game game = new Game();
        Panels panels = game.Get<Panels>();
        // Back closes the first-run diamond popup and the ability panel too.
        Assert.Contains("hidden Panels.firstFreeDIA", game.Run("key Escape"));
        game.Run("MutantDove.AbilityPanel");
        Assert.Contains("hidden Panels.abilityPanel", game.Run("key Escape"));
        Assert.Contains("shown Panels.itemPanel", game.Run("Panels.ItemActivePanel"));
        Assert.Contains("hidden Panels.itemPanel", game.Run("key Escape"));
        Assert.Contains("shown Panels.exitPanel", game.Run("key Escape"));
        Assert.Contains("hidden Panels.exitPanel", game.Run("key Escape"));

        // A menu button toggles its own panel; opening one closes another.
        game.Run("Panels.SettingActivePanel");
        game.Run("Panels.DogamActivePanel");
        Assert.False(panels.settingPanel.activeSelf);
        Assert.Contains("hidden Panels.dogamPanel", game.Run("Panels.DogamActivePanel"));

        game.Run("key Escape");
        Assert.Contains("quit", game.Run("Panels.ExitBtn"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void MacroCheckPausesAfterManyChestOpeningsUntilTheNumberIsTyped()
    {
        using Game game = new Game(seed: () =>
        {
            ObscuredPrefs.SetInt("MACROCOUNT", 35);
            ObscuredPrefs.SetInt("mimicPRICE", 1);   // the diamond chest is bought
            ObscuredPrefs.SetInt("DOVE1", 1);
            ObscuredPrefs.SetVector2("DOVE1POS0", new Vector2(1, 1));
        });
        Panels panels = game.Get<Panels>();
        game.Run("Item.MimicGetDia");
        Assert.Contains("shown Panels.macroPanel", game.Run("wait 1"));
        Assert.Equal(101, ObscuredPrefs.GetInt("DIA", 0));
        Assert.Equal(0, ObscuredPrefs.GetInt("MACROCOUNT", -1));

        // Paused: no feathers, and the back key leaves the check up.
        game.Run("wait 10");
        game.Run("key Escape");
        Assert.Equal(0, ObscuredPrefs.GetLong("COIN", 0));
        game.Run("type Panels.macroInputText 0" + panels.macroText.text);
        Assert.DoesNotContain("hidden Panels.macroPanel", game.Run("Panels.MacroBtn"));

        game.Run("type Panels.macroInputText " + panels.macroText.text);
        Assert.Contains("hidden Panels.macroPanel", game.Run("Panels.MacroBtn"));
        game.Run("wait 4");
        Assert.Equal(1, ObscuredPrefs.GetLong("COIN", 0));
    }
}
