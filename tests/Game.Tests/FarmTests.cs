/*
 * Checks the farm map's scarecrows, crow reminders, farm income, eggs, the install and invite
 * rewards and the banner scene. Each case builds a Play, writes PlayerPrefs through the helpers
 * before calling Start, drives the scene with text commands through Do, and then checks the logged
 * lines with Saw and the prefs left behind. PlayerPrefs is shared global state, so each case sets
 * every key it relies on before Start. Times are stored as absolute millisecond strings relative
 * to Play.Now, so At and Left let a case put a deadline in the past or the future and measure what
 * the game wrote back.
 */
using System;
using System.Collections;
using StandIns;
using UnityEngine;
using Xunit;

public class FarmTests
{
    /// <summary>
    /// Prefix of the logged line for the error label; a case appends the expected message to it.
    /// </summary>
    const string Error = "text TextError: ";
    /// <summary>
    /// Prefix of the logged line for the farm income label, which shows either the ready text or
    /// the countdown.
    /// </summary>
    const string Income = "text Khane/1/7/1/0: ";
    /// <summary>
    /// One hour in the millisecond units that Play.Now returns, as the 48 * Hour ranges below
    /// confirm.
    /// </summary>
    const long Hour = 3600000;

    // Prefs of a player past the tutorial's scarecrow step, opening in the house or the fields.
    static Play Farm(bool house, int season = 3, int help = 14)
    {
        Play p = new Play();
        PlayerPrefs.SetInt("OpnMp", house ? 0 : 1);
        PlayerPrefs.SetInt("HYOhpNmzz", help);
        // Both season keys get the same value so the launch does not treat a season as just
        // finished; the map launch cases set them apart to trigger that path.
        PlayerPrefs.SetInt("qWhfs", season);
        PlayerPrefs.SetInt("qWhbeffs", season);
        // Marks the opening as done, so Start does not begin at the very first launch.
        PlayerPrefs.SetInt("XCkfrt", 1);
        return p;
    }

    static void At(string key, long fromNow)
    {
        // Writes an absolute deadline fromNow milliseconds after now, so a negative value puts it
        // in the past; for example, -5 * Hour - 1000 makes the income 5 hours and 1 second
        // overdue.
        PlayerPrefs.SetString(key, (Play.Now() + fromNow).ToString());
    }

    static long Left(string key)
    {
        // Returns the milliseconds remaining until the stored time, or a negative number once it
        // has passed; the key must already have been written, either by At or by the game.
        return long.Parse(PlayerPrefs.GetString(key)) - Play.Now();
    }

    static void Set(string key, int value)
    {
        // These keys are kept in MenuButtonScript's encoded form, so writing a plain int here
        // would not be read as the intended value.
        PlayerPrefs.SetString(key, MenuButtonScript.encode(value.ToString()));
    }

    static string Get(string key)
    {
        // Decodes the stored value, falling back to a fixed encoded default when the game never
        // wrote the key.
        return MenuButtonScript.decode(PlayerPrefs.GetString(key, "MA=="));
    }

    [Fact]
    public void AnOwnedScarecrowIsSelectedAndStandsForTwoDays()
    {
        Play p = Farm(false);
        Set("BnGdOnH", 1);
        Set("SnQrThrH", 1);
        Set("FGoMrSl", 1);
        p.Start("Mp");
        p.Do("click OpenMtrDlg");
        Assert.True(p.Saw("show Canvas/1"));
        Assert.True(p.Saw("text Canvas/1/0/1/1: " + Play.Fa("انتخاب شده")));
        Assert.True(p.Saw("text Canvas/1/0/3/1: " + Play.Fa("انتخاب")));
        // Choosing scarecrow 3 stores 3 as the selection, sets KwKggSw to 1 and sets a deadline 48
        // hours ahead; the lower bound leaves 5 s for time that passes between the click and the
        // check.
        p.Do("click SlctMt 3");
        Assert.Equal("3", Get("FGoMrSl"));
        Assert.Equal(1, PlayerPrefs.GetInt("KwKggSw"));
        Assert.InRange(Left("MtRmPO"), 48 * Hour - 5000, 48 * Hour);
        Assert.True(p.Saw("hide Canvas/1"));
        // Scarecrow 3 stands as child 2, one below its number; the crow group 0 is hidden.
        Assert.True(p.Saw("hide MatrGrp/0"));
        Assert.True(p.Saw("show MatrGrp/2"));
        Assert.True(p.Saw("show MatrGrp/6"));

        // Scarecrows 2 and 4 stand as children 1 and 3, on selection and at the next launch.
        Set("DmYsTwH", 1);
        p.Start("Mp");
        p.Do("click OpenMtrDlg", "click SlctMt 2");
        Assert.True(p.Saw("show MatrGrp/1"));
        // Clearing the log makes the next Saw see only what the relaunch printed.
        p.lines.Clear();
        Set("FGoMrSl", 4);
        p.Start("Mp");
        Assert.True(p.Saw("show MatrGrp/3"));
    }

