/*
 * Checks how the map scene opens: the first and later launches, the tutorial help steps, a
 * finished season, the camera moving between house and fields, decoration messages, the debug
 * buttons and the games button. Launch writes the player's prefs and starts Mp; the cases then
 * send commands and poll with WaitFor, because the camera moves and builds take frames. NoErrors
 * fails a case if any line starting with "error " was logged. Camera height tells the two views
 * apart: 0 for the house and -12.8 for the fields.
 */
using StandIns;
using UnityEngine;
using Xunit;

public class MapLaunchTests
{
    /// <summary>
    /// Prefix of the help bubble's text line.
    /// </summary>
    const string Help = "text Sahne/4/0: ";
    /// <summary>
    /// Prefix of the decoration message's text line.
    /// </summary>
    const string Decor = "text Sahne/6: ";
    // The house's opening hands over 4.4 s after launch.
    const string Opening = "wait 4.6";

    static Play Launch(bool fields, int help, params (string key, int value)[] prefs)
    {
        Play p = new Play();
        // The extra prefs are written first, so the fixed keys below win if a caller passes the
        // same key.
        foreach ((string key, int value) in prefs)
        {
            PlayerPrefs.SetInt(key, value);
        }
        PlayerPrefs.SetInt("XCkfrt", 1);
        PlayerPrefs.SetInt("HYOhpNmzz", help);
        PlayerPrefs.SetInt("OpnMp", fields ? 1 : 0);
        return p.Start("Mp");
    }

    // Runs frames until the line is printed; a camera move takes about 86 frames.
    static void WaitFor(Play p, string line, float most = 8)
    {
        // Polls in 0.1 s steps for at most most seconds; the assertion message names the missing
        // line.
        for (float t = 0; t < most && !p.Saw(line); t += 0.1f)
        {
            p.Do("wait 0.1");
        }
        Assert.True(p.Saw(line), line);
    }

    static void NoErrors(Play p)
    {
        // Any line logged as an error fails the case, even when the other checks pass.
        Assert.DoesNotContain(p.lines, l => l.StartsWith("error "));
    }

    [Fact]
    public void LaunchOpensTheHouseAtSunriseWithTheInviteThenTheTutorialAndOnRequestTheFields()
    {
        // A fresh first launch opens the house at sunrise, and the invite dialog Canvas/13 appears
        // only after the opening with no help bubble.
        Play p = new Play().Start("Mp");
        Assert.True(p.Saw("hide Zamin"));
        Assert.True(p.Saw("trigger Sahne SunShine"));
        Assert.True(p.Saw("trigger Mn PrSobh"));
        Assert.True(p.Saw("sound 5"));
        p.Do(Opening);
        Assert.True(p.Saw("show Canvas/13"));
        Assert.DoesNotContain(p.lines, l => l.StartsWith(Help));

        p.lines.Clear();
        // Prefs survive the restart, so the second launch shows the first help text instead of the
        // invite.
        p.Start("Mp");
        p.Do(Opening);
        Assert.True(p.Saw(Help + Play.Fa("سلام به روستای من خوش\nآمدید، من مراد هستم و\nتوی این چادر زندگی\nمیکنم")));
        Assert.False(p.Saw("show Canvas/13"));

        // OpnMp 1 opens straight in the fields at camera height -12.8 without the sunrise, and is
        // reset to 0 so the launch after it returns to the house.
        PlayerPrefs.SetInt("OpnMp", 1);
        p.lines.Clear();
        p.Start("Mp");
        Assert.True(p.Saw("hide Khane"));
        Assert.False(p.Saw("trigger Sahne SunShine"));
        Assert.Equal(-12.8f, Engine.Find("Main Camera").transform.position.y);
        Assert.Equal(0, PlayerPrefs.GetInt("OpnMp"));
        p.lines.Clear();
        p.Start("Mp");
        Assert.True(p.Saw("trigger Sahne SunShine"));
        NoErrors(p);
    }

