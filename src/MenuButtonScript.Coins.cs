/*
 * Keeps the menu's coin balance and the timed helper purchases in PlayerPrefs. It also pays the
 * rewards for ads, social follows and installs of promoted apps, and moves the shop overlay in and
 * out. Coins are saved twice on every change: as a Base64 string under "lxRvCl" and as a plain
 * integer under "lxRvClFk" that is 10 lower. A helper grant writes the chosen slot, that slot's
 * owned flag and a 48-hour expiry, then closes the helper panel through ClsMt. enterShop and
 * hideShop share the state and tempState fields, so the shop can return to the screen it was
 * opened from. OnApplicationPause pays follow rewards when the app is left and checks for promoted
 * apps on resume.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using System.Text;
using BazaarPlugin;
using TapsellSDK;

public partial class MenuButtonScript : MonoBehaviour
{
    /// <summary>
    /// The tens digit of numG picks the helper slot (1 to 5) and the units digit picks the grant
    /// type. The values 11, 12, 21, 31, 41 and 51 grant the helper without a charge, while 22, 32,
    /// 42 and 52 cost 300 coins. For example, 42 charges for slot 4. Any other value only plays the
    /// click sound. The checks are separate ifs, but at most one can match a given value.
    /// </summary>
    public void GetMrk(int numG)
    {
        // The click sound plays before any branch, so even an unmatched numG is heard.
        PlaySound(alllaudio[0]);
        if (numG == 11)
        {

            OvrOpn = false;
            timeRunMt = 14;
            slcMt = 1;
            // The slot is stored as an encoded string so that load0 can restore slcMt through
            // decode and int.Parse.
            PlayerPrefs.SetString("FGoMrSl", encode(1 + ""));

            mtHvOn = 1;
            PlayerPrefs.SetString("BnGdOnH", encode(1 + ""));
            // 172800000 ms is 48 hours, so the chosen helper
            // stays active until now + 48 h. Each grant restarts this window and does not add to
            // it.
            PlayerPrefs.SetString("MtRmPO", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + 172800000L).ToString());
            // noCrows and "KwKggSw" are kept equal, and load0 reads the key back with a default of
            // 1.
            noCrows = 1;
            PlayerPrefs.SetInt("KwKggSw", 1);
            // Each successful grant ends with this sequence: close through ClsMt, activate child 6
            // of Mtr, then play clip 15.
            ClsMt();
            Mtr.transform.GetChild(6).gameObject.SetActive(true);
            PlaySound(alllaudio[15]);
        }
        if (numG == 12)
        {

            OvrOpn = false;
            timeRunMt = 14;
            slcMt = 1;
            PlayerPrefs.SetString("FGoMrSl", encode(1 + ""));

            mtHvOn = 1;
            PlayerPrefs.SetString("BnGdOnH", encode(1 + ""));
            PlayerPrefs.SetString("MtRmPO", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + 172800000L).ToString());
            noCrows = 1;
            PlayerPrefs.SetInt("KwKggSw", 1);
            ClsMt();
            Mtr.transform.GetChild(6).gameObject.SetActive(true);
            PlaySound(alllaudio[15]);
        }
        if (numG == 21)
        {

            OvrOpn = false;
            timeRunMt = 14;
            slcMt = 2;
            PlayerPrefs.SetString("FGoMrSl", encode(2 + ""));

            mtHvTw = 1;
            PlayerPrefs.SetString("DmYsTwH", encode(1 + ""));
            PlayerPrefs.SetString("MtRmPO", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + 172800000L).ToString());
            noCrows = 1;
            PlayerPrefs.SetInt("KwKggSw", 1);
            ClsMt();
            Mtr.transform.GetChild(6).gameObject.SetActive(true);
            PlaySound(alllaudio[15]);
        }
        if (numG == 22)
        {

            // The stored coins are kept 10 above what the player sees, and every display shows
            // coins - 10. So 310 here means a visible balance of at least 300, and spending 300
            // leaves at least 10 of hidden base.
            if (coins >= 300 + 10)
            {
                timeRunMt = 14;
                // The encoded value and the plain copy are rewritten as a pair so that they stay
                // 10 apart. For example, a stored 450 (440 visible) becomes 150, and 140 is saved
                // as the plain copy.
                coins -= 300;
                PlayerPrefs.SetString("lxRvCl", encode(coins + ""));
                PlayerPrefs.SetInt("lxRvClFk", coins - 10);
                slcMt = 2;
                PlayerPrefs.SetString("FGoMrSl", encode(2 + ""));

                mtHvTw = 1;
                PlayerPrefs.SetString("DmYsTwH", encode(1 + ""));
                PlayerPrefs.SetString("MtRmPO", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + 172800000L).ToString());
                noCrows = 1;
                PlayerPrefs.SetInt("KwKggSw", 1);
                // Only the paid branches add to "SrvMTR", which starts from 0 when the key is
                // absent.
                PlayerPrefs.SetInt("SrvMTR", PlayerPrefs.GetInt("SrvMTR", 0) + 1);
                OvrOpn = false;
                ClsMt();
                Mtr.transform.GetChild(6).gameObject.SetActive(true);
                PlaySound(alllaudio[15]);
            }
            else
            {
                // When coins run short, the error label animates and enterShop(17) is tried. The
                // shop opens only if the current state is 17; otherwise only the message appears.
                txError.GetComponent<Text>().text = Fa.faConvert("سکه کافی ندارید!");
                txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
                enterShop(17);
            }

        }
        if (numG == 31)
        {

            OvrOpn = false;
            timeRunMt = 14;
            slcMt = 3;
            PlayerPrefs.SetString("FGoMrSl", encode(3 + ""));

            mtHvThr = 1;
            PlayerPrefs.SetString("SnQrThrH", encode(1 + ""));
            PlayerPrefs.SetString("MtRmPO", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + 172800000L).ToString());
            noCrows = 1;
            PlayerPrefs.SetInt("KwKggSw", 1);
            ClsMt();
            Mtr.transform.GetChild(6).gameObject.SetActive(true);
            PlaySound(alllaudio[15]);
        }
        if (numG == 32)
        {

            // Slot 3 uses the same 310 stored threshold and 300 charge as slot 2.
            if (coins >= 300 + 10)
            {
                timeRunMt = 14;
                coins -= 300;
                PlayerPrefs.SetString("lxRvCl", encode(coins + ""));
                PlayerPrefs.SetInt("lxRvClFk", coins - 10);
                slcMt = 3;
                PlayerPrefs.SetString("FGoMrSl", encode(3 + ""));

                mtHvThr = 1;
                PlayerPrefs.SetString("SnQrThrH", encode(1 + ""));
                PlayerPrefs.SetString("MtRmPO", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + 172800000L).ToString());
                noCrows = 1;
                PlayerPrefs.SetInt("KwKggSw", 1);
                PlayerPrefs.SetInt("SrvMTR", PlayerPrefs.GetInt("SrvMTR", 0) + 1);
                OvrOpn = false;
                ClsMt();
                Mtr.transform.GetChild(6).gameObject.SetActive(true);
                PlaySound(alllaudio[15]);
            }
            else
            {
                txError.GetComponent<Text>().text = Fa.faConvert("سکه کافی ندارید!");
                txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
                enterShop(17);
            }

        }
        if (numG == 41)
        {

            OvrOpn = false;
            timeRunMt = 14;
            slcMt = 4;
            PlayerPrefs.SetString("FGoMrSl", encode(4 + ""));

            mtHvFor = 1;
            PlayerPrefs.SetString("ZxJuFrrH", encode(1 + ""));
            PlayerPrefs.SetString("MtRmPO", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + 172800000L).ToString());
            noCrows = 1;
            PlayerPrefs.SetInt("KwKggSw", 1);
            ClsMt();
            Mtr.transform.GetChild(6).gameObject.SetActive(true);
            PlaySound(alllaudio[15]);
        }
        if (numG == 42)
        {

            // Slot 4 uses the same stored-coin threshold as slots 2 and 3.
            if (coins >= 300 + 10)
            {
                timeRunMt = 14;
                coins -= 300;
                PlayerPrefs.SetString("lxRvCl", encode(coins + ""));
                PlayerPrefs.SetInt("lxRvClFk", coins - 10);
                slcMt = 4;
                PlayerPrefs.SetString("FGoMrSl", encode(4 + ""));

                mtHvFor = 1;
                PlayerPrefs.SetString("ZxJuFrrH", encode(1 + ""));
                PlayerPrefs.SetString("MtRmPO", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + 172800000L).ToString());
                noCrows = 1;
                PlayerPrefs.SetInt("KwKggSw", 1);
                PlayerPrefs.SetInt("SrvMTR", PlayerPrefs.GetInt("SrvMTR", 0) + 1);
                OvrOpn = false;
                ClsMt();

                Mtr.transform.GetChild(6).gameObject.SetActive(true);
                PlaySound(alllaudio[15]);
            }
            else
            {
                txError.GetComponent<Text>().text = Fa.faConvert("سکه کافی ندارید!");
                txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
                enterShop(17);
            }

        }
        if (numG == 51)
        {

            OvrOpn = false;
            timeRunMt = 14;
            slcMt = 5;
            PlayerPrefs.SetString("FGoMrSl", encode(5 + ""));

            mtHvFiv = 1;
            PlayerPrefs.SetString("TbHmFvvH", encode(1 + ""));
            PlayerPrefs.SetString("MtRmPO", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + 172800000L).ToString());
            noCrows = 1;
            PlayerPrefs.SetInt("KwKggSw", 1);
            ClsMt();
            Mtr.transform.GetChild(6).gameObject.SetActive(true);
            PlaySound(alllaudio[15]);
        }
        if (numG == 52)
        {

            // Slot 5 uses the same stored-coin threshold, charge and save order as the other paid
            // slots.
            if (coins >= 300 + 10)
            {
                timeRunMt = 14;
                coins -= 300;
                PlayerPrefs.SetString("lxRvCl", encode(coins + ""));
                PlayerPrefs.SetInt("lxRvClFk", coins - 10);
                slcMt = 5;
                PlayerPrefs.SetString("FGoMrSl", encode(5 + ""));

                mtHvFiv = 1;
                PlayerPrefs.SetString("TbHmFvvH", encode(1 + ""));
                PlayerPrefs.SetString("MtRmPO", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + 172800000L).ToString());
                noCrows = 1;
                PlayerPrefs.SetInt("KwKggSw", 1);
                PlayerPrefs.SetInt("SrvMTR", PlayerPrefs.GetInt("SrvMTR", 0) + 1);
                OvrOpn = false;
                ClsMt();
                Mtr.transform.GetChild(6).gameObject.SetActive(true);
                PlaySound(alllaudio[15]);
            }
            else
            {
                txError.GetComponent<Text>().text = Fa.faConvert("سکه کافی ندارید!");
                txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
                enterShop(17);
            }

        }

    }



    /// <summary>
    /// Grants helper 4 or 5 without touching coins and adds one to a counter stored under itemName,
    /// starting from 0. For any other MtrNum the slot fields stay unchanged, but the expiry,
    /// noCrows and item counter are still written. Unlike GetMrk, it also makes canvas child 1
    /// interactable again before closing the panel.
    /// </summary>
    public void AddMrk(int MtrNum, string itemName)
    {
        if (MtrNum == 4)
        {
            slcMt = 4;
            PlayerPrefs.SetString("FGoMrSl", encode(4 + ""));

            mtHvFor = 1;
            PlayerPrefs.SetString("ZxJuFrrH", encode(1 + ""));
        }
        else if (MtrNum == 5)
        {
            slcMt = 5;
            PlayerPrefs.SetString("FGoMrSl", encode(5 + ""));
            mtHvFiv = 1;
            PlayerPrefs.SetString("TbHmFvvH", encode(1 + ""));
        }

        PlayerPrefs.SetString("MtRmPO", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + 172800000L).ToString());
        noCrows = 1;
        PlayerPrefs.SetInt("KwKggSw", 1);
        // The counter key is the item name itself, so each distinct name keeps its own count.
        int itemCount = PlayerPrefs.GetInt(itemName, 0);
        PlayerPrefs.SetInt(itemName, itemCount + 1);
        OvrOpn = false;
        cnvs.transform.GetChild(1).gameObject.GetComponent<CanvasGroup>().interactable = true;
        ClsMt();
        Mtr.transform.GetChild(6).gameObject.SetActive(true);
        PlaySound(alllaudio[15]);
        timeRunMt = 14;
    }

    /// <summary>
    /// Runs the first scan of the promoted packages and sets frstCk so that this is recorded. Each
    /// package in pkSlct gets "ZappinsFt" + index set to 1 if installed and 0 if not. Installed
    /// packages also tag the LayGm child with the same index as "instld", so LayGm's children must
    /// follow pkSlct's order and be at least as many. The visible set is refreshed afterwards.
    /// </summary>
    private void chkFrstInsl()
    {
        frstCk = 1;
        PlayerPrefs.SetInt("XCkfrt", frstCk);
        var mobileCode = GetComponent<NativeShareScript>();
        for (int i = 0; i < pkSlct.Length; i++)
        {
            if (mobileCode.IsAppInstalled(pkSlct[i]))
            {
                PlayerPrefs.SetInt("ZappinsFt" + i, 1);
                LayGm.transform.GetChild(i).gameObject.tag = "instld";
            }
            else
                PlayerPrefs.SetInt("ZappinsFt" + i, 0);
        }
        cnShwIt();
    }

    /// <summary>
    /// Rescans the packages. A package that is installed now but was recorded as 0 is marked 2 and
    /// stored in gfDgShw as its index + 1. A key that was never written also reads as 0. If several
    /// packages are new, the highest index wins. Packages that are not installed are left
    /// untouched, and gfDgShw is not cleared here.
    /// </summary>
    private void chkgftInsl()
    {
        var mobileCode = GetComponent<NativeShareScript>();
        for (int i = 0; i < pkSlct.Length; i++)
        {
            if (mobileCode.IsAppInstalled(pkSlct[i]))
            {
                LayGm.transform.GetChild(i).gameObject.tag = "instld";
                if (PlayerPrefs.GetInt("ZappinsFt" + i) == 0)
                {
                    PlayerPrefs.SetInt("ZappinsFt" + i, 2);
                    gfDgShw = i + 1;
                }
            }
        }
        cnShwIt();
    }

    /// <summary>
    /// Hides every LayGm child, then walks pkSlct in a circle from a random start and shows up to
    /// three children not tagged "instld". Random.Range with int arguments excludes its maximum, so
    /// the start is 0 to Length-1. The index is advanced before each check, so the start is visited
    /// last. For example, with Length 5 and a start of 3, the visit order is 4, 0, 1, 2, 3. If
    /// fewer than three packages are untagged, all of them are shown.
    /// </summary>
    private void cnShwIt()
    {
        int ok = 0;
        int nmItm = UnityEngine.Random.Range(0, pkSlct.Length);
        for (int d = 0; d < LayGm.transform.childCount; d++)
        {
            LayGm.transform.GetChild(d).gameObject.SetActive(false);
        }
        for (int d = 0; d < pkSlct.Length; d++)
        {
            if (nmItm < (pkSlct.Length - 1))
            {
                nmItm++;
            }
            else
            {
                nmItm = 0;
            }
            if (LayGm.transform.GetChild(nmItm).gameObject.transform.tag == "instld")
            {
                LayGm.transform.GetChild(nmItm).gameObject.SetActive(false);
            }
            else
            {
                LayGm.transform.GetChild(nmItm).gameObject.SetActive(true);
                ok++;
            }
            Debug.Log("nmItm" + nmItm);
            if (ok >= 3) { break; }
        }
    }

    /// <summary>
    /// Removes every PlayerPrefs key, coins and ownership flags included, so the next load0 falls
    /// back to its defaults and stores a new "BrThDy".
    /// </summary>
    public void deletKey()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Advances lastfsl and saves it. On each even value it also sets one "ItFrGl" key: a step from
    /// 3 to 4 sets "ItFrGl1", and a step to 5 sets nothing.
    /// </summary>
    public void levelup()
    {

        lastfsl++;
        PlayerPrefs.SetInt("qWhfs", lastfsl);
        if ((lastfsl % 2) == 0)
        {
            PlayerPrefs.SetInt("ItFrGl" + ((lastfsl / 2) - 1), 1);
        }
    }

    /// <summary>
    /// Writes fixed values straight to PlayerPrefs and changes no field. lastlvl and lastfsl only
    /// pick up "yWhlv" and "qWhfs" the next time load0 runs.
    /// </summary>
    public void helperUp()
    {
        PlayerPrefs.SetInt("GYOhpNm", 18);
        PlayerPrefs.SetInt("yWhlv", 4);
        PlayerPrefs.SetInt("qWhfs", 3);
        PlayerPrefs.SetInt("TUKmOn", 1);

    }

    /// <summary>
    /// Lowers lastlvl with no lower bound, saves it and redraws the level label.
    /// </summary>
    public void leveldown()
    {
        lastlvl--;
        PlayerPrefs.SetInt("yWhlv", lastlvl);

        textlvl.text = Fa.faConvert("مرحله  " + lastlvl);
    }

    /// <summary>
    /// Sound plays only while sound is 0, and load0 reads "sound" with a default of 0. PlayOneShot
    /// lets clips overlap, which is why enterShop can play two clips back to back.
    /// </summary>
    void PlaySound(AudioClip soundClip)
    {
        if (0 == sound)
            audSource.PlayOneShot(soundClip);
    }

    /// <summary>
    /// This is plain Base64 of the UTF-8 bytes, and decode reverses it exactly. It only hides
    /// values from a casual look at the preferences, and any change here must stay paired with
    /// decode or saved progress will no longer load.
    /// </summary>
    public static string encode(string input)
    {
        var inputBytes = System.Text.Encoding.UTF8.GetBytes(input);
        return System.Convert.ToBase64String(inputBytes);
    }
    /// <summary>
    /// FromBase64String throws on input that is not valid Base64, and no caller in this class
    /// catches the exception.
    /// </summary>
    public static string decode(string input)
    {
        var inputBytes = System.Convert.FromBase64String(input);
        return System.Text.Encoding.UTF8.GetString(inputBytes);
    }

    /// <summary>
    /// Reads every saved field back in one pass. The defaults for encoded keys are encoded strings
    /// themselves, so a missing key still goes through decode. coinsFk and scoreFk default to 10
    /// below their encoded values, which keeps the offset.
    /// </summary>
    private void load0()
    {

        // Encoded values go through decode and int.Parse, so a key holding text that is not
        // Base64 or not an integer throws here and stops the rest of the load.
        coins = int.Parse(decode(PlayerPrefs.GetString("lxRvCl", "NzA=")));
        coinsFk = PlayerPrefs.GetInt("lxRvClFk", coins - 10);
        lastlvl = PlayerPrefs.GetInt("yWhlv");
        // Passing lastfsl as the default keeps its current value when the key is absent.
        lastfsl = PlayerPrefs.GetInt("qWhfs", lastfsl);
        fslbefor = PlayerPrefs.GetInt("qWhbeffs");
        sound = PlayerPrefs.GetInt("sound");
        tlCC = int.Parse(decode(PlayerPrefs.GetString("FGLtl", "MA==")));
        insCC = int.Parse(decode(PlayerPrefs.GetString("PVGLin", "MA==")));
        shwEmtz = PlayerPrefs.GetInt("strdlg");
        openMp = PlayerPrefs.GetInt("OpnMp");
        score = int.Parse(decode(PlayerPrefs.GetString("uHnScll", "MTA=")));
        scoreFk = PlayerPrefs.GetInt("tGvScFk", score - 10);
        frstCk = PlayerPrefs.GetInt("XCkfrt");
        openDr = PlayerPrefs.GetInt("WwOpnD");
        hlpNmMz = PlayerPrefs.GetInt("HYOhpNmzz");
        svVr = PlayerPrefs.GetInt("WjOjSVe");
        slcMt = int.Parse(decode(PlayerPrefs.GetString("FGoMrSl", "MA==")));

        mtHvOn = int.Parse(decode(PlayerPrefs.GetString("BnGdOnH", "MA==")));
        mtHvTw = int.Parse(decode(PlayerPrefs.GetString("DmYsTwH", "MA==")));
        mtHvThr = int.Parse(decode(PlayerPrefs.GetString("SnQrThrH", "MA==")));
        mtHvFor = int.Parse(decode(PlayerPrefs.GetString("ZxJuFrrH", "MA==")));
        mtHvFiv = int.Parse(decode(PlayerPrefs.GetString("TbHmFvvH", "MA==")));

        // A missing key defaults to 1, the same value every helper grant writes.
        noCrows = PlayerPrefs.GetInt("KwKggSw", 1);
        if (PlayerPrefs.HasKey("BrThDy"))
        {
            // The value is a millisecond count saved as text, and Convert.ToInt64 throws if it is
            // not numeric.
            day = Convert.ToInt64(PlayerPrefs.GetString("BrThDy", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond).ToString()));
        }
        else
        {
            // On the first load the timestamp is set 16200000 ms (4.5 hours) before now and saved,
            // so later loads take the branch above.
            day = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - 16200000L;
            PlayerPrefs.SetString("BrThDy", day.ToString());
        }

    }

    /// <summary>
    /// Adds coins, writes both stored forms and bumps the counter under itemName. Setting finshBy
    /// to true tells hideShop not to reopen the About panel.
    /// </summary>
    public void SaveCc(int addCoins, string itemName)
    {
        finshBy = true;
        coins += addCoins;
        PlayerPrefs.SetString("lxRvCl", encode(coins + ""));
        PlayerPrefs.SetInt("lxRvClFk", coins - 10);
        int itemCount = PlayerPrefs.GetInt(itemName, 0);
        PlayerPrefs.SetInt(itemName, itemCount + 1);
    }


    public void UpdateCc()
    {
        // The shop label shows coins - 10, which is the visible balance.
        SS.transform.GetChild(1).gameObject.GetComponentInChildren<Text>().text = Fa.faConvert("" + (coins - 10));
    }

    /// <summary>
    /// Opens the shop only when the current state equals fromState. The current state is saved in
    /// tempState for hideShop, state becomes 1, and finshBy is cleared so a later purchase can set
    /// it.
    /// </summary>
    public void enterShop(int fromState)
    {
        if (state == fromState)
        {
            finshBy = false;
            tempState = state;
            PlaySound(alllaudio[0]);
            PlaySound(alllaudio[2]);
            state = 1;
            SS.SetActive(true);
            SS.transform.GetChild(1).gameObject.GetComponentInChildren<Text>().text = Fa.faConvert("" + (coins - 10));

        }
    }
    /// <summary>
    /// Restores the saved state. If that state is 4 and no SaveCc ran while the shop was open, the
    /// About panel is reopened.
    /// </summary>
    public void hideShop()
    {
        PlaySound(alllaudio[0]);
        state = tempState;
        SS.SetActive(false);
        if (tempState == 4 && finshBy == false)
        {
            PlaySound(alllaudio[2]);
            OpenAbout(tempState);
        }
    }

    /// <summary>
    /// Shows the waiting dialog without its button and starts the store purchase for this product
    /// id. Nothing in this method grants coins or hides the dialog.
    /// </summary>
    public void bItmOne()
    {
        PlaySound(alllaudio[0]);
        showDialog("در حال ارتباط با بازار ...", false);
        BazaarIAB.purchaseProduct("prchPk_1nw");

    }

    public void bItmtwo()
    {
        PlaySound(alllaudio[0]);
        showDialog("در حال ارتباط با بازار ...", false);
        BazaarIAB.purchaseProduct("prchPk_2nw");

    }

    public void bItmthree()
    {
        PlaySound(alllaudio[0]);
        showDialog("در حال ارتباط با بازار ...", false);
        BazaarIAB.purchaseProduct("prchPk_3nw");

    }

    public void bItmfour()
    {
        PlaySound(alllaudio[0]);
        showDialog("در حال ارتباط با بازار ...", false);
        BazaarIAB.purchaseProduct("prchPk_4nw");
    }

    public void inV()
    {
        insClicked = false;  teleClicked = false; PlaySound(alllaudio[0]);
        showDialog("برای دریافت جایزه  ،  ویدیو \n را تا انتها ببینید", false);

        Tapsell.initialize("YOUR_TAPSELL_APP_KEY");
        Debug.Log("Tapsell Version: " + Tapsell.getVersion());
        Tapsell.setDebugMode(true);
        Tapsell.setPermissionHandlerConfig(1);
        Tapsell.setRewardListener(delegate (TapsellAdFinishedResult result)
        {
            Debug.Log("onFinished, adId:" + result.adId + ", zoneId:" + result.zoneId + ", completed:" + result.completed + ", rewarded:" + result.rewarded);
            // Only an ad that was both completed and rewarded pays the 12 coins.
            if (result.completed && result.rewarded)
            {
                PlaySound(alllaudio[1]);
                coins += 12;
                PlayerPrefs.SetString("lxRvCl", encode(coins + ""));
                PlayerPrefs.SetInt("lxRvClFk", coins - 10);
                PlayerPrefs.SetInt("SrvSeVd", PlayerPrefs.GetInt("SrvSeVd", 0) + 1);
                showDialog(" +12 سکه اضافه شد\nدر صورتی که به سکه بیشتری\nاحتیاج دارید وارد فروشگاه\nشوید", true);
                About.transform.GetChild(8).gameObject.GetComponentInChildren<Text>().text = Fa.faConvert("" + (coins - 10));
                // countVd limits rewarded videos. The first reward stores its time. The second and
                // third compare against the previous reward, and a gap over 3600000 ms (one hour)
                // resets the count before it is incremented. Reaching 3 locks About child 1 until
                // now plus 10800000 ms (three hours). For example, rewards at 10:00, 10:30 and
                // 11:00 lock it until 14:00. With a count of 3 or more, neither branch runs.
                if (countVd == 0)
                {
                    countVd += 1;
                    PlayerPrefs.SetInt("EFgnnCn", countVd);
                    betTimStrt = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
                    PlayerPrefs.SetString("EPzmBtt", betTimStrt.ToString());
                }
                else if (countVd == 1 || countVd == 2)
                {
                    betTimStrt = Convert.ToInt64(PlayerPrefs.GetString("EPzmBtt", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond).ToString()));
                    if (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - betTimStrt > 3600000L) { countVd = 0; }
                    countVd += 1;
                    PlayerPrefs.SetInt("EFgnnCn", countVd);
                    betTimStrt = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
                    PlayerPrefs.SetString("EPzmBtt", betTimStrt.ToString());
                    if (countVd == 3)
                    {
                        unlockStrtTm = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + 10800000L;
                        PlayerPrefs.SetString("EFzmUnL", unlockStrtTm.ToString());
                        About.transform.GetChild(1).GetComponent<Button>().interactable = false;
                        About.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
                    }
                }
            }
        });
        if (placeVd == 0)
        {
            loadV("YOUR_TAPSELL_ZONE_ID_1", false);
        }
        else if (placeVd == 1)
        {
            loadV("YOUR_TAPSELL_ZONE_ID_2", false);
        }
        else
        {
            loadV("YOUR_TAPSELL_ZONE_ID_3", false);
        }
    }

    /// <summary>
    /// Requests an ad and shows it as soon as one is available. The no-ad, error and no-network
    /// callbacks leave a dialog with its button shown. An expiring ad is dropped and requested
    /// again in the same zone, with caching still off.
    /// </summary>
    private void loadV(string zone, bool cached)
    {
        Tapsell.requestAd(zone, cached,
            delegate (TapsellAd result)
            {
                Debug.Log("Action: onAdAvailable");
                hideDialog();
                ad = result;
                TapsellShowOptions options = new TapsellShowOptions();
                options.backDisabled = false;
                options.immersiveMode = true;
                options.rotationMode = TapsellShowOptions.ROTATION_UNLOCKED;
                options.showDialog = true;
                Tapsell.showAd(ad, options);
            },
            delegate (string zoneId)
            {
                Debug.Log("No Ad Available");
                showDialog("در حال حاضر ویدیویی\nبرای نمایش وجود ندارد\nلطفا بعدا تلاش کنید ", true);
            },
            delegate (TapsellError error)
            {
                Debug.Log(error.error);
                showDialog(error.error, true);
            },
            delegate (string zoneId)
            {
                Debug.Log("No Network: " + zoneId);
                showDialog("لطفا اینترنت را چک کنید و\nدوباره امتحان کنید ...", true);
            },
            delegate (TapsellAd result)
            {
                Debug.Log("Expiring");
                ad = null;
                loadV(result.zoneId, false);
            }
        );
    }
    
    public void hideDialog()
    {
        Dialog.SetActive(false);
    }

    public void showDialog(string expl, bool showBtn)
    {
        // showBtn shows or hides Dialog child 2; callers pass false while waiting on an outside
        // service.
        Dialog.SetActive(true);
        Dialog.GetComponentInChildren<Text>().text = Fa.faConvert(expl);
        Dialog.transform.GetChild(2).gameObject.SetActive(showBtn);
    }

    public void SetState(int newState)
    {
        state = newState;
    }

    public void TeleButton()
    {
        // Only the flag is set here; the 17-coin reward is paid in OnApplicationPause when the app
        // loses focus after the link opens.
        insClicked = false;  teleClicked = true; PlaySound(alllaudio[0]);
        Application.OpenURL("tg://join?invite=EXAMPLE_INVITE_CODE");
    }

    public void InsButton()
    {
        teleClicked = false;  insClicked = true; PlaySound(alllaudio[0]);
        Application.OpenURL("instagram://user?username=example_studio");
    }

    /// <summary>
    /// On pause, a pending follow pays 17 coins once per network, and tlCC or insCC is saved so the
    /// reward is never paid again. On resume, the claimed follow label becomes "_", both flags are
    /// cleared and the About coin label is refreshed. If pkgchk is set, installs are rescanned and
    /// any new one may pay a gift. When the state is neither 0 nor 3, gfDgShw stays set, so the
    /// gift is shown on a later resume.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            if (teleClicked && tlCC == 0)
            {
                tlCC = 1;
                PlayerPrefs.SetString("FGLtl", encode(tlCC + ""));
                coins += 17;
                PlayerPrefs.SetString("lxRvCl", encode(coins + ""));
                PlayerPrefs.SetInt("lxRvClFk", coins - 10);
            }
            else if (insClicked && insCC == 0)
            {
                insCC = 1;
                PlayerPrefs.SetString("PVGLin", encode(insCC + ""));
                coins += 17;
                PlayerPrefs.SetString("lxRvCl", encode(coins + ""));
                PlayerPrefs.SetInt("lxRvClFk", coins - 10);
            }
        }
        else
        {
            if (teleClicked && tlCC == 1)
                About.transform.GetChild(3).gameObject.GetComponentInChildren<Text>().text = "_";
            if (insClicked && insCC == 1)
                About.transform.GetChild(2).gameObject.GetComponentInChildren<Text>().text = "_";
            teleClicked = false;
            insClicked = false;
            About.transform.GetChild(8).gameObject.GetComponentInChildren<Text>().text = Fa.faConvert("" + (coins - 10));
            if (pkgchk == true)
            {
                chkgftInsl();
                if (gfDgShw != 0)
                {
                    if (state == 0 || state == 3)
                    {
                        CloseAbout();
                        if (state != 18)
                        {
                            tempState = state;
                        }
                        state = 18;
                        string[] gameNames = new string[] { "بازی", "خواستگاری", "مرشد", "سلطان قلبها", "چوپان", "معجون", "شاهدخت" };
                        cnvs.transform.GetChild(4).gameObject.SetActive(true);
                        // gfDgShw is the package index + 1, so package 0 takes its name from
                        // gameNames[1].
                        cnvs.transform.GetChild(4).transform.GetChild(1).transform.GetChild(0).gameObject.GetComponent<Text>().text = Fa.faConvert(" +50 سکه جایزه نصب\nبازی " + gameNames[gfDgShw]);
                        cnvs.transform.GetChild(4).transform.GetChild(0).gameObject.GetComponentInChildren<Text>().text = Fa.faConvert("" + (coins - 10));
                        cnvs.transform.GetChild(4).transform.GetChild(1).transform.GetChild(1).GetComponent<Button>().interactable = true;
                        gfDgShw = 0;
                        // The balance is read for the dialog before the 50 coins are added, so the
                        // counter shown is the old value.
                        coins += 50;
                        PlayerPrefs.SetString("lxRvCl", encode(coins + ""));
                        PlayerPrefs.SetInt("lxRvClFk", coins - 10);

                        PlaySound(alllaudio[0]);
                        PlaySound(alllaudio[2]);
                    }
                }
            }
        }

    }
}
