using System;
using BazaarPlugin;
using StandIns;
using TapsellSDK;
using UnityEngine;
using Xunit;

public class CoinTests
{
    const string Dialog = "text Dialog: ";
    /// <summary>
    /// The lines printed when the video button at About/1 turns on or off, so Last(p, Lock) gives
    /// its current state.
    /// </summary>
    const string Lock = "button About/1 ";
    const string Added = " سکه اضافه شد";
    /// <summary>
    /// Packs and PackCoins go by index: the product at i adds the amount at i and sets itemPk(i+1).
    /// </summary>
    static readonly string[] Packs = { "prchPk_1nw", "prchPk_2nw", "prchPk_3nw", "prchPk_4nw" };
    static readonly int[] PackCoins = { 200, 430, 900, 1700 };

    static Play Map()
    {
        Play p = new Play();
        PlayerPrefs.SetInt("OpnMp", 1);
        return p.Start("Mp");
    }

    static string Last(Play p, string start)
    {
        // FindLast gives null when no line matches, which fails any Assert.Equal against a string.
        return p.lines.FindLast(l => l.StartsWith(start));
    }

    static void Buy(Play p, string product)
    {
        // The test purchase is made first, then 0.1 s of play runs before the caller's checks.
        BazaarIAB.testPurchase(product);
        p.Do("wait 0.1");
    }

    // Each coin pack is consumed once: its coins, its count and the coin label.
    static void BuyEachPack(Play p, string label)
    {
        // From the map's 70, the running total goes 270, 700, 1600, 3300; each label reads the
        // total less 10, so the last is 3290, the value also stored under lxRvClFk.
        int coins = Play.Coins();
        for (int i = 0; i < Packs.Length; i++)
        {
            Buy(p, Packs[i]);
            coins += PackCoins[i];
            Assert.Equal(coins, Play.Coins());
            Assert.Equal(1, PlayerPrefs.GetInt("itemPk" + (i + 1)));
            Assert.True(p.Saw(Dialog + Play.Fa("خرید موفقیت آمیز بود.\nبرای دریافت سکه کمی\nصبر کنید")));
            // The coin line must be the latest dialog text, so the success message has to come
            // before it.
            Assert.Equal(Dialog + Play.Fa("+" + PackCoins[i] + Added), Last(p, Dialog));
            Assert.Equal(label + Play.Fa("" + (coins - 10)), Last(p, label));
        }
        Assert.Equal(coins - 10, PlayerPrefs.GetInt("lxRvClFk"));
    }

    static void ConsumeFails(Play p)
    {
        int coins = Play.Coins();
        // A second test purchase of the same pack is made before Buy; the checks expect its 200
        // coins to arrive only once, with the error dialog asking for a restart.
        BazaarIAB.testPurchase("prchPk_1nw");
        Buy(p, "prchPk_1nw");
        Assert.Equal(coins + 200, Play.Coins());
        Assert.Equal(Dialog + Play.Fa("خطا در تکمیل عملیات خرید!\nلطفا بازی را ببندید و دوباره\nباز کنید تا سکه اضافه شود"), Last(p, Dialog));
        Assert.Equal("show Dialog/2", Last(p, "show Dialog/"));
    }

    [Fact]
    public void TheCoinsPanelShowsTheBalanceAndARewardedVideoAddsTwelveCoins()
    {
        Play p = Map();
        p.Do("click OpenAbout 0");
        Assert.True(p.Saw("show About"));
        // The label shows the balance less 10: 70 coins read 60, and the video's 12 make 82 coins
        // and a label of 72.
        Assert.True(p.Saw("text About/8: 60"));
        Assert.Equal(Lock + "on", Last(p, Lock));
        p.Do("click inV", "wait 0.1");
        Assert.True(p.Saw(Dialog + Play.Fa("برای دریافت جایزه  ،  ویدیو \n را تا انتها ببینید")));
        Assert.True(p.Saw("video ad1"));
        Assert.Equal(Dialog + Play.Fa(" +12 سکه اضافه شد\nدر صورتی که به سکه بیشتری\nاحتیاج دارید وارد فروشگاه\nشوید"), Last(p, Dialog));
        Assert.True(p.Saw("text About/8: 72"));
        Assert.Equal("ODI=", PlayerPrefs.GetString("lxRvCl"));
        Assert.Equal(72, PlayerPrefs.GetInt("lxRvClFk"));
        Assert.Equal(1, PlayerPrefs.GetInt("EFgnnCn"));
        p.Do("click CloseAbout");
        Assert.Equal("hide About", Last(p, "hide About"));
    }

