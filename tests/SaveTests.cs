/*
 * Tests that saved state outlives a restart, and that the anti-cheat and reward paths hold. Copy
 * duplicates a save folder so a second Game reads only what the first left on disk. One test
 * checks that the obscured save file does not hold the key names or coin value in plain text.
 * Others fire the speed-hack detector's private callback, carry a used coupon through a cloud save
 * and load, and check that the bought hamster bonus applies while beaver time is on.
 */
using System.IO;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;
using UnityEngine;
using Xunit;

public class SaveTests
{
    /// <summary>A copy of a save folder: a new start reads it from the files alone.</summary>
    static string Copy(string from, string to)
    {
        // Paths are mapped by replacing the source prefix, and the directories are made first so
        // each File.Copy has a target.
        Directory.CreateDirectory(to);
        foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(dir.Replace(from, to));
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            File.Copy(file, file.Replace(from, to), true);
        return to;
    }

    [Fact]
    public void FeathersAnUpgradeAndDovesSurviveARestartInAnObscuredFile()
    {
        string folder;
        long coin;
        using (Game first = new Game(seed: () => ObscuredPrefs.SetLong("COIN", 987654321)))
        {
            first.Run("Food.FoodThrow");
            first.Run("wait 3.1");
            first.Run("Item.EatSpeed");
            first.Run("wait 3");
            // Read at the end of the run, after the pecks, so it is the last value written before
            // the restart.
            coin = ObscuredPrefs.GetLong("COIN");
            folder = first.Folder;
        }
        string file = File.ReadAllText(Path.Combine(folder, "ObscuredPrefs.dat"));
        foreach (string plain in new[] { coin.ToString(), "COIN", "EATSPEED", "DOVE1" })
            Assert.DoesNotContain(plain, file);

        using Game second = new Game(folder: Copy(folder, folder + "-restarted"));
        Prefs prefs = second.Get<Prefs>();
        Assert.Equal("1 / 5", prefs.doveCountTxt.text);
        Assert.Equal(prefs.StringUnit(coin), prefs.coinText.text);
        // One eat-speed upgrade lowers the pecking interval from 3 to 2.9, and the restart keeps
        // it.
        Assert.Equal(2.9f, (float)prefs.eatSpeed);
        Assert.Equal("300개", second.Get<Item>().itemPriceText[1].text);
    }

    [Fact]
    public void SpeedHackShowsTheWarningAndQuitsThreeSecondsLater()
    {
        using Game game = new Game();
        // The handler SpeedHack.Start gave the detector, called as the detector calls it.
        SpeedHackDetector detector = game.Get<SpeedHackDetector>();
        var callback = (System.Action)typeof(SpeedHackDetector).GetField("callback", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(detector);
        callback();
        Assert.True(game.Get<SpeedHack>().hackPanel.activeSelf);
        // The quit comes between 2.9 and 3.1 seconds after the callback.
        Assert.DoesNotContain("quit", game.Run("wait 2.9"));
        Assert.Contains("quit", game.Run("wait 0.2"));
    }

    [Fact]
    public void ACouponUsedOnceDoesNotPayAgainAfterACloudSaveAndLoad()
    {
        string cloud;
        using (Game phone = new Game())
        {
            phone.Run("type Setting.cp_inputText 가나다라");
            phone.Run("Setting.CouponOKBtn");
            // The coupon raises diamonds from 100 to 130.
            Assert.Equal(130, ObscuredPrefs.GetInt("DIA"));
            Assert.Contains("저장 성공!", phone.Run("CloudManager.BtnSave"));
            phone.Run("CloudManager.BtnActive");
            cloud = Path.Combine(phone.Folder, "PlayGamesSavedGames");
        }
        // Another phone signed in to the same account: the cloud slot, no local save.
        using Game next = new Game(seed: () => Copy(cloud, Path.Combine(Application.persistentDataPath, "PlayGamesSavedGames")));
        Assert.Contains("scene: LoadingScene", next.Run("CloudManager.BtnLoad"));
        // DIA is read only after the reload has run.
        next.Run("wait 0.2");
        Assert.Equal(130, ObscuredPrefs.GetInt("DIA"));
        next.Run("type Setting.cp_inputText 가나다라");
        Assert.Contains("이미 사용한 쿠폰입니다.", next.Run("Setting.CouponOKBtn"));
        Assert.Equal(130, ObscuredPrefs.GetInt("DIA"));
    }

    [Fact]
    public void BoughtHamsterBonusCountsDuringBeaverTime()
    {
        using Game game = new Game(seed: () =>
        {
            // A 1% base magic chance never succeeds (roll < 1); the bought 100% bonus always does.
            ObscuredPrefs.SetInt("GOLDPRICE_HAMSTERPERCENT", 100);
            ObscuredPrefs.SetInt("FIREDOVEPRECENT", 1);
            ObscuredPrefs.SetBool("ISFIREDOVE", true);
            foreach (int tier in new[] { 1, 2, 3 }) ObscuredPrefs.SetBool("BOOLDOVE" + tier, true);
            ObscuredPrefs.SetInt("DOVE1", 2);
            ObscuredPrefs.SetVector2("DOVE1POS0", new Vector2(-1, 0));
            ObscuredPrefs.SetVector2("DOVE1POS1", new Vector2(1, 0));
        });
        Prefs prefs = game.Get<Prefs>();
        // Beaver time is on, as Item's beaver loop sets it for its few seconds (50 s apart at best).
        prefs.beaverHamster = true;
        Assert.False(prefs.isAbility[28]);
        // The merge of two tier-1 doves gives a tier-3 dove, not a tier-2 one. With the 1% base
        // chance failing, only the bought bonus can have made that jump.
        game.Run("drag -1 0 1 0");
        Assert.Equal(0, ObscuredPrefs.GetInt("DOVE2"));
        Assert.Equal(1, ObscuredPrefs.GetInt("DOVE3"));
    }
}
