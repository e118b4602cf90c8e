/*
 * Tests for the outside services: cloud save and load, rewarded and interstitial ads, in-app
 * purchases, review rewards and sharing. Each test drives those services through button commands
 * and checks the printed log lines, saved keys and button states. OpenItemShopTenTimes counts shop
 * openings to check whether an interstitial shows. Peck measures one peck's feather gain so
 * rewarded-ad doubling can be compared. NewRun clears Purchaser's static store state before a Game
 * so purchases initialize again. The purchase approval switch is static and is always turned back
 * off.
 */
using System.IO;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Cloud save (CloudManager), ads (UnityAdsHelper, AdMob), purchases (Purchaser), review rewards, share.</summary>
public class ServiceTests
{
    const string Interstitial = "AdMob: interstitial shown and closed";

    /// <summary>Opens and closes the item shop ten times: what that printed.</summary>
    static string OpenItemShopTenTimes(Game game)
    {
        Panels panels = game.Get<Panels>();
        // ItemActivePanel toggles, so 20 calls open and close the shop ten times. The short wait
        // lets any interstitial show.
        for (int i = 0; i < 20; i++) panels.ItemActivePanel();
        return game.Run("wait 0.1");
    }

    [Fact]
    public void CloudSaveThenLoadRestoresTheSlotAndRestartsTheGame()
    {
        using Game game = new Game(seed: () => ObscuredPrefs.SetLong("COIN", 5000));
        game.Run("CloudManager.BtnSave");
        CloudManager cloud = game.Get<CloudManager>();
        Assert.Equal("저장 성공!", cloud.resultText.text);
        Assert.True(cloud.popupBtn.interactable);
        game.Run("CloudManager.BtnActive");
        Assert.False(cloud.popupPanel.activeSelf);
        // One save writes exactly one slot file under the game's folder.
        Assert.Single(Directory.GetFiles(Path.Combine(game.Folder, "PlayGamesSavedGames")));

        game.Run("TestScript.DiaBtn");
        game.Run("TestScript.CoinBtn");
        // The test buttons raise the balances so the load can be seen to put back the saved 100
        // diamonds and 5000 coins.
        Assert.Equal(99999, ObscuredPrefs.GetInt("DIA"));
        // The load restarts through LoadingScene, and GameScene is back within the 0.1-second
        // wait.
        string load = game.Run("CloudManager.BtnLoad") + game.Run("wait 0.1");
        Assert.Contains("scene: LoadingScene", load);
        Assert.Contains("scene: GameScene", load);
        Assert.Equal(100, ObscuredPrefs.GetInt("DIA"));
        Assert.Equal(5000, ObscuredPrefs.GetLong("COIN"));
        Assert.Equal("100", game.Get<Prefs>().diaText.text);
        // The reloaded scene's shop still reaches the AdMob kept from the first load.
        Assert.Contains(Interstitial, OpenItemShopTenTimes(game));
    }

    [Fact]
    public void CloudLoadWithoutAGoodSlotRestoresNothing()
    {
        using Game game = new Game();
        game.Run("TestScript.DiaBtn");
        string load = game.Run("CloudManager.BtnLoad");
        // With no slot chosen the load stops before any scene change and closes the popup.
        Assert.Contains("warning: Error selecting save game: UserClosedUI", load);
        Assert.DoesNotContain("scene:", load);
        Assert.False(game.Get<CloudManager>().popupPanel.activeSelf);

        // A slot of another format: nothing is restored, yet the game restarts.
        string slots = Path.Combine(game.Folder, "PlayGamesSavedGames");
        Directory.CreateDirectory(slots);
        // A slot in another format makes the parse fail, yet the restart still runs and DIA stays
        // at 99999.
        File.WriteAllText(Path.Combine(slots, "save1"), "INT#DIA#5:0");
        load = game.Run("CloudManager.BtnLoad");
        Assert.Contains("error: Failed to parse game data from: INT#DIA#5:0", load);
        Assert.Contains("scene: LoadingScene", load);
        Assert.Equal(99999, ObscuredPrefs.GetInt("DIA"));
    }

    /// <summary>Waits until a dove pecks: the feathers it added.</summary>
    static long Peck(Game game)
    {
        long before = ObscuredPrefs.GetLong("COIN", 0);
        // Polls in 0.1-second steps for at most 20 steps (2 s). It returns 0 if no peck lands, and
        // calls Player.Wait directly so nothing is printed.
        for (int i = 0; i < 20 && ObscuredPrefs.GetLong("COIN", 0) == before; i++) game.Player.Wait(0.1f);
        return ObscuredPrefs.GetLong("COIN", 0) - before;
    }