    [Fact]
    public void AFirstLaunchOverMoreThanTwoHundredCoinsCapsTheBalanceForTheWholeSession()
    {
        Play p = new Play();
        PlayerPrefs.SetInt("OpnMp", 1);
        // Set before Start, 345 is over 200, and the label reads 90, which is a balance of 100;
        // the video then gives 112 and a label of 102.
        Play.SetCoins(345);
        p.Start("Mp");
        p.Do("click OpenAbout 0");
        Assert.True(p.Saw("text About/8: 90"));
        p.Do("click inV", "wait 0.1");
        Assert.Equal(112, Play.Coins());
        Assert.Equal("text About/8: 102", Last(p, "text About/8"));
    }

    [Fact]
    public void TheThirdVideoWithinAnHourLocksTheButtonForThreeHoursWithACountdown()
    {
        Play p = Map();
        PlayerPrefs.SetInt("EFgnnCn", 2);
        // 3700000 ms is past an hour (3600000), so the earlier count lapses and this video counts
        // as the first.
        PlayerPrefs.SetString("EPzmBtt", (Play.Now() - 3700000).ToString());
        p.Do("click OpenAbout 0", "click inV", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("EFgnnCn"));
        Assert.Equal(Lock + "on", Last(p, Lock));

        PlayerPrefs.SetInt("EFgnnCn", 2);
        // 3500000 ms is inside the hour, so this is the third video: the lock is set about
        // 10800000 ms (three hours) ahead, shown as 2 hours 59 minutes, and two videos of 12 bring
        // 70 to 94.
        PlayerPrefs.SetString("EPzmBtt", (Play.Now() - 3500000).ToString());
        p.Do("click CloseAbout", "click OpenAbout 0", "click inV", "wait 0.1");
        Assert.Equal(3, PlayerPrefs.GetInt("EFgnnCn"));
        Assert.InRange(long.Parse(PlayerPrefs.GetString("EFzmUnL")) - Play.Now(), 10795000, 10800000);
        Assert.Equal(Lock + "off", Last(p, Lock));
        Assert.Equal("show About/1/1", Last(p, "show About/1/1"));
        Assert.True(p.Saw("text About/1/1: " + Play.Fa("دقیقه ") + "59" + Play.Fa("ساعت  ") + "2"));
        Assert.Equal(94, Play.Coins());
    }

    [Fact]
    public void TheLockLiftsOnlyOnceItsTimeHasPassed()
    {
        Play p = Map();
        PlayerPrefs.SetInt("EFgnnCn", 3);
        PlayerPrefs.SetString("EFzmUnL", (Play.Now() + 60000).ToString());
        p.Do("click OpenAbout 0", "wait 0.1");
        Assert.Equal(Lock + "off", Last(p, Lock));
        Assert.Equal(3, PlayerPrefs.GetInt("EFgnnCn"));

        // Once the unlock time has passed, reopening the panel turns the button on and resets the
        // count to 0.
        PlayerPrefs.SetString("EFzmUnL", (Play.Now() - 1000).ToString());
        p.Do("click CloseAbout", "click OpenAbout 0");
        Assert.Equal(Lock + "on", Last(p, Lock));
        Assert.Equal(0, PlayerPrefs.GetInt("EFgnnCn"));

        PlayerPrefs.SetInt("EFgnnCn", 3);
        // An unlock 1500 ms ahead shows 1 second and 0 minutes; after a 1.6 s wait the countdown
        // itself lifts the lock without the panel being reopened.
        PlayerPrefs.SetString("EFzmUnL", (Play.Now() + 1500).ToString());
        p.Do("click CloseAbout", "click OpenAbout 0");
        Assert.Equal(Lock + "off", Last(p, Lock));
        Assert.True(p.Saw("text About/1/1: " + Play.Fa("ثانیه") + "1" + Play.Fa("دقیقه ") + "0"));
        p.Do("wait 1.6");
        Assert.Equal(Lock + "on", Last(p, Lock));
        Assert.Equal("hide About/1/1", Last(p, "hide About/1/1"));
        Assert.Equal(0, PlayerPrefs.GetInt("EFgnnCn"));
    }

