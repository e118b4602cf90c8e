/*
 * Checks how the main scene starts up from ObscuredPrefs. It covers a fresh save and a save
 * written by the seed action, which must run before start-up because every later assertion reads
 * the seeded values back. Each test fetches the Prefs component through game.Get and compares its
 * labels, objects and stored prefs with the expected state.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void MainSceneGrantsFoodAndDiamondsOnFirstRun()
    {
        using Game game = new Game();
        Prefs prefs = game.Get<Prefs>();
        // On a first run the food counter starts full at 5 of 5 and the diamond label shows 100,
        // matching the stored DIA value checked below.
        Assert.Equal("(5 / 5)", prefs.foodText.text);
        Assert.Equal("100", prefs.diaText.text);
        Assert.True(prefs.firstFreeDIA.activeSelf);
        Assert.Equal(100, ObscuredPrefs.GetInt("DIA"));
    }

    [Fact]
    public void MainSceneRestoresSavedDovesAndCounters()
    {
        using Game game = new Game(seed: () =>
        {
            ObscuredPrefs.SetInt("DOVE2", 2);
            ObscuredPrefs.SetVector2("DOVE2POS0", new Vector2(1.5f, -2f));
            ObscuredPrefs.SetBool("BOOLDOVE2", true);
            // This is above the 9e18 cap, so loading must clamp it and write the clamped value
            // back.
            ObscuredPrefs.SetLong("COIN", 9100000000000000000);
            ObscuredPrefs.SetInt("DIA", 7);
            ObscuredPrefs.SetInt("FOODCOUNT", 2);
            ObscuredPrefs.SetBool("MOVEONOFF", false);
            ObscuredPrefs.SetBool("firstRewoard", false);
            ObscuredPrefs.SetBool("eventdiafree100", false);
        });
        Prefs prefs = game.Get<Prefs>();
        Assert.Equal("2 / 5", prefs.doveCountTxt.text);
        // The saved 2D spot becomes the world position, with z set to 0.
        Assert.Equal(new Vector3(1.5f, -2f, 0), prefs.doveList[0].transform.position);
        // A dove with no saved spot gets one inside the map, and it is saved.
        Vector2 placed = ObscuredPrefs.GetVector2("DOVE2POS1", Vector2.zero);
        Assert.Equal(placed, (Vector2)prefs.doveList[1].transform.position);
        // The allowed range stays one unit inside pos.x on each side.
        Assert.InRange(placed.x, -prefs.pos.x + 1, prefs.pos.x - 1);
        Assert.NotEqual(Vector2.zero, placed);
        // Feathers are capped at 9e18 on load.
        Assert.Equal("900경개", prefs.coinText.text);
        Assert.Equal(9000000000000000000, ObscuredPrefs.GetLong("COIN"));
        Assert.Equal("7", prefs.diaText.text);
        Assert.Equal("(2 / 5)", prefs.foodText.text);
        Assert.False(prefs.firstFreeDIA.activeSelf);
        // With MOVEONOFF saved as false, the toggle is expected to show sprite index 1.
        Assert.Same(prefs.moveOnOffSp[1], prefs.moveOnOffImg.sprite);
        Assert.Equal("2. 백둘기", prefs.dogamText[1].text);
    }
}