    [Fact]
    public void ALockedScarecrowShowsItsOfferByLeagueAndTheCloseButtonsDismissIt()
    {
        // Tutorial step 11 comes before the scarecrows.
        Play p = Farm(false, 3, 11).Start("Mp");
        // At help step 11 the dialog stays shut.
        p.Do("click OpenMtrDlg");
        Assert.False(p.Saw("show Canvas/1"));

        p = Farm(false);
        // A stored score of 210 is league 2 (the score is 10 above what is shown).
        Set("uHnScll", 210);
        p.Start("Mp");
        p.Do("click OpenMtrDlg", "click SlctMt 5");
        // Scarecrow 5 is offered only from league 4, so league 2 gets the error text instead of
        // the offer panel.
        Assert.True(p.Saw(Error + Play.Fa("این مترسک در سطح «4»\nقابل انتخاب هست!")));
        Assert.False(p.Saw("show Canvas/1/3"));
        p.Do("click SlctMt 4");
        Assert.True(p.Saw("show Canvas/1/3/3/2"));
        // ClsMt closes only the offer panel and keeps the dialog open, while ClsMtShp below closes
        // the whole dialog.
        p.Do("click ClsMt");
        Assert.True(p.Saw("hide Canvas/1/3"));
        Assert.False(p.Saw("hide Canvas/1"));
        p.Do("click SlctMt 3");
        Assert.True(p.Saw("show Canvas/1/3/2/1"));
        p.Do("click ClsMtShp");
        Assert.True(p.Saw("hide Canvas/1"));
        // Viewing offers never changes the selection.
        Assert.Equal("0", Get("FGoMrSl"));
    }

    [Fact]
    public void AScarecrowIsGivenFreeOrForThreeHundredShownCoins()
    {
        // Stored coins are 10 above the shown ones: 610 stored buys two and leaves 0 shown.
        Play p = Farm(false);
        Play.SetCoins(610);
        p.Start("Mp");
        // Scarecrow 51 is free: it is owned and selected at once, and the coins stay at 610.
        p.Do("click OpenMtrDlg", "click GetMrk 51");
        Assert.Equal("1", Get("TbHmFvvH"));
        Assert.Equal("5", Get("FGoMrSl"));
        Assert.Equal(610, Play.Coins());
        // Scarecrows 22 and 32 cost 300 stored coins each: 610 - 600 = 10 stored, and SrvMTR
        // counts the 2 purchases.
        p.Do("click OpenMtrDlg", "click GetMrk 22", "click OpenMtrDlg", "click GetMrk 32");
        Assert.Equal(10, Play.Coins());
        Assert.Equal(0, PlayerPrefs.GetInt("lxRvClFk"));
        Assert.Equal(2, PlayerPrefs.GetInt("SrvMTR"));
        Assert.Equal("1", Get("DmYsTwH"));
        Assert.Equal("3", Get("FGoMrSl"));

        p = Farm(false);
        // 309 stored shows as 299, below the 300 price, so the error text and the shop SS appear
        // and nothing is spent or owned.
        Play.SetCoins(309);
        p.Start("Mp");
        p.Do("click OpenMtrDlg", "click GetMrk 22");
        Assert.True(p.Saw(Error + Play.Fa("سکه کافی ندارید!")));
        Assert.True(p.Saw("show SS"));
        Assert.Equal(309, Play.Coins());
        Assert.Equal("0", Get("DmYsTwH"));
    }

