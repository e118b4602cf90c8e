/*
 * Tests for food throwing, dove hatching, the dove shop and the on/off switches, each run against
 * a fresh Game driven by text commands. Seeds write birds, currencies and flags into ObscuredPrefs
 * before the scene loads, and Doves builds such a seed for one tier. "wait" advances game time and
 * "drag" moves a dove between two points. Run returns what each command printed, so the tests
 * search that output for warnings and spawn lines and read the rest from UI texts and saved keys.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class FoodAndBuyTests
{
    /// <summary>A seed that saves birds of one tier: their book entry, count and spots.</summary>
    static Action Doves(int tier, params Vector2[] spots)
    {
        return () =>
        {
            ObscuredPrefs.SetBool("BOOLDOVE" + tier, true);
            ObscuredPrefs.SetInt("DOVE" + tier, spots.Length);
            for (int i = 0; i < spots.Length; i++) ObscuredPrefs.SetVector2("DOVE" + tier + "POS" + i, spots[i]);
        };
    }

    [Fact]
    public void ThrownFoodHatchesADoveThreeSecondsLaterAndRegrowsInSeven()
    {
        using Game game = new Game();
        Prefs prefs = game.Get<Prefs>();
        // The count reads 1 / 5 at once, before any dove exists, so a thrown food counts toward
        // the village as soon as it lands.
        game.Run("Food.FoodThrow");
        Assert.Equal("(4 / 5)", prefs.foodText.text);
        Assert.Equal("1 / 5", prefs.doveCountTxt.text);
        // The hatch comes between 2.9 and 3.1 seconds after the throw, and only then is DOVE1
        // saved.
        game.Run("wait 2.9");
        Assert.Empty(prefs.doveList);
        Assert.Contains("appeared Dove1(Clone)", game.Run("wait 0.2"));
        Assert.Equal(1, ObscuredPrefs.GetInt("DOVE1"));
        // Regrowth is timed from the throw: at 3.1 + 3.7 = 6.8 s the food is still 4, and by 7.2 s
        // it is back to 5.
        game.Run("wait 3.7");
        Assert.Equal("(4 / 5)", prefs.foodText.text);
        game.Run("wait 0.4");
        Assert.Equal("(5 / 5)", prefs.foodText.text);
        // Eight more seconds leave FOODCOUNT at 5, so regrowth stops at the maximum.
        game.Run("wait 8");
        Assert.Equal(5, ObscuredPrefs.GetInt("FOODCOUNT"));
    }

    [Fact]
    public void FoodThrowWarnsWithoutFoodAndWhenTheVillageIsFull()
    {
        using Game game = new Game(seed: () =>
        {
            Doves(1, new Vector2(-1, 0), new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1))();
            // With this flag false the save starts with no food, which is why the first throw
            // warns.
            ObscuredPrefs.SetBool("firstRewoard", false);
        });
        Prefs prefs = game.Get<Prefs>();
        Assert.Contains("먹이가 부족합니다.", game.Run("Food.FoodThrow"));
        Assert.Equal("4 / 5", prefs.doveCountTxt.text);
        // 7.2 seconds regrow one food, which the next throw spends to reach the fifth place.
        game.Run("wait 7.2");
        game.Run("Food.FoodThrow");
        Assert.Equal("5 / 5", prefs.doveCountTxt.text);
        game.Run("wait 7.2");
        // The hatching food already counts, so the village is full before the dove appears.
        Assert.Contains("둘기 마을이 꽉 찼어요.", game.Run("Food.FoodThrow"));
        // The refused throw keeps the food that regrew during the last wait.
        Assert.Equal("(1 / 5)", prefs.foodText.text);
        Assert.Equal("5 / 5", prefs.doveCountTxt.text);
    }

    [Fact]
    public void BuyingADoveRaisesItsFeatherPriceButNotItsDiamondPrice()
    {
        using Game game = new Game(seed: () =>
        {
            ObscuredPrefs.SetBool("BOOLDOVE3", true);
            ObscuredPrefs.SetLong("COIN", 1350);
            ObscuredPrefs.SetInt("DOVEBUYCOUNT25", 2);
            // Three diamond buys at the old price of 20: half of 60 comes back once.
            ObscuredPrefs.SetInt("DOVEDIABUYCOUNT3", 3);
        });
        Prefs prefs = game.Get<Prefs>();
        DoveBuy shop = game.Get<DoveBuy>();
        // 130 is the fresh save's 100 diamonds plus that refund of 30.
        Assert.Equal("130", prefs.diaText.text);
        // From the third feather buy on, tiers from 25 pay base*100*n*n, lower ones half of that.
        Assert.Equal("506만5600개", shop.dove_PriceText[24].text);
        Assert.Equal("300개", shop.dove_PriceText[2].text);
        // The first three buys cost 300 + 450 + 600 = 1350, exactly the seeded COIN, so the
        // balance ends at 0. The jump from 600 to 1200 is where the third-buy rule takes over.
        foreach (string next in new[] { "450개", "600개", "1200개" })
        {
            game.Run("DoveBuy.DoveCreate 3");
            Assert.Equal(next, shop.dove_PriceText[2].text);
        }
        Assert.Equal(0, ObscuredPrefs.GetLong("COIN"));
        // Diamonds drop from 130 to 120, so the buy costs 10, and the next diamond price is still
        // 10.
        game.Run("DoveBuy.DoveCreateDia 3");
        Assert.Equal("120", prefs.diaText.text);
        Assert.Equal("10", shop.dove_DiaPriceText[2].text);
        Assert.Contains("구매횟수 : 3회 +4회", shop.dove_Text[2].text);
        // Three feather buys and one diamond buy give one tier-3 dove each.
        Assert.Equal(4, ObscuredPrefs.GetInt("DOVE3"));
        Assert.Equal("4 / 5", prefs.doveCountTxt.text);
    }

    [Fact]
    public void TheLastDoveBoughtWithASureUpgradeStaysTheLastDove()
    {
        using Game game = new Game(seed: () =>
        {
            ObscuredPrefs.SetBool("BOOLDOVE60", true);
            ObscuredPrefs.SetLong("COIN", long.MaxValue / 2);
            ObscuredPrefs.SetInt("DIA", 99999);
        });
        // A chance above 100 upgrades every buy. Tier 60 has no tier above it, so both buys still
        // add to DOVE60.
        game.Get<Prefs>().doveBuyUpPercent = 101;
        game.Run("DoveBuy.DoveCreate 60");
        game.Run("DoveBuy.DoveCreateDia 60");
        Assert.Equal(2, ObscuredPrefs.GetInt("DOVE60"));
        Assert.Equal("2 / 5", game.Get<Prefs>().doveCountTxt.text);
    }

    [Fact]
    public void DoveShopRefusesLockedDovesShortFundsAndAFullVillage()
    {
        using Game game = new Game(seed: () =>
        {
            Doves(1, new Vector2(-1, 0), new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1))();
            ObscuredPrefs.SetBool("BOOLDOVE3", true);
            // 299 feathers are one short of tier 3's 300. The 9 diamonds are one short of its 10,
            // and the flag keeps the free grant from raising them.
            ObscuredPrefs.SetLong("COIN", 299);
            ObscuredPrefs.SetBool("eventdiafree100", false);
            ObscuredPrefs.SetInt("DIA", 9);
        });
        Prefs prefs = game.Get<Prefs>();
        // A locked tier is refused without any warning.
        Assert.DoesNotContain("warningText", game.Run("DoveBuy.DoveCreate 4"));
        Assert.Contains("깃털이 부족합니다.", game.Run("DoveBuy.DoveCreate 3"));
        Assert.Contains("다이아가 부족합니다.", game.Run("DoveBuy.DoveCreateDia 3"));
        // The thrown food takes the fifth place, so the next buy finds the village full.
        game.Run("Food.FoodThrow");
        Assert.Contains("둘기 마을이 꽉 찼어요.", game.Run("DoveBuy.DoveCreate 3"));
        Assert.Equal(0, ObscuredPrefs.GetInt("DOVE3"));
        Assert.Equal("5 / 5", prefs.doveCountTxt.text);
    }

    [Fact]
    public void TogglesSwitchSaveAndStopMergingAndWandering()
    {
        using Game game = new Game(seed: Doves(1, new Vector2(-1, 0), new Vector2(1, 0)));
        Prefs prefs = game.Get<Prefs>();
        game.Run("Prefs.PlusOnOff");
        Assert.Same(prefs.plusOnOffSp[1], prefs.plusOnOffImg.sprite);
        Assert.False(ObscuredPrefs.GetBool("PLUSONOFF", true));
        // Both doves now stand at (1, 0) without merging, because plus is off.
        game.Run("drag -1 0 1 0");
        Assert.Equal(2, ObscuredPrefs.GetInt("DOVE1"));

        game.Run("Prefs.MoveOnOff");
        Assert.Same(prefs.moveOnOffSp[1], prefs.moveOnOffImg.sprite);
        Vector3[] spots = prefs.doveList.Select(d => d.transform.position).ToArray();
        game.Run("wait 8");
        Assert.Equal(spots, prefs.doveList.Select(d => d.transform.position).ToArray());

        game.Run("Prefs.FoodAutoOnOff");
        Assert.Same(prefs.foodAutoOnOffSp[1], prefs.foodAutoOnOffImg.sprite);
        Assert.False(ObscuredPrefs.GetBool("FOODAUTOONOFF", true));

        // Cupid goes off at once, but on only through its confirm panel.
        game.Run("Prefs.CupidOnOff");
        Assert.Same(prefs.cupidOnOffSp[1], prefs.cupidOnOffImg.sprite);
        game.Run("Prefs.CupidOnOff");
        Assert.True(prefs.cupidOnPanel.activeSelf);
        Assert.False(ObscuredPrefs.GetBool("CUPIDONOFF", true));
        game.Run("Prefs.CupidOnPanelBtn");
        Assert.False(prefs.cupidOnPanel.activeSelf);
        Assert.Same(prefs.cupidOnOffSp[0], prefs.cupidOnOffImg.sprite);
        Assert.True(ObscuredPrefs.GetBool("CUPIDONOFF", false));

        game.Run("Prefs.PlusOnOff");
        Assert.Same(prefs.plusOnOffSp[0], prefs.plusOnOffImg.sprite);
        // This drops one of the two doves at (1, 0) onto the other, and with plus back on they
        // merge into one tier-2 dove.
        game.Run("drag 1 0 1.1 0");
        Assert.Equal(1, ObscuredPrefs.GetInt("DOVE2"));
    }
}
