/*
 * Checks the season panel on the fields map: entry prices, the coins check and the door and scene
 * load, the two timed challenges, the league board, the rating prompt and name entry. Map seeds a
 * player past the tutorial with a season, a level and stored coins, which are shown 10 lower; a
 * case adds its own prefs and then calls Start. Checks use both the logged lines and the live UI
 * components found through Engine.Find.
 */
using System;
using StandIns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapSeasonTests
{
    const string Error = "text TextError: ";
    /// <summary>
    /// The logged intent line that the rating action sends to the store app.
    /// </summary>
    const string Star = "intent action=android.intent.action.EDIT data=bazaar://details?id=com.example.app package=com.farsitel.bazaar";

    // The fields view past the tutorial, not yet started, so a test can add its own prefs.
    static Play Map(int season, int level = 0, int stored = 70)
    {
        Play p = new Play();
        PlayerPrefs.SetInt("OpnMp", 1);
        PlayerPrefs.SetInt("XCkfrt", 1);
        // Help step 20 is past the whole tutorial, so no help bubble blocks the map.
        PlayerPrefs.SetInt("HYOhpNmzz", 20);
        PlayerPrefs.SetInt("qWhfs", season);
        PlayerPrefs.SetInt("qWhbeffs", season);
        PlayerPrefs.SetInt("yWhlv", level);
        Play.SetCoins(stored);
        return p;
    }

    static int Count(Play p, string line)
    {
        // Counts exact matches only, so a line repeated by a second open or close is caught.
        return p.lines.FindAll(l => l == line).Count;
    }

    // Opens the challenges with their first starts the given minutes back.
    static void Challenges(Play p, long back1, long back2)
    {
        long now = Play.Now();
        // Start times are stored as absolute milliseconds, so minutes back are multiplied by
        // 60000.
        PlayerPrefs.SetString("QyZtmCh1", (now - back1 * 60000).ToString());
        PlayerPrefs.SetString("QyZtmCh2", (now - back2 * 60000).ToString());
        // The log is cleared so the challenge lines checked afterwards come only from this
        // opening.
        p.lines.Clear();
        p.Do("click SetState 0", "click ChlOpnnn");
    }

    // What a challenge shows: its label, its open mark and the time left as logged ("d0  h4  m29").
    static void Window(Play p, int ch, string label, bool open, string left)
    {
        Assert.Equal(Play.Fa(label), Engine.Find("Canvas/3/" + ch + "/3").GetComponent<Text>().text);
        Assert.Equal(open, Engine.Find("Canvas/3/" + ch + "/1").activeSelf);
        // The log uses the 1-based challenge number, so child 0 is matched against "log Ch1 :".
        Assert.Contains(p.lines, l => l.StartsWith("log Ch" + (ch + 1) + " :") && l.Contains(left));
    }

    [Fact]
    public void SeasonPanelShowsTheSeasonFillsTheSliderTurnsItsPagesAndCloses()
    {
        Play p = Map(1, 3).Start("Mp");
        // Season 1 at level 3 shows progress 3 / 10, because a season has (season + 1) * 5 levels,
        // and its price is 25.
        p.Do("click enterFsl 1", "wait 0.8");
        Assert.True(p.Saw("show Canvas/2"));
        Assert.True(p.Saw("text Canvas/2/1/0: " + Play.Fa("بادمجان")));
        Assert.True(p.Saw("text Canvas/2/2/4: " + Play.Fa("برای ساخت مترسک\nباید با فروش هویج،\nاز نجار چوب بگیریم و\nبا فروش بادمجان،\nاز خیاط پارچه بگیریم")));
        Assert.True(p.Saw("text Canvas/2/1/3: " + Play.Fa("3 / 10")));
        Assert.True(p.Saw("text Canvas/2/1/5: " + Play.Fa("ورودی 25 : سکه")));
        Slider slider = Engine.Find("Slider").GetComponent<Slider>();
        Assert.Equal(10, slider.maxValue);
        Assert.Equal(3, slider.value);
        // DcrName 1 turns to the decorations page and 0 turns back, each toggling the same two
        // children.
        p.Do("click DcrName 1");
        Assert.True(p.Saw("text Canvas/2/3/1/2: " + Play.Fa("مرغ دونی")));
        Assert.True(p.Saw("hide Canvas/2/2/1"));
        Assert.True(p.Saw("show Canvas/2/3/1/3"));
        p.Do("click DcrName 0");
        Assert.True(p.Saw("show Canvas/2/2/1"));
        Assert.True(p.Saw("hide Canvas/2/3/1/3"));
        p.Do("click clsFsl");
        Assert.True(p.Saw("hide Canvas/2"));
        // Escape closes the panel just like clsFsl, giving two hides in total.
        p.Do("click enterFsl 0", "key Escape");
        Assert.Equal(2, Count(p, "hide Canvas/2"));
        Assert.DoesNotContain(p.lines, l => l.StartsWith("error"));
    }

    [Fact]
    public void TheCurrentSeasonCosts20Then25Then30AndAnEarlierOneIsFreeWithAllItsLevelsDone()
    {
        // Seasons 0, 1 and 2 cost 20, 25 and 30; from season 2 on the price stays at 30.
        string[] price = { "20", "25", "30", "30", "30" };
        for (int season = 0; season < 5; season++)
        {
            Play p = Map(season, 2).Start("Mp");
            p.Do("click enterFsl " + season);
            Assert.True(p.Saw("text Canvas/2/1/5: " + Play.Fa("ورودی " + price[season] + " : سکه")));
            Assert.True(p.Saw("text Canvas/2/1/3: " + Play.Fa("2 / " + (season + 1) * 5)));
            if (season == 4)
            {
                // From season 4, the earlier season 3 is free and shows all 20 of its levels done
                // even at level 2.
                p.Do("click clsFsl", "click enterFsl 3");
                Assert.True(p.Saw("text Canvas/2/1/5: " + Play.Fa("ورودی : رایگان")));
                Assert.True(p.Saw("text Canvas/2/1/3: " + Play.Fa("20 / 20")));
            }
        }
    }

    [Fact]
    public void ASeasonPastTheLastOpensTheStorePageForTheNewVersion()
    {
        Play p = Map(19).Start("Mp");
        // A season past the last one, 19, opens the store page once instead of the panel.
        p.Do("click enterFsl 20");
        Assert.True(p.Saw(Error + Play.Fa("مشاهده نسخه جدید...")));
        Assert.True(p.Saw("url https://cafebazaar.ir/app/com.example.app/?l=fa"));
        Assert.False(p.Saw("show Canvas/2"));
        p.Do("click enterFsl 19");
        Assert.True(p.Saw("text Canvas/2/1/0: " + Play.Fa("کاهو")));
        Assert.Equal(1, Count(p, "url https://cafebazaar.ir/app/com.example.app/?l=fa"));
    }

    [Fact]
    public void EnteringPaysClosesTheDoorAndLoadsTheRiddlesOrWithTooFewCoinsOpensTheShop()
    {
        Play p = Map(0).Start("Mp");
        // Season 0 costs 20: 70 stored becomes 50. The door closes, the button turns off and
        // Scene1 loads, with HwLLch 0 marking a plain season run.
        p.Do("click enterFsl 0", "click enter 0", "wait 1.6");
        Assert.Equal(50, Play.Coins());
        Assert.Equal(40, PlayerPrefs.GetInt("lxRvClFk"));
        Assert.True(p.Saw("trigger Canvas/7 CloseDoor"));
        Assert.True(p.Saw("button Canvas/2/1/4 off"));
        Assert.True(p.Saw("scene Scene1"));
        Assert.Equal(0, PlayerPrefs.GetInt("HwLLch"));

        p = Map(0, 0, 29).Start("Mp");
        // 29 stored shows 19, under the price of 20, so the error text and the shop appear, the
        // shop showing the 19 coins.
        p.Do("click enterFsl 0", "click enter 0", "wait 0.1");
        Assert.True(p.Saw(Error + Play.Fa("سکه کافی ندارید!")));
        Assert.True(p.Saw("show SS"));
        Assert.True(p.Saw("text SS/1: " + Play.Fa("19")));
        Assert.Equal(29, Play.Coins());
        Assert.False(p.Saw("scene Scene1"));
    }

    [Fact]
    public void TheEntryNeedsItsPriceInShownCoinsOnlyFromTheOpenPanelAndAnEarlierSeasonNeedsNone()
    {
        // Stored 35 shows 25, the price of season 1.
        Play p = Map(1, 0, 35).Start("Mp");
        // Enter does nothing unless the season panel is open.
        p.Do("click enter 0", "wait 0.1");
        Assert.Equal(35, Play.Coins());
        Assert.False(p.Saw("show SS"));
        p.Do("click enterFsl 1", "click enter 0", "wait 1.6");
        Assert.Equal(10, Play.Coins());
        Assert.True(p.Saw("scene Scene1"));

        p = Map(1, 0, 10).Start("Mp");
        // Season 0 is earlier than season 1, so it is entered free even with 0 coins shown, and
        // aKaslfl stays 0.
        p.Do("click enterFsl 0", "click enter 0", "wait 1.6");
        Assert.Equal(10, Play.Coins());
        Assert.True(p.Saw("scene Scene1"));
        Assert.Equal(0, PlayerPrefs.GetInt("aKaslfl"));
    }

    [Fact]
    public void ChallengesShowWhenTheyOpenOrEndAndEnteringOnePays25()
    {
        Play p = Map(1);
        // The door counter goes to 4 on opening, and every fourth entry takes the slower door.
        PlayerPrefs.SetInt("WwOpnD", 3);
        p.Start("Mp");
        // Challenge 1 started 24 h 30 m ago and challenge 2 started 30 m ago; the challenge page
        // opens with both windows.
        Challenges(p, 24 * 60 + 30, 30);
        Assert.True(p.Saw("show Canvas/3"));
        Assert.True(p.Saw("text Canvas/3/5: " + Play.Fa("60")));
        // Challenge 1 waits 24 hours and then stays open 6, so 30 m into its open time it has 5 h
        // 29 m left; challenge 2 waits 2 hours, so 1 h 29 m remain.
        Window(p, 0, "پایان تا", true, "d0  h5  m29");
        Window(p, 1, "شروع تا", false, "d0  h1  m29");
        // A challenge costs 25 (70 to 45), sets HwLLch to 1 and uses the slower door, hence the
        // wait of 1.7 s.
        p.Do("click enter 1", "wait 1.7");
        Assert.True(p.Saw("trigger Canvas/6 CloseDoor"));
        Assert.Equal(45, Play.Coins());
        Assert.Equal(1, PlayerPrefs.GetInt("HwLLch"));
        Assert.True(p.Saw("scene Scene1"));
    }

    [Fact]
    public void TheFirstChallengeOpensSixHoursInThirtyAndTheSecondOneHourInThree()
    {
        Play p = Map(1).Start("Mp");
        p.Do("click ChlOpnnn");
        // With no start times stored, both challenges show a full wait: 1 day and 2 hours.
        Window(p, 0, "شروع تا", false, "d1  h0  m0");
        Window(p, 1, "شروع تا", false, "d0  h2  m0");
        // Challenge 1 runs 30-hour cycles, so 90 m into a new cycle leaves 22 h 29 m until it
        // opens; challenge 2 runs 3-hour cycles, so 150 m in means it is open with 29 m left.
        Challenges(p, 30 * 60 + 90, 3 * 60 + 150);
        Window(p, 0, "شروع تا", false, "d0  h22  m29");
        Window(p, 1, "پایان تا", true, "d0  h0  m29");
    }

    [Fact]
    public void AChallengeNeeds25ShownCoinsAndTheChallengesPage()
    {
        Play p = Map(1, 0, 35).Start("Mp");
        // Challenge entry is ignored until the challenges page is open.
        p.Do("click enter 1", "wait 0.1");
        Assert.Equal(35, Play.Coins());
        // 35 stored shows 25, just enough, leaving 10; 34 shows 24 and cannot enter.
        p.Do("click ChlOpnnn", "click enter 1", "wait 1.6");
        Assert.Equal(10, Play.Coins());
        Assert.True(p.Saw("scene Scene1"));

        p = Map(1, 0, 34).Start("Mp");
        p.Do("click ChlOpnnn", "click enter 1", "wait 1.6");
        Assert.Equal(34, Play.Coins());
        Assert.False(p.Saw("scene Scene1"));
    }

    [Fact]
    public void LeagueShowsScoreAndLeagueSwitchesBoardsAndAsksForARatingOnceAtSeasonOne()
    {
        Play p = Map(1);
        // Stored 260 shows a score of 250.
        PlayerPrefs.SetString("uHnScll", MenuButtonScript.encode("260"));
        p.Start("Mp");
        p.Do("click OpenLg");
        Assert.True(p.Saw("show Canvas/10"));
        Assert.True(p.Saw("text Canvas/10/0/4: " + Play.Fa("امتیاز شما250  :  ")));
        Assert.True(p.Saw("text Canvas/10/5/2/0: 250"));
        // The league strip is scrolled to the board for 250, and only that league's tile is white
        // while the one after it is grey.
        Assert.Equal(new Vector2(-476, 74.6f), Engine.Find("lgContain").GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(Color.white, Engine.Find("lgContain/2/0").GetComponent<Image>().color);
        Assert.Equal((Color)new Color32(86, 86, 86, 255), Engine.Find("lgContain/3/0").GetComponent<Image>().color);
        p.Do("click slctTab 1");
        Assert.True(p.Saw("show Canvas/10/5"));
        Assert.Equal(Color.white, Engine.Find("Canvas/10/3/1").GetComponent<Image>().color);
        p.Do("click slctTab 0");
        Assert.True(p.Saw("show Canvas/10/4"));
        Assert.True(p.Saw("hide Canvas/10/5"));
        Assert.Equal(Color.white, Engine.Find("Canvas/10/3/0").GetComponent<Image>().color);
        p.Do("click ClsLg");
        Assert.True(p.Saw("hide Canvas/10"));
        // Closing the league at season 1 shows the rating prompt once and sets strdlg to 1; the
        // later reopen and close do not show it again.
        Assert.True(p.Saw("show Canvas/5"));
        Assert.Equal(1, PlayerPrefs.GetInt("strdlg"));
        p.Do("click CloseStr", "click OpenLg", "click ClsLg");
        Assert.Equal(1, Count(p, "show Canvas/5"));
    }

    [Fact]
    public void TheLeagueStopsAtTheSixthAndNoRatingPromptComesAtSeasonTwo()
    {
        Play p = Map(2);
        PlayerPrefs.SetString("uHnScll", MenuButtonScript.encode("760"));
        p.Start("Mp");
        p.Do("click OpenLg");
        Assert.True(p.Saw("text Canvas/10/5/2/0: 750"));
        // A score of 750 scrolls to 238, the sixth league, which the strip does not pass.
        Assert.Equal(new Vector2(238, 74.6f), Engine.Find("lgContain").GetComponent<RectTransform>().anchoredPosition);
        p.Do("click ClsLg");
        // At season 2 the league close brings no prompt and leaves strdlg at 0.
        Assert.False(p.Saw("show Canvas/5"));
        Assert.Equal(0, PlayerPrefs.GetInt("strdlg"));
        Assert.DoesNotContain(p.lines, l => l.StartsWith("error"));
    }

    [Fact]
    public void TheRatingPromptClosesOrRatesAndTheStarButtonWorksOnlyOnTheMap()
    {
        Play p = Map(1).Start("Mp");
        // The star button does nothing while the prompt is open and rates only once the prompt is
        // closed.
        p.Do("click OpenLg", "click ClsLg", "click givStar");
        Assert.False(p.Saw(Star));
        p.Do("click CloseStr", "click givStar");
        Assert.True(p.Saw("hide Canvas/5"));
        Assert.True(p.Saw(Star));
        Assert.Equal(1, PlayerPrefs.GetInt("strdlg"));

        p = Map(1).Start("Mp");
        // Rating from the prompt hides it, sends the intent and sets strdlg to 5, and the league
        // still opens afterwards without a new prompt.
        p.Do("click OpenLg", "click ClsLg", "click StrClickd", "click OpenLg");
        Assert.True(p.Saw("hide Canvas/5"));
        Assert.True(p.Saw(Star));
        Assert.Equal(5, PlayerPrefs.GetInt("strdlg"));
        Assert.Equal(2, Count(p, "show Canvas/10"));
    }

    [Fact]
    public void ThePromptOverTheSeasonPanelHoldsItUntilClosed()
    {
        Play p = Map(2);
        // strdlg 1 at season 2 makes opening the season panel show the second prompt, which
        // advances strdlg to 2.
        PlayerPrefs.SetInt("strdlg", 1);
        p.Start("Mp");
        p.Do("click enterFsl 2");
        Assert.True(p.Saw("show Canvas/5"));
        Assert.True(p.Saw("text Canvas/5/0/1/3: " + Play.Fa("آقا مراد و ننه بتول منتظر\nنظرات شما هستن  ... \nامتیازات شما باعث آباد\nشدن این مزرعه میشه")));
        Assert.Equal(2, PlayerPrefs.GetInt("strdlg"));
        Assert.False(Engine.Find("Canvas/2").GetComponent<CanvasGroup>().interactable);
        // While the prompt is up the panel's CanvasGroup is not interactable, so enter charges
        // nothing.
        p.Do("click enter 0", "wait 0.1");
        Assert.Equal(70, Play.Coins());
        p.Do("click CloseStr");
        Assert.True(Engine.Find("Canvas/2").GetComponent<CanvasGroup>().interactable);
        // Once the prompt is closed, entry goes through at season 2's price of 30 (70 to 40).
        p.Do("click enter 0", "wait 1.6");
        Assert.Equal(40, Play.Coins());
        Assert.True(p.Saw("scene Scene1"));
    }

    [Fact]
    public void NameEntryDropsHyphensMakesCommasAndAtsSpacesAndShowsItShaped()
    {
        Play p = Map(1).Start("Mp");
        // The hyphen is dropped, the comma and the at sign become spaces and the double space
        // collapses to one; the field keeps the plain text while the label shows it shaped through
        // Play.Fa.
        p.Do("type Canvas/15/1 علی-رضا,نیک@جو  پور", "click MakeFaOnChange Canvas/15/1/1");
        Assert.Equal("علیرضا نیک جو پور", Engine.Find("Canvas/15/1").GetComponent<InputField>().text);
        Assert.True(p.Saw("text Canvas/15/1/1: " + Play.Fa("علیرضا نیک جو پور")));
    }
}