    // Goes down from the house to the fields, where the reminder deadline is checked.
    static Play ToFields(long deadline, int scarecrow)
    {
        Play p = Farm(true);
        At("MtRmPO", deadline);
        Set("FGoMrSl", scarecrow);
        p.Start("Mp");
        // After the fixed 2.6 s, the loop allows up to 20 more steps of 0.2 s (4 s in all) for the
        // camera to reach the fields before the assertion fails.
        p.Do("click SetState 0", "click mveDown2", "wait 2.6");
        for (int i = 0; i < 20 && !p.Saw("hide Khane"); i++)
        {
            p.Do("wait 0.2");
        }
        Assert.True(p.Saw("hide Khane"));
        return p;
    }

    [Fact]
    public void CrowsComeBackOnceTheScarecrowDeadlineHasPassed()
    {
        string text = "text Sahne/4/0: ";
        // A deadline 60 s away brings no crow message and stays in place; it only shrinks by the
        // simulated time the descent took.
        Play p = ToFields(60000, 0);
        Assert.False(p.Saw("show Sahne/4"));
        Assert.InRange(Left("MtRmPO"), 50000, 60000);

        // With the deadline passed and no scarecrow (0), the crow message and MatrGrp/5 appear,
        // KwKggSw becomes 0 and the next reminder is set 24 hours out.
        p = ToFields(-1000, 0);
        Assert.True(p.Saw(text + Play.Fa("کلاغ ها به مزرعه حمله\nمیکنن و محصولات ما\nرو میخورن وقتشه یه\nمترسک بذاریم")));
        Assert.True(p.Saw("show MatrGrp/5"));
        Assert.Equal(0, PlayerPrefs.GetInt("KwKggSw"));
        Assert.InRange(Left("MtRmPO"), 24 * Hour - 5000, 24 * Hour);
        // Opening the scarecrow dialog also dismisses the help bubble.
        p.Do("click OpenMtrDlg");
        Assert.True(p.Saw("hide Sahne/4"));
        Assert.True(p.Saw("show Canvas/1"));

        // With scarecrow 3 standing, a passed deadline gives a different message and a 48-hour
        // renewal instead of 24.
        p = ToFields(-1000, 3);
        Assert.True(p.Saw(text + Play.Fa("کلاغ ها دیگه از این\nمترسک نمی ترسن و به\nمزرعه حمله میکنن وقتشه\nمترسک رو عوض کنیم")));
        Assert.InRange(Left("MtRmPO"), 48 * Hour - 5000, 48 * Hour);
    }

    static string Countdown(int hours, int minutes)
    {
        // Mirrors the label's own layout: minutes and then hours, with only the Persian words
        // shaped through faConvert and the numbers appended raw.
        return Income + "دقیقه ".faConvert() + minutes + "ساعت  ".faConvert() + hours;
    }

    [Fact]
    public void TheFarmPaysTheVillageHelpAndTheSeasonIncomeOncePerPeriod()
    {
        Play p = Farm(true, 2);
        // Puts the last payout 5 hours and 1 second back, which is just past the 5-hour period for
        // low balances.
        At("BrThDy", -5 * Hour - 1000);
        At("PLYdy", 0);
        p.Start("Mp");
        p.Do("click SetState 0");
        Assert.True(p.Saw(Income + Play.Fa("دریافت درآمد")));
        // Tapping the income decoration (100) opens the payout dialog, Canvas/14.
        p.Do("click dcorClick 100");
        Assert.True(p.Saw("show Canvas/14"));
        Assert.True(p.Saw("text Canvas/14/1/2: " + Play.Fa("کمک اهالی روستا 20  : سکه ")));
        Assert.True(p.Saw("show Canvas/14/1/4/1/0"));
        Assert.True(p.Saw("text Canvas/14/1/6: " + Play.Fa("مجموع  22 = ")));
        // The default 70 stored coins plus the total of 22 (20 village help and 2 season income)
        // gives 92, and the period restarts from now.
        Assert.Equal(92, Play.Coins());
        Assert.InRange(Left("BrThDy"), -5000, 0);
        p.Do("click ContinWht");
        // Right after a payout a 5-hour period shows as 4 h 59 m.
        Assert.True(p.Saw(Countdown(4, 59)));
    }

