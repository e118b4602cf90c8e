/*
 * Shop tests over saves past the first-run grants. Saved.Game builds such a save from key-value
 * pairs. Each test buys through item, background, music and golden-feather commands, then checks
 * the saved keys, price labels and button states. Prices and levels are seeded through the "PRICE"
 * counters, which often start a test one step before a cap. Balance checks follow what each buy
 * subtracts, and "최고레벨" marks an upgrade at its cap. Some tests start a second Game on the same
 * folder to show that a buy or choice is kept after a restart.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>A game over a save past its first-run grants (no free food or diamonds), seeded with
/// the given int, long and bool values.</summary>
static class Saved
{
    /// <summary>
    /// The value's runtime type picks the setter: long goes to SetLong and bool to SetBool. Any
    /// other value is cast to int and fails on other types, so feather amounts need the L suffix to
    /// be stored as long.
    /// </summary>
    public static Game Game(params (string key, object value)[] values) => new Game(seed: () =>
    {
        ObscuredPrefs.SetBool("firstRewoard", false);
        ObscuredPrefs.SetBool("eventdiafree100", false);
        foreach (var (key, value) in values)
        {
            if (value is long l) ObscuredPrefs.SetLong(key, l);
            else if (value is bool b) ObscuredPrefs.SetBool(key, b);
            else ObscuredPrefs.SetInt(key, (int)value);
        }
    });
}

public class ShopTests
{
    const string NoFeathers = "깃털이 부족합니다.", NoDiamonds = "다이아가 부족합니다.";

    [Fact]
    public void ItemShopSellsFeatherUpgradesAndRefusesWithoutFeathers()
    {
        using Game game = Saved.Game(("COIN", 500L));
        Item item = game.Get<Item>();
        // The village maximum rises from 5 to 6.
        Assert.Contains("text Prefs.doveCountTxt: 0 / 6", game.Run("Item.DoveMaxCount"));
        Assert.Equal("320개", item.itemPriceText[0].text);
        game.Run("Item.EatSpeed");
        Assert.Equal(2.9f, (float)game.Get<Prefs>().eatSpeed, 3);
        Assert.Equal("300개", item.itemPriceText[1].text);
        // The first two buys cost 500 − 240 = 260 in total, which leaves 240 for the next price of
        // 320, so that buy is refused.
        Assert.Contains(NoFeathers, game.Run("Item.DoveMaxCount"));
        Assert.Equal(240, ObscuredPrefs.GetLong("COIN"));
        Assert.Equal(6, ObscuredPrefs.GetInt("DOVEMAXCOUNT"));
    }

    [Fact]
    public void FeatherUpgradesChargeTheirLastPriceAndStopAtTheirCap()
    {
        using Game game = Saved.Game(("COIN", 4000000000000L), ("doveMaxCountPRICE", 36), ("eatSpeedPRICE", 19),
            ("foodTimePRICE", 24), ("foodUpgradePRICE", 45), ("foodMaxCountPRICE", 19));
        Item item = game.Get<Item>();
        foreach (string buy in new[] { "DoveMaxCount", "EatSpeed", "FoodCreateTime", "FoodUpgrade", "FoodMaxCount" }) game.Run("Item." + buy);
        // Each buy charges the price of its seeded level, and the food upgrade alone takes about
        // 3.7 trillion of the 4 trillion.
        Assert.Equal(4000000000000 - 198963840 - 17233799 - 17452600 - 3712929999992 - 588792312, ObscuredPrefs.GetLong("COIN"));
        Assert.Equal(42, ObscuredPrefs.GetInt("DOVEMAXCOUNT"));
        Assert.Equal(1f, ObscuredPrefs.GetFloat("EATSPEED"));
        Assert.Equal(2f, ObscuredPrefs.GetFloat("FOODTIME"));
        Assert.Equal(47, ObscuredPrefs.GetInt("FOODUPGRADE"));
        Assert.Equal("(0 / 25)", game.Get<Prefs>().foodText.text);
        // Each checked button is disabled and shows the cap label after these buys.
        foreach (int i in new[] { 0, 1, 3, 4, 5 })
        {
            Assert.False(item.itemBtn[i].interactable);
            Assert.Equal("최고레벨", item.itemPriceText[i].text);
        }
    }

    [Fact]
    public void FoodChangeWrapsAndAFoodUpgradeSelectsTheNewFood()
    {
        using Game game = Saved.Game(("FOODUPGRADE", 4), ("foodUpgradePRICE", 3), ("FOODCHANGECOUNT", 2), ("FOODCOUNT", 1), ("COIN", 37800L));
        Item item = game.Get<Item>();
        // The arrows step through foods 1 to 4, the ones unlocked at FOODUPGRADE 4: false goes 2 →
        // 1, false wraps 1 → 4, true wraps 4 → 1.
        foreach (var (arrow, food) in new[] { ("false", 1), ("false", 4), ("true", 1) })
        {
            game.Run("Item.FoodChange " + arrow);
            Assert.Equal(food, ObscuredPrefs.GetInt("FOODCHANGECOUNT"));
            Assert.Same(item.foodArr[food - 1], item.foodUpgradeImg[0].sprite);
        }
        // The upgrade unlocks food 5 and selects it, so the next throw spawns that food.
        game.Run("Item.FoodUpgrade");
        Assert.Equal(5, ObscuredPrefs.GetInt("FOODCHANGECOUNT"));
        Assert.Same(item.foodArr[4], item.foodUpgradeImg[0].sprite);
        game.Run("Food.FoodThrow");
        Assert.Contains(Engine.SceneObjects, g => g.name == "food5(Clone)");
    }

    [Fact]
    public void FoodRefillCostsADiamondOnlyWhenFoodIsShort()
    {
        using Game game = Saved.Game(("DIA", 1), ("FOODCOUNT", 5));
        // With the food full this refill spends nothing, and DIA stays 1.
        game.Run("Item.FoodFull");
        Assert.Equal(1, ObscuredPrefs.GetInt("DIA"));
        game.Run("Food.FoodThrow");
        Assert.Contains("text Prefs.foodText: (5 / 5)", game.Run("Item.FoodFull"));
        Assert.Equal(0, ObscuredPrefs.GetInt("DIA"));
        game.Run("Food.FoodThrow");
        // With no diamonds left the refill is refused and the food stays at 4.
        Assert.Contains(NoDiamonds, game.Run("Item.FoodFull"));
        Assert.Equal(4, ObscuredPrefs.GetInt("FOODCOUNT"));
    }

    [Fact]
    public void HamsterMagicStepsItsPriceAndStopsAtItsCap()
    {
        using Game game = Saved.Game(("DIA", 390), ("magicPRICE", 14));
        Item item = game.Get<Item>();
        Assert.True(item.hamsterIdle.activeSelf);
        // The first buy costs 390 − 200 = 190 and raises the chance from 36 to 38. The second
        // spends the last 200 and reaches the cap of 40.
        game.Run("Item.Magic");
        Assert.Equal(38, ObscuredPrefs.GetInt("FIREDOVEPRECENT"));
        Assert.Equal("200", item.itemPriceText[6].text);
        game.Run("Item.Magic");
        Assert.Equal(0, ObscuredPrefs.GetInt("DIA"));
        Assert.Equal(40, ObscuredPrefs.GetInt("FIREDOVEPRECENT"));
        Assert.False(item.itemBtn[6].interactable);
        Assert.Equal("최고레벨", item.itemPriceText[6].text);
    }

    [Fact]
    public void CupidMergesAPairOnlyOnceBought()
    {
        using Game game = Saved.Game(("DIA", 50), ("DOVE1", 2));
        Prefs prefs = game.Get<Prefs>();
        // Before Cupid is bought, 31 seconds pass with no merge.
        game.Run("wait 31");
        Assert.Equal(2, prefs.doveList.Count(d => d.tag == "DOVE1"));
        Assert.Contains("shown Item.rabbit", game.Run("Item.Cupid"));
        // The attack comes about 29.5 seconds after the buy, and the merge within one more second
        // leaves a single tier-2 dove.
        Assert.Contains("shown Item.rabbitAttack", game.Run("wait 29.5"));
        game.Run("wait 1");
        Assert.Equal(new[] { "DOVE2" }, prefs.doveList.Select(d => d.tag));
    }

    [Fact]
    public void BeaverTimeSpeedsPeckingForItsSpanAfterItsCooldown()
    {
        using Game game = Saved.Game(("beaverPRICE", 16));
        Prefs prefs = game.Get<Prefs>();
        // The beaver notice shows after about 50 seconds, but the speed-up starts about 2 seconds
        // later.
        Assert.Contains("shown Item.beaverTimeText", game.Run("wait 50.5"));
        Assert.Equal(3f, (float)prefs.eatSpeed);
        Assert.Contains("shown Item.lightActive", game.Run("wait 2"));
        Assert.Equal(0.1f, (float)prefs.eatSpeed);
        Assert.Same(prefs.SM.beaver, prefs.SM.AS.clip);
        // After about 5 seconds the light goes, and both pecking speed and music return to their
        // earlier values.
        Assert.Contains("hidden Item.lightActive", game.Run("wait 5"));
        Assert.Equal(3f, (float)prefs.eatSpeed);
        Assert.Same(prefs.SM.BG[0], prefs.SM.AS.clip);
    }

    [Fact]
    public void DiamondChestOpensAfterItsCooldownAndPaysADiamond()
    {
        using Game game = Saved.Game(("mimicPRICE", 16));
        Item item = game.Get<Item>();
        // The chest opens every 2:30, so it is closed at 149 s and open at 151 s.
        Assert.Contains("02:30마다", item.itemText[9].text);
        game.Run("wait 149");
        Assert.False(item.mimicAni.GetBool("isStart"));
        game.Run("wait 2");
        Assert.True(item.mimicAni.GetBool("isStart"));
        Assert.Contains("shown Item.dia", game.Run("Item.MimicGetDia"));
        Assert.Contains("hidden Item.dia", game.Run("wait 1"));
        // The opened chest pays one diamond on a save that started with none.
        Assert.Equal(1, ObscuredPrefs.GetInt("DIA"));
    }

    [Fact]
    public void MoveSwitchIsAOneTimeBuyKeptAcrossRestarts()
    {
        using Game game = Saved.Game(("DIA", 150));
        // The move switch costs 100 of the 150 diamonds, and the 50 left are too few for the plus
        // switch.
        Assert.Contains("shown Item.moveOnOffBtn", game.Run("Item.MoveOnOff"));
        Assert.False(game.Get<Item>().moveOnOffItemBtn.interactable);
        Assert.Contains(NoDiamonds, game.Run("Item.PlusOnOff"));
        Assert.False(game.Get<Item>().plusOnOffBtn.activeSelf);
        using Game again = new Game(folder: game.Folder);
        Assert.True(again.Get<Item>().moveOnOffBtn.activeSelf);
        Assert.Equal(50, ObscuredPrefs.GetInt("DIA"));
    }

    [Fact]
    public void AutoFoodFeedsOnlyOnceBought()
    {
        using Game game = Saved.Game(("DIA", 50), ("FOODCOUNT", 5));
        // Before the buy, 32 seconds pass without any feeding.
        game.Run("wait 32");
        Assert.Equal(5, ObscuredPrefs.GetInt("FOODCOUNT"));
        Assert.Contains("shown FoodAuto", game.Run("Item.FoodAuto"));
        Assert.Contains(NoDiamonds, game.Run("Item.FoodAuto"));
        // Once bought, food is thrown on its own within 33 seconds.
        Assert.Contains("text Prefs.foodText: (4 / 5)", game.Run("wait 33"));
    }

    [Fact]
    public void FoodUpgrade2OpensAtFood15KeepsSixLevelsAboveItAndStopsAt41()
    {
        using (Game game = Saved.Game(("FOODUPGRADE", 14), ("foodUpgradePRICE", 13), ("FOODUPGRADE2_COUNT", 8), ("DIA", 60), ("COIN", 1680903960L)))
        {
            Item item = game.Get<Item>();
            Assert.Equal("먹이15단계부터구매가능", item.foodUp2PriceText.text);
            // Raising food to 15 opens the second upgrade.
            game.Run("Item.FoodUpgrade");
            Assert.True(item.foodUp2Btn.interactable);
            game.Run("Item.FoodUpgrade2");
            // Buying it to 9 leaves 15 − 9 = 6 levels of gap, so it locks again until the food is
            // upgraded.
            Assert.Equal(9, ObscuredPrefs.GetInt("FOODUPGRADE2_COUNT"));
            Assert.False(item.foodUp2Btn.interactable);
            Assert.Equal("먹이업그레이드필요", item.foodUp2PriceText.text);
            Assert.Contains("text Item.foodUp2OnOffText: O F F", game.Run("Item.FoodUpgrade2_OnOff"));
            Assert.Equal(Color.gray, item.foodUp2OnOffBtn.color);
            Assert.False(ObscuredPrefs.GetBool("FOODUPGRADE2_ONOFF", true));
        }
        using (Game game = Saved.Game(("FOODUPGRADE", 47), ("FOODUPGRADE2_COUNT", 40), ("DIA", 50)))
        {
            // From 40 this buy reaches the cap of 41.
            game.Run("Item.FoodUpgrade2");
            Assert.False(game.Get<Item>().foodUp2Btn.interactable);
            Assert.Equal("최고레벨", game.Get<Item>().foodUp2PriceText.text);
        }
    }

    [Fact]
    public void BackgroundsAreBoughtForHundredDiamondsAndTheChosenOneIsKept()
    {
        using Game game = Saved.Game(("DIA", 150));
        Assert.Contains("shown BackGround.bgPanel", game.Run("BackGround.PanelChange 1"));
        // The select button stays hidden for a background not yet bought.
        Assert.Contains("hidden BackGround.selcetBtn", game.Run("BackGround.BG_Btn false"));
        Assert.Contains("text BackGround.selectText: 적용하기", game.Run("BackGround.BuyBtn"));
        Assert.Contains("text BackGround.selectText: 현재배경", game.Run("BackGround.SelectBtn"));
        Assert.Contains("text BackGround.selectText: 적용하기", game.Run("BackGround.BG_Btn true"));
        game.Run("BackGround.BG_Btn true");
        // After one buy of 100 the 50 left cannot buy a second background, which stays unsaved.
        Assert.Contains(NoDiamonds, game.Run("BackGround.BuyBtn"));
        Assert.False(ObscuredPrefs.GetBool("ISBGBUY1"));
        using Game again = new Game(folder: game.Folder);
        BackGround kept = again.Get<BackGround>();
        // The restart keeps the background chosen before it.
        Assert.Same(kept.bgSpArr_0[4], kept.backImage[0].sprite);
    }

    [Fact]
    public void MusicTracksAreBoughtAndChosenAndStayPausedWhileMusicIsOff()
    {
        using Game game = Saved.Game(("DIA", 100));
        SoundManager sound = game.Get<SoundManager>();
        // Track 1 needs no buy, so its buy button is hidden.
        Assert.False(game.Get<BGMItem>().buyBtn[1].activeSelf);
        Assert.Contains("text BGMItem.selectText[2]: 적용하기", game.Run("BGMItem.BuyBtn 2"));
        Assert.Contains("text BGMItem.selectText[0]: 적용하기", game.Run("BGMItem.SelectBtn 2"));
        Assert.Same(sound.BG[2], sound.AS.clip);
        Assert.True(sound.AS.isPlaying);
        Assert.Contains(NoDiamonds, game.Run("BGMItem.BuyBtn 3"));
        game.Run("SoundManager.BGMBtn");
        // With music off, choosing a track sets the clip but does not play it.
        game.Run("BGMItem.SelectBtn 1");
        Assert.Same(sound.BG[1], sound.AS.clip);
        Assert.False(sound.AS.isPlaying);
    }

    [Fact]
    public void GoldenFeathersComeFromTopDovesAndBuyUpgradesUpToTheirCaps()
    {
        using Game game = Saved.Game(("GOLDCOIN", 21), ("DOVE60", 1), ("GOLD_DOUBLE_BUY", 100),
            ("GOLDPRICE_HAMSTERPERCENT", 19), ("SECONDBUY", 99));
        GoldItem gold = game.Get<GoldItem>();
        Assert.Contains("최종둘기 수 : 1", game.Run("BackGround.PanelChange 3"));
        // Turning the single top dove into gold raises the count from 21 to 23 and removes the
        // dove.
        Assert.Contains("text GoldItem.goldCountText: 23", game.Run("GoldItem.LastDoveToGold"));
        Assert.Empty(game.Get<Prefs>().doveList);
        // With no top dove left the action is refused, and its text turns red.
        game.Run("GoldItem.LastDoveToGold");
        Assert.Equal(Color.red, gold.lastDoveText.color);
        game.Run("GoldItem.HamsterPercentBtn");
        game.Run("GoldItem.SecondBuyBtn");
        // The hamster bonus reaches its cap of 20 from its seeded level of 19.
        Assert.Equal(20, (int)game.Get<Prefs>().hamsterPercent);
        Assert.False(gold.hamsterPercentBtn.interactable);
        Assert.Equal("최고레벨", gold.secondPriceText.text);
        Assert.Contains("text GoldItem.buyPriceSalePriceText: 2", game.Run("GoldItem.BuyPriceSaleBtn"));
        game.Run("GoldItem.BuyPriceSaleBtn");
        // These golden-feather buys leave one golden feather, and the count text turns red.
        Assert.Equal(1, ObscuredPrefs.GetInt("GOLDCOIN"));
        Assert.Equal(Color.red, gold.goldCountText.color);
    }
}