    [Fact]
    public void AVideoThatCannotPlaySaysWhyAndPaysNothing()
    {
        Play p = Map();
        p.Do("click OpenAbout 0");
        // answers and says go by index: each Tapsell answer must give its own dialog text.
        string[] answers = { "noAd", "error", "noNetwork" };
        string[] says =
        {
            Play.Fa("در حال حاضر ویدیویی\nبرای نمایش وجود ندارد\nلطفا بعدا تلاش کنید "),
            "Ad request failed",
            Play.Fa("لطفا اینترنت را چک کنید و\nدوباره امتحان کنید ...")
        };
        for (int i = 0; i < answers.Length; i++)
        {
            Tapsell.answer = answers[i];
            p.Do("click inV", "wait 0.1");
            Assert.Equal(Dialog + says[i], Last(p, Dialog));
            Assert.Equal("show Dialog/2", Last(p, "show Dialog/"));
        }
        Assert.False(p.Saw("video ad1"));
        Assert.Equal(70, Play.Coins());
        Assert.Equal(0, PlayerPrefs.GetInt("EFgnnCn"));
    }

    [Fact]
    public void EachShopButtonAsksBazaarAndAPurchaseMadeAddsItsCoins()
    {
        Play p = Map();
        p.Do("click enterShop 0");
        Assert.True(p.Saw("show SS"));
        Assert.True(p.Saw("text SS/1: 60"));
        foreach (string b in new[] { "bItmOne", "bItmtwo", "bItmthree", "bItmfour" })
        {
            p.lines.Clear();
            p.Do("click " + b);
            // The connecting dialog must come at index 1 or later, and strictly before the
            // failed-purchase dialog, in the lines printed since the click.
            int asking = p.lines.IndexOf(Dialog + Play.Fa("در حال ارتباط با بازار ..."));
            Assert.InRange(asking, 1, p.lines.IndexOf(Dialog + Play.Fa("خرید تکمیل نشد...")) - 1);
            Assert.Equal("show Dialog/2", Last(p, "show Dialog/"));
        }
        Assert.Equal(70, Play.Coins());
        Buy(p, "prchPk_1nw");
        Assert.Equal(270, Play.Coins());
        Assert.Equal(1, PlayerPrefs.GetInt("itemPk1"));
        Assert.Equal("text SS/1: 260", Last(p, "text SS/1"));
        p.Do("click hideShop");
        Assert.True(p.Saw("hide SS"));
        Assert.False(p.Saw("show About"));
    }

    [Fact]
    public void LeavingAShopOpenedFromASeasonReopensTheCoinsPanelUnlessCoinsWereBought()
    {
        Play p = Map();
        // From the season view, enterShop 0 opens nothing; enterShop 4 opens the shop, and leaving
        // it reopens the coins panel.
        p.Do("click enterFsl 0", "click enterShop 0");
        Assert.False(p.Saw("show SS"));
        p.Do("click enterShop 4", "click hideShop");
        Assert.True(p.Saw("show About"));
        p.Do("click CloseAbout", "click enterShop 4");
        // After a purchase, leaving the shop must not reopen the panel; the lines are cleared so
        // that Saw sees only what hideShop printed.
        Buy(p, "prchPk_2nw");
        p.lines.Clear();
        p.Do("click hideShop");
        Assert.True(p.Saw("hide SS"));
        Assert.False(p.Saw("show About"));
    }