    [Fact]
    public void TheIncomePeriodIsFiveHoursBelowThreeHundredStoredCoinsAndFifteenFromThere()
    {
        Play p = Farm(true);
        // 299 stored is still under the threshold, so 6 hours past is enough to make the income
        // ready.
        Play.SetCoins(299);
        At("BrThDy", -6 * Hour);
        p.Start("Mp");
        p.Do("click SetState 0");
        Assert.True(p.Saw(Income + Play.Fa("دریافت درآمد")));

        p = Farm(true);
        Play.SetCoins(300);
        At("BrThDy", -6 * Hour);
        p.Start("Mp");
        p.Do("click SetState 0", "click dcorClick 100");
        // At 300 stored the period is 15 hours; 6 have passed, so 9 remain, shown as 8 h 59 m, and
        // the tap shows the decoration message instead of paying.
        Assert.True(p.Saw(Countdown(8, 59)));
        Assert.True(p.Saw("text Sahne/6: " + Play.Fa("هر 5 ساعت از مزرعه سکه بگیر!")));
        Assert.False(p.Saw("show Canvas/14"));
        Assert.Equal(300, Play.Coins());
    }

    [Fact]
    public void CrowsWithholdTheSeasonIncomeAndAnEggPaysOncePerVisit()
    {
        Play p = Farm(true, 4);
        // KwKggSw 0 means crows, so the payout shows the crow text, no help line and pays nothing:
        // the coins stay at 70.
        PlayerPrefs.SetInt("KwKggSw", 0);
        At("BrThDy", -5 * Hour - 1000);
        p.Start("Mp");
        p.Do("click SetState 0", "click dcorClick 100");
        Assert.True(p.Saw("text Canvas/14/1/5: " + Play.Fa("کلاغ ها محصولات رو خراب کردن! مترسک رو عوض کن")));
        Assert.True(p.Saw("show Canvas/14/1/4/3/1"));
        Assert.False(p.Saw("show Canvas/14/1/2"));
        Assert.Equal(70, Play.Coins());
        // The egg is tapped twice but pays 20 only once (70 + 20 = 90), and KKDDeg records that it
        // was opened.
        p.Do("click OpnEg Canvas/14/1/3/0", "click OpnEg Canvas/14/1/3/0");
        Assert.True(p.Saw("text Canvas/14/1/3/0: " + Play.Fa("20 سکه ")));
        Assert.True(p.Saw("text Canvas/14/1/6: " + Play.Fa("مجموع  20 = ")));
        Assert.Equal(90, Play.Coins());
        Assert.Equal(1, PlayerPrefs.GetInt("KKDDeg"));

        p = Farm(true, 4);
        // With KKDDeg preset to 5 the egg pays 30, taking 70 to 100, even without the payout
        // dialog open.
        PlayerPrefs.SetInt("KKDDeg", 5);
        p.Start("Mp");
        p.Do("click OpnEg Canvas/14/1/3/0");
        Assert.Equal(100, Play.Coins());

        p = Farm(true, 3);
        p.Start("Mp");
        // In season 3 the egg pays nothing and never writes KKDDeg.
        p.Do("click OpnEg Canvas/14/1/3/0");
        Assert.Equal(70, Play.Coins());
        Assert.False(PlayerPrefs.HasKey("KKDDeg"));
    }