    [Fact]
    public void RewardedAdDoublesPeckedFeathersUntilItsCooldownEnds()
    {
        // One dove pecking every second, and 3 seconds of cooldown left over from an earlier run.
        using Game game = new Game(seed: () =>
        {
            ObscuredPrefs.SetInt("DOVE1", 1);
            ObscuredPrefs.SetFloat("EATSPEED", 1);
            ObscuredPrefs.SetInt("ADSTIMECOUNT0", 3);
        });
        long single = Peck(game);
        // Slot 0 is chosen first, so the reward and cooldown that follow belong to BtnArr[0].
        game.Run("UnityAdsHelper.AdsBtn 0");
        Assert.Contains("log: Unity Ads: rewardedVideo shown, Finished", game.Run("UnityAdsHelper.ShowRewardedAd"));
        UnityEngine.UI.Button adButton = game.Get<UnityAdsHelper>().BtnArr[0];
        Assert.False(adButton.interactable);
        Assert.Equal(2 * single, Peck(game));

        // Within five seconds the cooldown ends and the button returns, and pecks pay the single
        // amount again.
        game.Run("wait 5");
        Assert.True(adButton.interactable);
        Assert.Equal(single, Peck(game));
    }

    /// <summary>
    /// A new run of the app, as a new process: Purchaser keeps its store controller in a static
    /// field and initializes only while it is empty, so in this one test process the store would
    /// answer the first test's destroyed Purchaser. Emptying it here is the one place this is done.
    /// </summary>
    static Game NewRun(string folder = null)
    {
        // Both static fields are set to null through reflection, because they are private statics.
        foreach (string name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(Purchaser).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        return new Game(folder: folder);
    }

    [Fact]
    public void PurchasesAreRefusedUnpaidAndDeliverOnceApproved()
    {
        using Game game = NewRun();
        // By default the store declines both products, so DIA stays 100 and interstitials keep
        // showing.
        string refused = game.Run("Purchaser.BuyDia100") + game.Run("Purchaser.BuyNoAds") + game.Run("wait 2");
        Assert.Contains("log: OnPurchaseFailed: FAIL. Product: 'com.eldalin.dovegame.dia100', PurchaseFailureReason: PaymentDeclined", refused);
        Assert.Contains("log: OnPurchaseFailed: FAIL. Product: 'com.eldalin.dovegame.noads', PurchaseFailureReason: PaymentDeclined", refused);
        Assert.Equal(100, ObscuredPrefs.GetInt("DIA"));
        Assert.Contains(Interstitial, OpenItemShopTenTimes(game));
        Assert.Contains(Interstitial, OpenItemShopTenTimes(game));

        // The flag is static, so it is reset in finally to keep later purchases declined even if a
        // buy throws.
        UnityPurchasing.ApproveForTests = true;
        try
        {
            game.Run("Purchaser.BuyDia100");
            game.Run("Purchaser.BuyNoAds");
        }
        finally
        {
            UnityPurchasing.ApproveForTests = false;
        }
        game.Run("wait 2");
        // The approved diamond pack raises DIA from 100 to 210 and records one buy in INAPP_100.
        Assert.Equal(210, ObscuredPrefs.GetInt("DIA"));
        Assert.Equal(1, ObscuredPrefs.GetInt("INAPP_100"));
        Purchaser shop = game.Get<Purchaser>();
        Assert.False(shop.noAdsBtn.interactable);
        Assert.True(shop.noAdsBtnFalse.activeSelf);
        Assert.DoesNotContain(Interstitial, OpenItemShopTenTimes(game));

        // The next run keeps the no-ads button sold.
        using Game next = NewRun(game.Folder);
        Assert.False(next.Get<Purchaser>().noAdsBtn.interactable);
        Assert.True(next.Get<Purchaser>().noAdsBtnFalse.activeSelf);
    }

    [Fact]
    public void ReviewOpensItsPageThenPaysDiamondsAndShurikenPaysNone()
    {
        using Game game = new Game();
        // The review opens the store page and sets REVIEW at once, but the 5 diamonds arrive only
        // after the wait: 100, then 105.
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.EldaLin.DoveGame", game.Run("Review.ReviewReward"));
        Assert.True(ObscuredPrefs.GetBool("REVIEW", false));
        Assert.Equal(100, ObscuredPrefs.GetInt("DIA"));
        game.Run("wait 2");
        Assert.Equal("105", game.Get<Prefs>().diaText.text);

        // This reward opens its page and sets its flag but adds no diamonds.
        string shuriken = game.Run("Review.SurikenReWard") + game.Run("wait 2");
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.eldalin.boomerang", shuriken);
        Assert.True(ObscuredPrefs.GetBool("SHURIKEN2REWARD", false));
        Assert.Equal(105, ObscuredPrefs.GetInt("DIA"));
    }

    [Fact]
    public void ShareWaitsASecondThenSharesTheScreen()
    {
        using Game game = new Game();
        // The share is held back a second, so nothing is shared by the button's own step.
        Assert.DoesNotContain("Share:", game.Run("TestShare.ShareBtn false"));
        Assert.Contains("log: Share: screen, \"비둘기키우기!\", \"같이해요!\"", game.Run("wait 1.1"));
    }
}
