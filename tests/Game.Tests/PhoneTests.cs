/*
 * Tests the phone-side features of the map scene: install rewards, the rating link and sharing.
 * Each test drives a Play through text commands and checks the printed lines, the stored prefs and
 * the coin balance read back through Play.Coins.
 */
using StandIns;
using UnityEngine;
using Xunit;

public class PhoneTests
{
    const string Reward = "text Canvas/4/1/0: ";

    [Fact]
    public void AnAppInstalledAfterTheFirstLaunchGivesItsRewardOnce()
    {
        Play p = new Play().Start("Mp");
        // The first start leaves ZappinsFt2 at 0, and after the paid launch it reads 2.
        Assert.Equal(0, PlayerPrefs.GetInt("ZappinsFt2"));
        p.Do("install ir.bririvan.soltaneGhalbha");
        int coins = Play.Coins();
        // OpnMp is set to 1 before each later start of Mp, which is the case where an installed
        // app is paid for.
        PlayerPrefs.SetInt("OpnMp", 1);
        p.Start("Mp");
        Assert.True(p.Saw(Reward + Play.Fa(" +50 سکه جایزه نصب\nبازی " + "سلطان قلبها")));
        Assert.Equal(coins + 50, Play.Coins());
        Assert.Equal(2, PlayerPrefs.GetInt("ZappinsFt2"));
        // Clearing the lines makes the next assertion see only the third start's output, so a
        // repeated reward would show.
        p.lines.Clear();
        PlayerPrefs.SetInt("OpnMp", 1);
        p.Start("Mp");
        Assert.DoesNotContain(p.lines, l => l.StartsWith(Reward));
        Assert.Equal(coins + 50, Play.Coins());

        // Opening in the house past the tutorial, the reward comes when the opening hands over.
        PlayerPrefs.SetInt("HYOhpNmzz", 14);
        p.Do("install ir.bririvan.choopan");
        p.Start("Mp");
        // Nothing is paid at start here; the reward line only appears after waiting 4.6 seconds.
        p.Do("wait 4.6");
        Assert.True(p.Saw(Reward + Play.Fa(" +50 سکه جایزه نصب\nبازی " + "چوپان")));
        // Two rewards of 50 in all: 50 for the first app plus 50 for this one, so coins + 100.
        Assert.Equal(coins + 100, Play.Coins());
    }

    [Fact]
    public void AnAppInstalledWhileTheCoinsPanelIsOpenPaysOnResume()
    {
        Play p = new Play();
        PlayerPrefs.SetInt("OpnMp", 1);
        p.Start("Mp");
        int coins = Play.Coins();
        // The install happens between pause and resume, and the payment is checked right after
        // resume.
        p.Do("click OpenAbout 0", "pause", "install ir.bririvan.choopan", "resume");
        Assert.True(p.Saw(Reward + Play.Fa(" +50 سکه جایزه نصب\nبازی " + "چوپان")));
        Assert.Equal(coins + 50, Play.Coins());
        // A second pause and resume with no new install pays nothing more, so the balance stays at
        // coins + 50.
        p.Do("click ContinWht", "pause", "resume");
        Assert.Equal(coins + 50, Play.Coins());
    }

    [Fact]
    public void TheRatingButtonOpensBazaarsRatingPageForThisApp()
    {
        Play p = new Play();
        PlayerPrefs.SetInt("OpnMp", 1);
        p.Start("Mp");
        p.Do("click givStar");
        Assert.True(p.Saw("intent action=android.intent.action.EDIT data=bazaar://details?id=com.example.app package=com.farsitel.bazaar"));
    }

    [Fact]
    public void SharingSendsTheInviteTextToTheAppNamed()
    {
        Play p = new Play().Start("Mp");
        p.Do("click ShareWith org.telegram.messenger");
        // Only the start of the invite text and the target package are checked; the middle of the
        // text is left free.
        Assert.Contains(p.lines, l => l.StartsWith("intent action=android.intent.action.SEND type=text/plain android.intent.extra.TEXT=سلام من توی بازی پرچین")
            && l.EndsWith(" package=org.telegram.messenger"));
        Assert.Equal(1, PlayerPrefs.GetInt("SrvDvt"));
    }
}