    [Fact]
    public void ClosingTheHelpWalksStepsZeroToEightAndStepNinePlantsTheFirstSeedInTheFields()
    {
        Play p = Launch(false, 0);
        p.Do(Opening);
        // Each close advances the help step by one, from 0 to 8, so 9 help texts are logged in
        // total.
        for (int step = 1; step <= 8; step++)
        {
            p.Do("click CloseHlpBtn");
            Assert.Equal(step, PlayerPrefs.GetInt("HYOhpNmzz"));
        }
        Assert.Equal(9, p.lines.FindAll(l => l.StartsWith(Help)).Count);
        Assert.EndsWith(Play.Fa("چاره ای نداریم، قبوله!\nبیاید شروع کنیم"), p.lines.FindLast(l => l.StartsWith(Help)));
        p.lines.Clear();
        // Closing at step 8 stores 9, hides the bubble and shows no new text.
        p.Do("click CloseHlpBtn");
        Assert.Equal(9, PlayerPrefs.GetInt("HYOhpNmzz"));
        Assert.True(p.Saw("hide Sahne/4"));
        Assert.DoesNotContain(p.lines, l => l.StartsWith(Help));

        p.Do("click mveDown2");
        WaitFor(p, "hide Khane");
        Assert.True(p.Saw(Help + Play.Fa("اینجا زمین من هست\nیکی از هم ولایتی ها\nیه بذر بهم داد تا بتونم\nکار رو شروع کنم")));
        // The first seed is planted only after a delay, within 2.5 s of arriving in the fields.
        Assert.False(p.Saw("trigger Giyahan/0 KashtRun"));
        WaitFor(p, "trigger Giyahan/0 KashtRun", 2.5f);
        Assert.True(p.Saw("show Giyahan/0/2"));
        Assert.True(p.Saw("sound 7"));
        NoErrors(p);
    }

    [Fact]
    public void AFinishedSeasonOpensTheFieldsWithTheNewPlantAndBuildsTheFlaggedScarecrow()
    {
        // qWhfs 2 ahead of qWhbeffs 1 marks a finished season, and ItFrGl0 1 marks the scarecrow
        // as flagged to build.
        Play p = Launch(false, 12, ("qWhfs", 2), ("qWhbeffs", 1), ("ItFrGl0", 1));
        Assert.True(p.Saw("hide Khane"));
        Assert.True(p.Saw("show Zamin/1"));
        Assert.True(p.Saw("text TxtWinBazr: " + Play.Fa("شگفت آوره   ! تونستیم از\nفروش " + "بادمجان" + " ،بذر جدید\nو " + "پارچه" + " بخریم ")));
        Assert.True(p.Saw("sound 6"));
        // The launch catches qWhbeffs up to 2, so the relaunch below does not repeat the win
        // screen.
        Assert.Equal(2, PlayerPrefs.GetInt("qWhbeffs"));

        p.Do("click showGiah");
        Assert.True(p.Saw("show Giyahan/2"));
        Assert.True(p.Saw("trigger Giyahan/2 KashtRun"));
        Assert.True(p.Saw("hide GiyahOver"));
        Assert.Equal(1, PlayerPrefs.GetInt("ItFrGl0"));
        WaitFor(p, "show Sahne/5/1/2/0");
        Assert.True(p.Saw("hide Zamin/1"));
        // The flag goes from 1 to 2 once the build panel shows, so the scarecrow is not built
        // twice.
        Assert.Equal(2, PlayerPrefs.GetInt("ItFrGl0"));
        WaitFor(p, "hide Sahne/5", 5);
        // After the build the scarecrow dialog and its help appear while the view stays in the
        // fields.
        Assert.True(p.Saw("show Canvas/1"));
        Assert.True(p.Saw(Help + Play.Fa("حالا با لمس دکمه انتخاب\nمترسک اول رو انتخاب\nکن ... ")));
        Assert.False(p.Saw("show Khane"));

        p.lines.Clear();
        p.Start("Mp");
        Assert.False(p.Saw("show Zamin/1"));
        Assert.DoesNotContain(p.lines, l => l.StartsWith("text TxtWinBazr"));
        NoErrors(p);
    }

    [Fact]
    public void AHouseDecorationIsBuiltOnceTheCameraIsBackUp()
    {
        Play p = Launch(false, 13, ("qWhfs", 4), ("qWhbeffs", 3), ("ItFrGl1", 1));
        p.Do("click showGiah");
        WaitFor(p, "hide Zamin", 11);
        // The camera must be back in the house before the build panel Sahne/5 opens.
        Assert.True(p.lines.IndexOf("hide Zamin") < p.lines.IndexOf("show Sahne/5"));
        Assert.Equal(2, PlayerPrefs.GetInt("ItFrGl1"));
        WaitFor(p, "show Khane/0/4", 3);
        Assert.True(p.Saw("show Sahne/5/1/2/1"));
        NoErrors(p);
    }

    [Fact]
    public void TheCameraGoesDownAndBackUpAndEscapeInTheHouseAsksToExit()
    {
        Play p = Launch(false, 13);
        p.Do("click SetState 0", "click mveDown2");
        Assert.True(p.Saw("show Zamin"));
        WaitFor(p, "hide Khane");
        Assert.Equal(-12.8f, Engine.Find("Main Camera").transform.position.y);
        p.lines.Clear();
        // Escape in the fields goes back up to the house and does not offer to exit.
        p.Do("key Escape");
        Assert.True(p.Saw("show Khane"));
        Assert.True(p.Saw("trigger Mn PrBil"));
        WaitFor(p, "hide Zamin");
        Assert.Equal(0f, Engine.Find("Main Camera").transform.position.y);
        Assert.False(p.Saw("show ExitDialog"));

        p.lines.Clear();
        // Escape in the house opens ExitDialog, and while it is open mveDown2 does not move the
        // camera.
        p.Do("key Escape", "click mveDown2");
        Assert.True(p.Saw("show ExitDialog"));
        Assert.False(p.Saw("show Zamin"));
        p.Do("click ExitGame");
        Assert.True(p.Saw("quit"));
        NoErrors(p);
    }