    [Fact]
    public void ContinuingAnInstallRewardShowsTheInviteRewardThatWaitedBehindIt()
    {
        // The first launch creates this player's code in HDmDv; a second player, with a different
        // androidId, then enters it through Canvas/13/5 and Dvpst.
        Play p = new Play().Start("Mp");
        p.Do("wait 0.1");
        string friend = PlayerPrefs.GetString("HDmDv");
        PlayerPrefs.DeleteAll();
        Phone.androidId = "bbbb1111bbbb1111";
        p.Start("Mp");
        p.Do("wait 0.1", "type Canvas/13/5 " + friend, "click Dvpst", "wait 0.1");

        // The prefs are wiped again, keeping only the code, so the next launch sees the install
        // and the pending invite together.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("HDmDv", friend);
        PlayerPrefs.SetInt("XCkfrt", 1);
        PlayerPrefs.SetInt("OpnMp", 1);
        p.Do("install ir.bririvan.choopan");
        p.lines.Clear();
        p.Start("Mp");
        p.Do("wait 0.1");
        Assert.True(p.Saw("text Canvas/4/1/0: " + Play.Fa(" +50 سکه جایزه نصب\nبازی چوپان")));
        string invite = "text Canvas/4/1/0: " + Play.Fa("60 سکه جایزه برای دعوت\nاز دوستتون دریافت کردید");
        Assert.False(p.Saw(invite));
        // The install reward of 50 is paid first (70 + 50 = 120), while the invite waits behind
        // its dialog.
        Assert.Equal(120, Play.Coins());
        p.Do("click ContinWht");
        Assert.True(p.Saw(invite));
        // Continuing pays and shows the invite's 60 (120 + 60 = 180), and SrvCCdv records 60.
        Assert.Equal(180, Play.Coins());
        Assert.Equal(60, PlayerPrefs.GetInt("SrvCCdv"));
        p.lines.Clear();
        p.Do("click ContinWht");
        // The second Continue only hides the dialog: no further text and no coins.
        Assert.Equal(new[] { "hide Canvas/4" }, p.lines.FindAll(l => l.Contains("Canvas/4")).ToArray());
        Assert.Equal(180, Play.Coins());
    }

    static Play Ads(int next, int door)
    {
        Play p = new Play();
        // UXnmAsh is the next banner index and WwOpnD is the door counter; both are read when the
        // banner scene starts.
        PlayerPrefs.SetInt("UXnmAsh", next);
        PlayerPrefs.SetInt("WwOpnD", door);
        return p;
    }

    [Fact]
    public void TheBannerSceneShowsTheNextAppNotInstalledAndItsButtonOpensTheStore()
    {
        Play p = Ads(1, 5);
        // Entries 1 and 2 are flagged, so the scene passes over them, shows 3 and stores 4 as the
        // next index.
        PlayerPrefs.SetInt("ZappinsFt1", 1);
        PlayerPrefs.SetInt("ZappinsFt2", 2);
        p.Start("Ads");
        Assert.True(p.Saw("show Adlist/3"));
        Assert.True(p.Saw("show uiBt/4"));
        Assert.Equal(4, PlayerPrefs.GetInt("UXnmAsh"));
        p.Do("click uiBt/2");
        Assert.True(p.Saw("url https://cafebazaar.ir/app/ir.bririvan.choopan/?l=fa"));
        // Only the store button counts a visit in SrvBnr.
        Assert.Equal(1, PlayerPrefs.GetInt("SrvBnr"));
        p.Do("click back");
        // Back closes door Canvas/2 and loads Mp after about 1.2 s.
        Assert.True(p.Saw("trigger Canvas/2 CloseDoor"));
        p.Do("wait 1.2");
        Assert.True(p.Saw("scene Mp"));
    }

    [Fact]
    public void TheLastBannerOpensItsWebAddressAndEveryFourthDoorWaitsLonger()
    {
        Play p = Ads(6, 4).Start("Ads");
        Assert.True(p.Saw("show Adlist/6"));
        // Index 6 is the last one, so the next index wraps to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("UXnmAsh"));
        p.Do("click uiBt/3");
        Assert.True(p.Saw("url https://www.instagram.com/bririvan_app/"));
        Assert.False(PlayerPrefs.HasKey("SrvBnr"));
        // A door counter of 4 picks the slower door, Canvas/1, which has not yet loaded Mp at 1.2
        // s but has by 1.7 s.
        p.Do("click back", "wait 1.2");
        Assert.True(p.Saw("trigger Canvas/1 CloseDoor"));
        Assert.False(p.Saw("scene Mp"));
        p.Do("wait 0.5");
        Assert.True(p.Saw("scene Mp"));
    }
}
