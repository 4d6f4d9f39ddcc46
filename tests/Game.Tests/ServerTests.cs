/*
 * Tests the invite-code and name features that go through the server. Each "phone" is a launch
 * with wiped prefs and its own android id. The phones share one server, either in memory or
 * through files that later runs reopen. Codes stored under HDmDv are redeemed in the invite dialog
 * Canvas/13, and the tests check the error texts, the coin balances and the server's records.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using StandIns;
using UnityEngine;
using Xunit;

public class ServerTests
{
    const string Error = "text TextError: ";

    // A first launch on another phone, up to its invite dialog.
    static void NewPhone(Play p, string androidId)
    {
        // Prefs are wiped, but the Play and its server are kept, so phones in one test see each
        // other's registrations.
        PlayerPrefs.DeleteAll();
        Phone.androidId = androidId;
        p.Start("Mp");
        // 4.6 seconds reaches the invite dialog, which is not shown at 0.1 seconds but is shown
        // after 4.5 seconds more.
        p.Do("wait 4.6");
    }

    static void Redeem(Play p, string code)
    {
        // The 0.1 wait lets the server's reply arrive before the test checks the result.
        p.Do("type Canvas/13/5 " + code, "click Dvpst", "wait 0.1");
    }

    [Fact]
    public void TheFirstLaunchRegistersTheMd5OfTheAndroidIdAndOpensTheInviteDialog()
    {
        Play p = new Play().Start("Mp");
        p.Do("wait 0.1");
        // The server stores the lowercase hex MD5 of the UTF-8 android id, and it is the only hash
        // after the first launch.
        string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Phone.androidId))).ToLowerInvariant();
        Assert.Equal(new[] { md5 }, p.player.server.hashes);
        Assert.InRange(PlayerPrefs.GetString("HDmDv").Length, 10, 15);
        Assert.False(p.Saw("show Canvas/13"));
        p.Do("wait 4.5");
        Assert.True(p.Saw("show Canvas/13"));
    }

    [Fact]
    public void AFriendsCodeGivesBothPlayersTheirCoinsOnce()
    {
        Play p = new Play();
        NewPhone(p, "aaaa0000aaaa0000");
        string friend = PlayerPrefs.GetString("HDmDv");

        NewPhone(p, "bbbb1111bbbb1111");
        int coins = Play.Coins();
        // The hash count is taken before redeeming, so the test can show the "short" code never
        // reaches the server.
        int sent = p.player.server.hashes.Count;
        Redeem(p, "short");
        Assert.True(p.Saw(Error + Play.Fa("لطفا کد دعوت دوستتون رو\nبنویسید!!")));
        Assert.Equal(sent, p.player.server.hashes.Count);
        Redeem(p, "nobodyhas1234");
        Assert.True(p.Saw(Error + Play.Fa("کد دعوت وارد شده اشتباه\nاست")));
        Redeem(p, friend);
        Assert.Equal(coins + 60, Play.Coins());
        Assert.True(p.Saw("hide Canvas/13"));

        // Reinstalling on the same android id wipes the prefs, but the server still refuses a
        // second redeem. The balance stays at 70, the amount the test expects on a fresh phone.
        NewPhone(p, "bbbb1111bbbb1111");
        Redeem(p, friend);
        Assert.True(p.Saw(Error + Play.Fa("شما پیش از این، از جایزه\nاستفاده کرده اید")));
        Assert.Equal(70, Play.Coins());

        // Rebuilds the first phone's prefs around its code, so its next start collects the
        // inviter's 60 coins: 70 + 60 = 130.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("HDmDv", friend);
        PlayerPrefs.SetInt("XCkfrt", 1);
        PlayerPrefs.SetInt("OpnMp", 1);
        p.lines.Clear();
        p.Start("Mp");
        p.Do("wait 0.1");
        Assert.True(p.Saw("text Canvas/4/1/0: " + Play.Fa("60 سکه جایزه برای دعوت\nاز دوستتون دریافت کردید")));
        Assert.Equal(70 + 60, Play.Coins());
        // Clearing the lines first means the check below only looks at the second start, which
        // must neither pay again nor show Canvas/4.
        p.lines.Clear();
        p.Start("Mp");
        p.Do("wait 0.1");
        Assert.Equal(130, Play.Coins());
        Assert.False(p.Saw("show Canvas/4"));
    }

    // A new run of the player, as its start command makes it with --server, --prefs and --phone.
    static Play Run(string server, string prefs, string androidId)
    {
        Play p = new Play();
        // Prefs and server are opened from files, so each later Run sees what earlier runs wrote.
        PlayerPrefs.Open(prefs);
        p.player.server.Open(server);
        Phone.androidId = androidId;
        return p.Start("Mp");
    }

    [Fact]
    public void TheInvitersRewardReachesItOnALaterRunThroughTheServersFile()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        string server = Path.Combine(dir, "server.txt"), a = Path.Combine(dir, "a.txt");
        Run(server, a, "aaaa0000aaaa0000").Do("wait 0.1");
        string friend = PlayerPrefs.GetString("HDmDv");

        Play p = Run(server, Path.Combine(dir, "b.txt"), "bbbb1111bbbb1111");
        p.Do("wait 4.6");
        Redeem(p, friend);
        Assert.True(p.Saw("hide Canvas/13"));

        // Reopening a.txt with the first android id delivers the reward recorded by the second
        // phone's redeem.
        p = Run(server, a, "aaaa0000aaaa0000");
        p.Do("wait 0.1");
        Assert.True(p.Saw("text Canvas/4/1/0: " + Play.Fa("60 سکه جایزه برای دعوت\nاز دوستتون دریافت کردید")));
        Assert.Equal(130, Play.Coins());
        p = Run(server, a, "aaaa0000aaaa0000");
        p.Do("wait 0.1");
        Assert.False(p.Saw("show Canvas/4"));
        // Deleting the temporary folder removes the prefs and server files that the runs wrote.
        Directory.Delete(dir, true);
    }

    [Fact]
    public void WithNoServerTheInviteAsksToCheckTheInternet()
    {
        Play p = new Play();
        // Network is reset before the phone starts, and the test then expects the check-internet
        // error and Canvas/13/3 switched back on.
        Network.Reset();
        NewPhone(p, "cccc2222cccc2222");
        Redeem(p, "abcdefghijkl");
        Assert.True(p.Saw(Error + Play.Fa("لطفا از روشن بودن اینترنت\nمطمئن شوید")));
        Assert.True(p.Saw("button Canvas/13/3 on"));
    }

    [Fact]
    public void SavingANameListsThePlayerAndAFriendsCodeListsTheFriend()
    {
        Play p = new Play();
        NewPhone(p, "dddd3333dddd3333");
        p.Do("type Canvas/15/1 Dost", "click sveNme true", "wait 0.1");
        string friend = PlayerPrefs.GetString("HDmDv");

        NewPhone(p, "eeee4444eeee4444");
        // An empty name is rejected and so is a filtered name, and neither writes SrvUrNm.
        p.Do("type Canvas/15/1", "click sveNme true");
        Assert.True(p.Saw(Error + Play.Fa("ابتدا نام خود را وارد کنید")));
        p.Do("type Canvas/15/1 آقا کیری", "click sveNme true");
        Assert.True(p.Saw(Error + Play.Fa("لطفا بخش های نامناسب نام\nرا حذف کن")));
        Assert.False(PlayerPrefs.HasKey("SrvUrNm"));
        p.Do("type Canvas/15/1 Ali", "click sveNme true", "wait 0.1");
        // The row index depends on how Ali and Dost are ordered, so either of the first two rows
        // is accepted.
        Assert.True(p.Saw("text Canvas/10/4/0/0/3: Ali") || p.Saw("text Canvas/10/4/0/1/3: Ali"));
        Assert.Contains(p.lines, l => l.StartsWith("text Canvas/10/4/0/") && l.EndsWith("/2: " + Play.Fa("شما")));

        // 12345 is rejected at once, before any wait, so this check needs no server reply.
        p.Do("type Canvas/10/5/0/0/0 12345", "click AddFrd");
        Assert.True(p.Saw(Error + Play.Fa("کد درست را وارد کنید !")));
        p.Do("type Canvas/10/5/0/0/0 " + friend, "click AddFrd", "wait 0.1");
        // The friend's code is stored in FGuuFr, and the friend's name shows in row 1 or row 2 of
        // the friends list.
        Assert.Equal(friend, PlayerPrefs.GetString("FGuuFr"));
        Assert.True(p.Saw("text Canvas/10/5/0/1/3: Dost") || p.Saw("text Canvas/10/5/0/2/3: Dost"));
    }
}