    [Fact]
    public void FollowingEachChannelPaysSeventeenCoinsOnce()
    {
        Play p = Map();
        p.Do("click OpenAbout 0", "click TeleButton");
        Assert.True(p.Saw("url tg://join?invite=EXAMPLE_INVITE_CODE"));
        // The reward is paid on pause after the follow click: 70 plus 17 makes 87, and resume
        // marks About/3 and shows 77.
        p.Do("pause");
        Assert.Equal(87, Play.Coins());
        Assert.Equal("MQ==", PlayerPrefs.GetString("FGLtl"));
        p.Do("resume");
        Assert.True(p.Saw("text About/3: _"));
        Assert.True(p.Saw("text About/8: 77"));
        p.Do("click TeleButton", "pause", "resume");
        Assert.Equal(87, Play.Coins());

        p.Do("click InsButton");
        Assert.True(p.Saw("url instagram://user?username=example_studio"));
        p.Do("pause", "resume");
        // The second channel pays another 17, for 104, and the stored label value is 94.
        Assert.Equal(104, Play.Coins());
        Assert.Equal(94, PlayerPrefs.GetInt("lxRvClFk"));
        Assert.True(p.Saw("text About/2: _"));
        p.Do("click InsButton", "pause", "resume");
        Assert.Equal(104, Play.Coins());
    }

    [Fact]
    public void APauseWithoutAFreshFollowClickPaysNothingAndAClaimOutlastsARestart()
    {
        Play p = Map();
        p.Do("click OpenAbout 0", "pause", "resume");
        // The video here pays 12, for 82; follow clicks that are followed by another click before
        // the pause pay nothing.
        p.Do("click InsButton", "click inV", "pause", "resume");
        p.Do("click TeleButton", "click CloseAbout", "pause", "resume");
        Assert.Equal(82, Play.Coins());
        Assert.False(p.Saw("text About/2: _"));

        // A claim stored before the restart still shows as taken and stops a second payment.
        PlayerPrefs.SetString("PVGLin", "MQ==");
        PlayerPrefs.SetInt("OpnMp", 1);
        p.Start("Mp");
        p.Do("click OpenAbout 0");
        Assert.True(p.Saw("text About/2: _"));
        p.Do("click InsButton", "pause", "resume");
        Assert.Equal(82, Play.Coins());
    }

    [Fact]
    public void OnTheMapEachPackAddsItsCoinsAndEachScarecrowIsSelected()
    {
        Play p = Map();
        BuyEachPack(p, "text SS/1: ");
        // Scarecrow packs select a scarecrow and add no coins, so the balance stays at 3300 from
        // BuyEachPack.
        Buy(p, "prchPk_Mt5");
        Assert.True(p.Saw(Dialog + Play.Fa("خرید موفقیت آمیز بود.\nبرای دریافت مترسک کمی صبر کنید")));
        Assert.Equal(Dialog + Play.Fa("مترسک جدید انتخاب شد"), Last(p, Dialog));
        Assert.True(p.Saw("show MatrGrp/4"));
        Assert.Equal("5", MenuButtonScript.decode(PlayerPrefs.GetString("FGoMrSl")));
        Assert.Equal("1", MenuButtonScript.decode(PlayerPrefs.GetString("TbHmFvvH")));
        Assert.Equal(1, PlayerPrefs.GetInt("itemPkMt5"));
        // The scarecrow's 48 hours.
        Assert.InRange(long.Parse(PlayerPrefs.GetString("MtRmPO")) - Play.Now(), 172700000, 172800000);
        Buy(p, "prchPk_Mt4");
        Assert.Equal("4", MenuButtonScript.decode(PlayerPrefs.GetString("FGoMrSl")));
        Assert.Equal("1", MenuButtonScript.decode(PlayerPrefs.GetString("ZxJuFrrH")));
        Assert.Equal(1, PlayerPrefs.GetInt("itemPkMt4"));
        Assert.Equal(3300, Play.Coins());
        ConsumeFails(p);
    }

    [Fact]
    public void InTheRiddleSceneAPurchaseFailsOrAddsItsCoinsToSekke()
    {
        Play p = new Play();
        Play.SetCoins(115);
        p.Start("Scene1");
        // 115 coins read 105 on Sekke, the same less-10 label as on the map.
        Assert.True(p.Saw("text Sekke: 105"));
        // purchaseProduct without a prior test purchase must fail and leave the balance at 115.
        BazaarIAB.purchaseProduct("prchPk_1nw");
        p.Do("wait 0.1");
        Assert.True(p.Saw("show Dialog"));
        Assert.Equal(Dialog + Play.Fa("خرید تکمیل نشد..."), Last(p, Dialog));
        Assert.Equal(115, Play.Coins());
        BuyEachPack(p, "text Sekke: ");
        ConsumeFails(p);
    }
}
