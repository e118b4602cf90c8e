/*
 * Each test seeds ObscuredPrefs through the Game's seed callback before the game starts. It then
 * moves time on with "wait", plays input with "drag" and "tap", and calls game methods by name
 * through Run. The checks read positions, sprites, sort orders, gauge fills and saved counters.
 * Doves writes a tier's count and spots, Tier finds the live doves of a tier in Prefs.doveList,
 * and Near compares a position within 0.01. Tests that reload open a second Game on the first
 * one's Folder.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.Examples;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>Doves pecking, wandering and merging, the egg, the title fade, draw order, gauges,
/// auto feeding and the rotator, each through the start's scenes.</summary>
public class EngineJobTests
{
    /// <summary>Saves doves of one tier at the given points (0,0 would mean "no saved spot").</summary>
    static void Doves(int tier, params (float x, float y)[] at)
    {
        // Adds to any count already saved for the tier. Each spot is stored under
        // DOVE{tier}POS{i}, for example DOVE3POS0 for the first tier-3 dove.
        ObscuredPrefs.SetInt("DOVE" + tier, ObscuredPrefs.GetInt("DOVE" + tier, 0) + at.Length);
        for (int i = 0; i < at.Length; i++)
            ObscuredPrefs.SetVector2("DOVE" + tier + "POS" + i, new Vector2(at[i].x, at[i].y));
    }

    static GameObject[] Tier(Game game, int tier)
    {
        // Skips null entries and matches doves by tag, for example "DOVE2" for tier 2.
        return game.Get<Prefs>().doveList.Where(d => d != null && d.tag == "DOVE" + tier).ToArray();
    }

    static void Near(float x, float y, Transform t)
    {
        // Allows 0.01 on each axis, and the failure message gives the actual position.
        Assert.True(Math.Abs(x - t.position.x) < 0.01f && Math.Abs(y - t.position.y) < 0.01f, "at " + t.position);
    }

    [Fact]
    public void DovesPeckFeathersThatReachTheCounter()
    {
        using Game game = new Game(seed: () => Doves(3, (0.5f, 0.5f)));
        Prefs prefs = game.Get<Prefs>();
        game.Run("wait 4");
        // Four seconds with one tier-3 dove leave 3 coins saved, and the coin text shows the same
        // 3.
        Assert.Equal(3, ObscuredPrefs.GetLong("COIN", 0));
        Assert.Equal("3개", prefs.coinText.text);

        // A dove that came back from an ad pays double.
        prefs.isAdsCoin = true;
        game.Run("wait 3.5");
        // The ad flag doubles the pay: the next 3.5 s add 6 instead of 3, so the total goes from 3
        // to 9.
        Assert.Equal(9, ObscuredPrefs.GetLong("COIN", 0));
        Assert.Equal("9개", prefs.coinText.text);
    }

    [Fact]
    public void DovesWanderOnlyWhileMovingIsOn()
    {
        using Game game = new Game(seed: () => Doves(1, (0f, 1f)));
        Transform dove = Tier(game, 1)[0].transform;
        game.Run("wait 8.5");     // one step of at most half a unit each way, 5 to 7 s in
        Vector3 moved = dove.position;
        Assert.NotEqual(new Vector3(0, 1, 0), moved);
        Assert.InRange(moved.x, -0.5f, 0.5f);
        Assert.InRange(moved.y, 0.5f, 1.5f);

        // With moving switched off, 15 more seconds leave the dove exactly where its one step put
        // it.
        game.Run("Prefs.MoveOnOff");
        game.Run("wait 15");
        Assert.Equal(moved, dove.position);
    }

    [Fact]
    public void DoveOutsideTheMapIsPulledBackToTheEdge()
    {
        using Game game = new Game(seed: () =>
        {
            // Moving is off, so the pull back to the edge is the only thing that can change the
            // positions.
            ObscuredPrefs.SetBool("MOVEONOFF", false);
            Doves(1, (2.7f, 1f));
            Doves(2, (-1f, -5.3f));
        });
        game.Run("wait 2");
        // The right edge is Prefs.pos.x less 0.5; the tier-1 dove saved at x 2.7 lies past it and
        // is pulled back onto it, keeping y 1.
        float edge = game.Get<Prefs>().pos.x - 0.5f;
        Near(edge, 1f, Tier(game, 1)[0].transform);
        // The tier-2 dove saved at y -5.3 is pulled up to -4.95 and keeps its x of -1.
        Near(-1f, -4.95f, Tier(game, 2)[0].transform);
    }

    [Fact]
    public void DraggedDoveMergesWithOneOfItsTier()
    {
        using Game game = new Game(seed: () => Doves(1, (1f, 1f), (-1f, 1f)));
        Prefs prefs = game.Get<Prefs>();
        // Dropping the dove at (1, 1) on the one at (-1, 1) destroys both and shows a tier-2 dove
        // at the drop point, along with its first-sighting popup.
        string shown = game.Run("drag 1 1 -1 1");
        Assert.Contains("appeared Dove2(Clone)", shown);
        Assert.Contains("shown Panels.dogamPopupPanel", shown);
        Assert.Empty(Tier(game, 1));
        Near(-1, 1, Assert.Single(Tier(game, 2)).transform);
        Assert.Equal(0, ObscuredPrefs.GetInt("DOVE1", 0));
        Assert.Equal(1, ObscuredPrefs.GetInt("DOVE2", 0));
        Assert.True(ObscuredPrefs.GetBool("BOOLDOVE2", false));
        // Two doves became one, so the counts move to DOVE1 0 and DOVE2 1, and the village text
        // reads "1 / 5".
        Assert.Equal("1 / 5", prefs.doveCountTxt.text);
        // TROMIXCOUNT records one merge.
        Assert.Equal(1, ObscuredPrefs.GetInt("TROMIXCOUNT", 0));
    }

    [Fact]
    public void DropsThatDoNotMergeKeepTheirSpotAcrossReloads()
    {
        // The folder is read outside the first using block so that the reload can find the saves
        // after the first Game is disposed.
        string folder;
        using (Game game = new Game(seed: () =>
        {
            Doves(1, (1f, 2f), (-1f, 2f));
            Doves(2, (1f, -1f));
            Doves(60, (1f, -3f), (-1f, -3f));
        }))
        {
            folder = game.Folder;
            game.Run("drag 1 2 0.5 -1");       // onto another tier
            game.Run("drag -1 -3 1 -3");       // the top tier never merges
            game.Run("Prefs.PlusOnOff");
            game.Run("drag -1 2 0.5 -1");      // merging switched off
            // No tier-1 dove is still marked as touched once its drag has ended.
            Assert.All(Tier(game, 1), d => Assert.False(d.GetComponent<DoveEat>().isTouch));
            Assert.Equal(2, Tier(game, 1).Length);
            Assert.Single(Tier(game, 2));
            Assert.Equal(2, Tier(game, 60).Length);
        }
        using Game again = new Game(folder: folder);
        // Both tier-1 doves now lie at (0.5, -1): the first drag moved one of them there, and the
        // third moved the other there too, because merging was off.
        Assert.All(Tier(again, 1), d => Near(0.5f, -1, d.transform));
        // The top-tier dove that was dragged onto the other kept its new spot at (1, -3), so after
        // the reload both stand there.
        Assert.All(Tier(again, 60), d => Near(1, -3, d.transform));
        // The merge switch's off state is saved along with the spots.
        Assert.False(again.Get<Prefs>().isPlusOnOff);
    }

    [Fact]
    public void HamsterMagicSkipsATierOnlyOnceTheTierAfterNextIsKnown()
    {
        using Game game = new Game(seed: () =>
        {
            ObscuredPrefs.SetBool("ISFIREDOVE", true);
            ObscuredPrefs.SetInt("FIREDOVEPRECENT", 101);
            Doves(1, (1f, 2f), (-1f, 2f), (1f, -2f), (-1f, -2f));
        });
        Animator magic = game.Get<DoveMove>().magicAni;
        game.Run("drag 1 2 -1 2");
        Assert.Single(Tier(game, 2));
        // Tier 3 is not yet in the book, so this merge gives a plain tier-2 dove and sets no magic
        // trigger.
        Assert.Null(magic.lastTrigger);

        ObscuredPrefs.SetBool("BOOLDOVE3", true);
        game.Run("drag 1 -2 -1 -2");
        Assert.Single(Tier(game, 3));
        Assert.Single(Tier(game, 2));
        // Once BOOLDOVE3 is set, two tier-1 doves merge straight into tier 3 and fire "isMagic",
        // and the earlier tier-2 dove is left untouched.
        Assert.Equal("isMagic", magic.lastTrigger);
    }

    [Fact]
    public void MutantRollUnlocksItsTierOnceAndNeverRollsAgain()
    {
        using Game game = new Game();
        Prefs prefs = game.Get<Prefs>();
        DoveMove move = game.Get<DoveMove>();
        prefs.mutantPercent = 2;    // a roll of 0 or 1: one merge in two finds the mutant
        // Up to 60 tries, stopping as soon as MUTANTOPEN2 is set. At one chance in two per try,
        // missing all 60 has odds of 2^-60.
        for (int i = 0; i < 60 && !ObscuredPrefs.GetBool("MUTANTOPEN2", false); i++) move.NewDove(0, move.smoke, Vector2.zero);
        Assert.True(ObscuredPrefs.GetBool("MUTANTOPEN2", false));
        // Finding the mutant switches on ability slot 1.
        Assert.True(prefs.isAbility[1]);
        Assert.Equal(1, ObscuredPrefs.GetInt("GPGSMUTANT", 0));
        for (int i = 0; i < 20; i++) move.NewDove(0, move.smoke, Vector2.zero);
        // Twenty more merges leave GPGSMUTANT at 1, so the mutant is counted only once.
        Assert.Equal(1, ObscuredPrefs.GetInt("GPGSMUTANT", 0));
    }

    /// <summary>Taps the egg until it hatches; its reward either pays at once or waits in the
    /// ad popup, which is closed here.</summary>
    static void CrackEgg(Game game, Egg egg)
    {
        Vector3 p = egg.transform.position;
        // Invariant formatting keeps "." as the decimal point, so the coordinates survive any
        // culture setting.
        string tap = FormattableString.Invariant($"tap {p.x} {p.y}");
        // Every tap but the last moves the egg to sprite i, so an egg with N sprites takes N-1
        // cracking taps before the hatching tap.
        for (int i = 1; i < egg.eggImageArr.Length; i++)
        {
            game.Run(tap);
            Assert.Same(egg.eggImageArr[i], egg.GetComponent<SpriteRenderer>().sprite);
        }
        // The purses are read just before the hatching tap so the reward can be measured as a
        // difference.
        long coin = ObscuredPrefs.GetLong("COIN", 0);
        int dia = ObscuredPrefs.GetInt("DIA", 0);
        game.Run(tap);
        game.Run("wait 3");
        // If the reward waits in the ad popup, closing that popup ends the egg. Otherwise the
        // coins must have grown by exactly 10 or the diamonds must have risen.
        if (egg.popup.activeSelf) game.Run("Egg.PopupActive");
        else Assert.True(ObscuredPrefs.GetLong("COIN", 0) == coin + 10 || ObscuredPrefs.GetInt("DIA", 0) > dia);
        // In both cases the hatched egg is hidden.
        Assert.False(egg.gameObject.activeSelf);
    }

    [Fact]
    public void EggAppearsAfterItsCooldownAndCracksUnderTaps()
    {
        using Game game = new Game(seed: () =>
        {
            // Sets a 5 s egg cooldown for this test.
            ObscuredPrefs.SetInt("EGGCOOLTIME", 5);
            ObscuredPrefs.SetBool("BOOLDOVE1", true);
            ObscuredPrefs.SetBool("FOODAUTOONOFF", false);
        });
        Egg egg = game.Get<Egg>();
        Assert.DoesNotContain("EggIdle", game.Run("wait 4.5"));
        // The egg is absent at 4.5 s and shown by 6 s, bracketing the 5 s cooldown.
        Assert.Contains("shown EggIdle", game.Run("wait 1.5"));
        CrackEgg(game, egg);
        // TROEGG counts each hatched egg.
        Assert.Equal(1, ObscuredPrefs.GetInt("TROEGG", 0));

        // The next egg comes after another cooldown and answers taps again.
        game.Run("wait 6");
        // Six more seconds cover a second 5 s cooldown, so the egg is back.
        Assert.True(egg.gameObject.activeSelf);
        CrackEgg(game, egg);
        Assert.Equal(2, ObscuredPrefs.GetInt("TROEGG", 0));
    }

    [Fact]
    public void TitleFadesIntoTheLoadingSceneThenTheGame()
    {
        using Game game = new Game("TitleScene");
        // The title holds for more than 11 s without changing scene.
        Assert.DoesNotContain("scene:", game.Run("wait 11"));
        // Within the next 1.5 s the loading scene and then the game scene load, in that order.
        // "\r" is removed so the check also holds with Windows line endings.
        Assert.Contains("scene: LoadingScene\nscene: GameScene", game.Run("wait 1.5").Replace("\r", ""));
        // The game scene brings a live Prefs with it.
        Assert.NotNull(game.Get<Prefs>());
    }

    [Fact]
    public void LowerDovesAndEggsDrawInFront()
    {
        using Game game = new Game(seed: () =>
        {
            ObscuredPrefs.SetBool("MOVEONOFF", false);
            ObscuredPrefs.SetInt("EGGCOOLTIME", 1);
            Doves(1, (1f, 1.5f));
            Doves(2, (-1f, -2f));
        });
        game.Run("wait 0.1");
        // The sort order is -y × 100. A dove at y 1.5 gets -150 and one at y -2 gets 200, so the
        // lower dove draws in front.
        Assert.All(Tier(game, 1)[0].GetComponentsInChildren<SpriteRenderer>(), s => Assert.Equal(-150, s.sortingOrder));
        Assert.All(Tier(game, 2)[0].GetComponentsInChildren<SpriteRenderer>(), s => Assert.Equal(200, s.sortingOrder));
        game.Run("wait 2");
        Egg egg = game.Get<Egg>();
        // The egg follows the same rule, with 1 allowed either way for rounding.
        float front = -egg.transform.position.y * 100;
        Assert.InRange(egg.GetComponent<SpriteRenderer>().sortingOrder, front - 1, front + 1);
    }

    [Fact]
    public void ChestGaugeFillsAsItsCooldownRuns()
    {
        using Game game = new Game();
        game.Run("Item.Mimic");
        game.Run("wait 30.5");      // one tenth of the 300 s chest cooldown
        // 30.5 s of 300 s is about 0.102, which lies in the 0.09 to 0.11 range.
        Assert.InRange(game.Get<GageBar>().minicBar.fillAmount, 0.09f, 0.11f);
    }

    [Fact]
    public void AutoFeedingThrowsFoodEachRoundWhileSwitchedOn()
    {
        using Game game = new Game(seed: () =>
        {
            ObscuredPrefs.SetBool("eventdiafree100", false);
            ObscuredPrefs.SetInt("foodAutoPRICE", 1);   // bought once: a throw every 30 s
        });
        Prefs prefs = game.Get<Prefs>();
        FoodAuto auto = game.Get<FoodAuto>();
        game.Run("wait 15");
        // Halfway through the 30 s round, the gauge stands near 0.5.
        Assert.InRange(auto.foodAutoFilled.fillAmount, 0.4f, 0.6f);
        game.Run("wait 15.5");      // a round of 30 s ticks 31 times
        Assert.Equal("(5 / 5)", prefs.foodText.text);
        game.Run("wait 3");
        // The food text still reads 5 / 5 at 30.5 s, and three seconds later the throw has used
        // one, leaving 4 / 5.
        Assert.Equal("(4 / 5)", prefs.foodText.text);

        game.Run("Prefs.FoodAutoOnOff");
        game.Run("wait 40");     // past the next round's throw and its hatch
        // Only the dove from the first round's food is counted, so switching auto feeding off
        // stopped the second round's throw.
        Assert.Equal(1, (int)prefs.doveCount);
    }

    [Fact]
    public void RotatorTurnsAboutYAtItsSpeed()
    {
        using Game game = new Game("MiniGameScene");
        ActRotatorExample rotator = new GameObject("rotator").AddComponent<ActRotatorExample>();
        // Sets a speed of 90 degrees per second about y.
        rotator.speed = 90f;
        float start = Time.time;
        game.Run("wait 2");
        // The y angle must equal 90 × the elapsed Time.time to one decimal place, for example 180
        // after a wait of 2 s.
        Assert.Equal(90f * (Time.time - start), rotator.transform.rotation.eulerAngles.y, 1);
    }
}