    [Fact]
    public void ADecorationsMessageNamesTheSeasonItOpensIn()
    {
        Play p = Launch(true, 13);
        p.Do("click dcorClick 6");
        // A locked decoration's message names the season, here 6, given by the clicked number.
        Assert.True(p.Saw(Decor + Play.Fa("این آیتم در فصل  6 باز میشود")));
        Assert.True(p.Saw("trigger Sahne/6 RunScaleFade"));
        NoErrors(p);
    }

    [Fact]
    public void HouseDecorationsAndTheFarmIncomeShowTheirMessageInTheHouseAndNoneInADialog()
    {
        Play p = Launch(true, 13);
        Transform message = Engine.Find("Sahne/6").transform;
        p.Do("click dcorClick 10");
        // Decoration 10 is placed down in the fields at -12.8, while 8 and the farm income (100)
        // sit in the house at 0.
        Assert.Equal(-12.8f, message.position.y);
        p.Do("click dcorClick 8");
        Assert.Equal(0f, message.position.y);
        p.Do("click dcorClick 100");
        Assert.True(p.Saw(Decor + Play.Fa("هر 5 ساعت از مزرعه سکه بگیر!")));
        Assert.Equal(0f, message.position.y);

        p.lines.Clear();
        // In state 11 a decoration click shows no message and plays no sound.
        p.Do("click SetState 11", "click dcorClick 2");
        Assert.DoesNotContain(p.lines, l => l.StartsWith(Decor));
        Assert.False(p.Saw("sound 0"));
    }

    [Fact]
    public void TheDebugButtonsMoveTheSeasonLevelHelperAndStateAndClearThePrefs()
    {
        Play p = Launch(false, 13, ("qWhfs", 1), ("qWhbeffs", 1), ("yWhlv", 3));
        // Each levelup raises qWhfs; reaching season 2 sets ItFrGl0 to 1, but reaching 3 sets no
        // ItFrGl1.
        p.Do("click levelup");
        Assert.Equal(2, PlayerPrefs.GetInt("qWhfs"));
        Assert.Equal(1, PlayerPrefs.GetInt("ItFrGl0"));
        p.Do("click levelup");
        Assert.Equal(3, PlayerPrefs.GetInt("qWhfs"));
        Assert.False(PlayerPrefs.HasKey("ItFrGl1"));
        p.Do("click leveldown");
        Assert.Equal(2, PlayerPrefs.GetInt("yWhlv"));
        Assert.True(p.Saw("text TextLvl: " + Play.Fa("مرحله  2")));

        p.Do("click helperUp");
        // helperUp sets the helper, level, season and TUKmOn to fixed values regardless of where
        // they were.
        Assert.Equal(18, PlayerPrefs.GetInt("GYOhpNm"));
        Assert.Equal(4, PlayerPrefs.GetInt("yWhlv"));
        Assert.Equal(3, PlayerPrefs.GetInt("qWhfs"));
        Assert.Equal(1, PlayerPrefs.GetInt("TUKmOn"));
        p.Do("click gmBtnClik", "click gmBtnClik");
        Assert.Equal(2, PlayerPrefs.GetInt("SrvGmBt"));

        // Escape here does not offer to exit until SetState 0 puts the map in its base state.
        p.Do("key Escape");
        Assert.False(p.Saw("show ExitDialog"));
        p.Do("click SetState 0", "key Escape");
        Assert.True(p.Saw("show ExitDialog"));

        p.Do("click deletKey");
        Assert.Empty(PlayerPrefs.List());
        NoErrors(p);
    }

    [Fact]
    public void TheGamesButtonForgetsASocialClickSoLeavingPaysNothing()
    {
        Play p = Launch(true, 13);
        int coins = Play.Coins();
        // Tapping the games button after the social button forgets the social click, so the pause
        // and resume pay nothing and FGLtl is never written.
        p.Do("click TeleButton", "click gmBtnClik", "pause", "resume");
        Assert.Equal(coins, Play.Coins());
        Assert.False(PlayerPrefs.HasKey("FGLtl"));
        p.Do("click TeleButton", "pause", "resume");
        // A social click followed straight by pause and resume pays 17.
        Assert.Equal(coins + 17, Play.Coins());
    }
}
