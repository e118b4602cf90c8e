/*
 * Drives the dove book, the mutant book, sound, coupons, credits, low power, links and the test
 * purse buttons through a Game host. Each step is a command string passed to Run: a "Class.Method
 * args" call, "wait seconds" or "type field text". The test then searches the "shown", "hidden"
 * and "text" lines Run returns, and reads ObscuredPrefs for what was saved. Several tests open a
 * second Game on the first one's Folder to check that a choice survives a reload.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class BookAndSettingTests
{
    /// <summary>Four tier-1 doves and one tier-4 dove whose mutant (ability: village cap +1) is found.</summary>
    static Game MutantBee() => Saved.Game(("BOOLDOVE4", true), ("MUTANTOPEN4", true), ("DOVE1", 4), ("DOVE4", 1), ("FOODCOUNT", 5));

    [Fact]
    public void BookEntersEachNewTierAndShowsItsPopup()
    {
        using Game game = new Game();
        game.Run("Food.FoodThrow");
        // Within 3.5 s the thrown food has given a tier-1 dove, and its first appearance fills the
        // book popup with its name.
        Assert.Contains("text Prefs.dogamPopupNameText: 1. 둘기", game.Run("wait 3.5"));
        Assert.True(ObscuredPrefs.GetBool("BOOLDOVE1"));
        // The first sighting is saved under BOOLDOVE1 and written into slot 0 of the book, so a
        // tier sits at index tier minus one.
        Assert.Equal("1. 둘기", game.Get<Prefs>().dogamText[0].text);
        Assert.Contains("hidden Panels.dogamPopupPanel", game.Run("Prefs.DogamPanelActive"));
        // Opening the popup with argument 2 fills its feather line with a count of 2.
        Assert.Contains("text Prefs.dogamPopupCoinText: 획득 깃털 : 2개", game.Run("Prefs.DogamPopup 2"));
    }

    [Fact]
    public void MutantAbilityRaisesTheVillageCapByOne()
    {
        using Game game = MutantBee();
        Prefs prefs = game.Get<Prefs>();
        // Four tier-1 doves and one tier-4 dove make 5 over a cap of 5, and the found mutant adds
        // the "+1".
        Assert.Equal("5 / 5+1", prefs.doveCountTxt.text);
        Assert.Equal("4. 비둘기", prefs.dogamText[3].text);
        // The plain book keeps the plain tier-4 name in slot 3, while the mutant book shows the
        // mutant's name there because MUTANTOPEN4 is set.
        Assert.Equal("4. Bee둘기", game.Get<MutantDove>().dogamText[3].text);
        // The first throw fills the extra place, taking the count from 5 to 6 over 5+1.
        Assert.Contains("text Prefs.doveCountTxt: 6 / 5+1", game.Run("Food.FoodThrow"));
        Assert.Contains("둘기 마을이 꽉 찼어요", game.Run("Food.FoodThrow"));
        // The second throw is refused with the full-village message and takes no food, so
        // FOODCOUNT drops only once, from 5 to 4.
        Assert.Equal(4, ObscuredPrefs.GetInt("FOODCOUNT"));
    }

    [Fact]
    public void MutantLookSwitchesLiveDovesAndIsKept()
    {
        using Game game = MutantBee();
        MutantDove book = game.Get<MutantDove>();
        Assert.Contains("보유능력 : 둘기 최대치 +1 증가", game.Run("MutantDove.DogamPopup 4"));
        // Switching to the mutant look changes the button's text to the switch-back label.
        Assert.Contains("text MutantDove.mutantChangeBtnText: 원래대로", game.Run("MutantDove.DoveChangeBtn"));
        // Reads the sprite of the live tier-4 dove's dove_0 child. It takes a Game so the same
        // check also works on the reloaded game.
        Sprite Bee(Game g) => g.Get<Prefs>().doveList.Single(d => d.tag == "DOVE4").GetComponent<DoveEat>().dove_0.GetComponent<SpriteRenderer>().sprite;
        // The live dove now wears the mutant sprite at index 3, which is tier 4.
        Assert.Same(book.mutantImage0[3], Bee(game));
        Assert.Contains("hidden MutantDove.mutantDogamPopup", game.Run("MutantDove.DogamPanelActive"));
        Assert.Contains("shown MutantDove.RmutantPanel", game.Run("MutantDove.PanelChange false"));
        Assert.Contains("shown Panels.abilityPanel", game.Run("MutantDove.AbilityPanel"));
        using Game again = new Game(folder: game.Folder);
        // A 0.1 s wait lets the reloaded game start, so the kept mutant look is applied to its
        // live dove again.
        again.Run("wait 0.1");
        Assert.Same(again.Get<MutantDove>().mutantImage0[3], Bee(again));
    }

    [Fact]
    public void SoundTogglesMuteAndRepaintAndAreKept()
    {
        using Game game = new Game();
        SoundManager sound = game.Get<SoundManager>();
        game.Run("SoundManager.BGMBtn");
        // Each toggle is followed by its Setting repaint, and the colour swatches are checked
        // after those repaints.
        game.Run("Setting.ColorBGM");
        game.Run("SoundManager.SFXBtn");
        game.Run("Setting.ColorSFX");
        Assert.False(sound.AS.isPlaying);
        Assert.True(sound.SFXAS.mute);
        // With both toggles off, the music source has stopped, the effects source is muted and the
        // effects swatch is gray.
        Assert.Equal(Color.gray, game.Get<Setting>().colorSFX.color);
        using Game again = new Game(folder: game.Folder);
        sound = again.Get<SoundManager>();
        // The reloaded game starts with the music still stopped and the effects still muted.
        Assert.False(sound.AS.isPlaying);
        Assert.True(sound.SFXAS.mute);
        Assert.Equal(Color.gray, again.Get<Setting>().colorBGM.color);
        again.Run("SoundManager.BGMBtn");
        again.Run("Setting.ColorBGM");
        // Toggling music back on makes it play again and repaints its swatch white.
        Assert.True(sound.AS.isPlaying);
        Assert.Equal(Color.white, again.Get<Setting>().colorBGM.color);
    }

    [Fact]
    public void CouponsPayOnceAndRefuseEmptyOrUnknownCodes()
    {
        using Game game = Saved.Game();
        const string Unknown = "text Setting.cp_resultText: <color=#BB1313>존재하지않는 쿠폰입니다.</color>";
        Assert.Contains("shown Panels.couponPanel", game.Run("Setting.CouponPanelBtn"));
        // Confirming with nothing typed gives the unknown-coupon message.
        Assert.Contains(Unknown, game.Run("Setting.CouponOKBtn"));
        game.Run("type Setting.cp_inputText eldalin");
        // The code "eldalin" pays 50 diamonds, and the diamond text shows 50.
        Assert.Contains("text Prefs.diaText: 50", game.Run("Setting.CouponOKBtn"));
        // Using the same code a second time is refused.
        Assert.Contains("이미 사용한 쿠폰입니다.", game.Run("Setting.CouponOKBtn"));
        game.Run("type Setting.cp_inputText Eldalin");
        // Codes match case-sensitively, so "Eldalin" counts as unknown.
        Assert.Contains(Unknown, game.Run("Setting.CouponOKBtn"));
        // DIA is still 50 after all four tries, so the coupon paid out only once.
        Assert.Equal(50, ObscuredPrefs.GetInt("DIA"));
    }

    [Fact]
    public void CreditsLowPowerAndLinks()
    {
        using Game game = new Game();
        Setting setting = game.Get<Setting>();
        // The argument chooses the outcome: true shows the credits panel and false hides it.
        Assert.Contains("shown Setting.creditPanel", game.Run("Setting.CreditExitBtn true"));
        Assert.Contains("hidden Setting.creditPanel", game.Run("Setting.CreditExitBtn false"));
        // Normal mode runs at 50 frames per second, and turning low power on drops it to 30 and
        // shows lowSprite[1].
        Assert.Equal(50, Application.targetFrameRate);
        game.Run("Setting.LowOnOff");
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Same(setting.lowSprite[1], setting.lowImage.sprite);
        using Game again = new Game(folder: game.Folder);
        // After a reload the low-power sprite is still shown, so the setting was saved.
        Assert.Same(again.Get<Setting>().lowSprite[1], again.Get<Setting>().lowImage.sprite);
        again.Run("Setting.LowOnOff");
        // Turning low power off again restores 50 frames per second.
        Assert.Equal(50, Application.targetFrameRate);
        // Each link goes out as an "open url:" event recorded by the host instead of opening a
        // browser.
        Assert.Contains("open url: http://cafe.naver.com/eldalin", again.Run("Setting.CafeLink"));
        Assert.Contains("open url: https://www.facebook.com/eldalinpage/", again.Run("Setting.FacebookLink"));
    }

    [Fact]
    public void TestButtonsOverwriteThePurses()
    {
        using Game game = new Game();
        Assert.Contains("text Prefs.coinText: 9경개", game.Run("TestScript.CoinBtn"));
        Assert.Contains("text Prefs.diaText: 99,999", game.Run("TestScript.DiaBtn"));
        // The gold button paints no gold text while the gold panel is closed, but it has already
        // saved 9999.
        Assert.DoesNotContain("goldCountText", game.Run("TestScript.GoldCoinBtn"));
        Assert.Equal(9999, ObscuredPrefs.GetInt("GOLDCOIN"));
        // Opening panel 3 paints the saved 9999 into the gold count.
        Assert.Contains("text GoldItem.goldCountText: 9999", game.Run("BackGround.PanelChange 3"));
    }
}
