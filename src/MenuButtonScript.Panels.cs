/*
 * Runs the menu's modal panels: the About panel, the rating prompt, the league panel, name entry
 * and the scarecrow picker. The openers check the shared state field before acting and set it to
 * the panel's own value (3, 5 or 17), and the closers set it back, so openers gated on state 0 do
 * nothing while another panel is up. Lasting progress is kept in PlayerPrefs: the tutorial step
 * under HYOhpNmzz, the rating prompt flag under strdlg, the chosen scarecrow under FGoMrSl, and
 * timestamps in milliseconds. Tutorial steps 11 to 13 advance through opening the league panel and
 * then opening or closing the scarecrow dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

public partial class MenuButtonScript : MonoBehaviour
{   
    /// <summary>
    /// Opens the About panel only when the caller's state matches the current state, so a press
    /// from a screen that is no longer active does nothing. It also decides whether the video
    /// button (About child 1) can be pressed, based on a use count and a stored unlock time.
    /// </summary>
    public void OpenAbout(int fromState)
    {
        // placeVd is set before the state check, so it changes even when the panel does not open:
        // 2 from state 4, 1 from state 17, 0 from anything else.
        if (fromState == 4) { placeVd = 2; }
        else if (fromState == 17) { placeVd = 1; }
        else { placeVd = 0; }
        if (state == fromState)
        {
            // The current state is saved so CloseAbout can return to the screen the panel was
            // opened from.
            tempState = state;
            pkgchk = true;
            PlaySound(alllaudio[0]);
            state = 3;
            About.SetActive(true);
            // The coin label shows coins less 10; with coins at 25 it reads 15.
            About.transform.GetChild(8).gameObject.GetComponentInChildren<Text>().text = Fa.faConvert("" + (coins - 10));
            if (tlCC == 1)
            {
                // A flag of 1 replaces the label text with an underscore.
                About.transform.GetChild(3).gameObject.GetComponentInChildren<Text>().text = "_";
            }
            if (insCC == 1)
            {
                About.transform.GetChild(2).gameObject.GetComponentInChildren<Text>().text = "_";
            }
            AbtBtn.transform.GetChild(0).gameObject.SetActive(false);
            // countVd is the stored use count that, at 3, locks the video button until the time in
            // EFzmUnL has passed.
            countVd = PlayerPrefs.GetInt("EFgnnCn");
            // The time is in milliseconds, the same unit as the timestamps stored under "EFzmUnL"
            // and "MtRmPO".
            long timeNow = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            // Defaults to now, so the first run, which has no stored time, gives a difference of
            // 0.
            unlockStrtTm = timeNow;
            if (PlayerPrefs.HasKey("EFzmUnL"))
            {
                // The stored string is parsed as a number; if the key is missing the fallback is
                // now.
                unlockStrtTm = Convert.ToInt64(PlayerPrefs.GetString("EFzmUnL", timeNow.ToString()));
            }
            else
            {
                // Stores now, so on later openings the difference is compared against this moment.
                PlayerPrefs.SetString("EFzmUnL", timeNow.ToString());
            }

            // Positive means the unlock time is still ahead; with the stored time 5000 ms in the
            // future, differUnlk is 5000 and the button stays locked while countVd is 3.
            differUnlk = unlockStrtTm - timeNow;
            Debug.Log("differUnlk:  " + differUnlk + "   countVd: " + countVd);

            // The button starts disabled with its lock overlay (child 1) shown, and is re-enabled
            // below only if the condition holds.
            About.transform.GetChild(1).GetComponent<Button>().interactable = false;
            About.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);

            // Unlocked when the count is anything other than 3, or when it is 3 and the unlock
            // time has been reached.
            if ((countVd != 3) || ((countVd == 3) && (differUnlk <= 0)))
            {
                About.transform.GetChild(1).GetComponent<Button>().interactable = true;
                About.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
                // After the wait has run out the count goes back to 0 and is saved, so the next
                // lock needs three more uses.
                if (countVd == 3)
                {
                    countVd = 0;
                    PlayerPrefs.SetInt("EFgnnCn", countVd);
                }
            }
        }
    }
    /// <summary>
    /// Clears the flags set by the About panel and restores the state saved by OpenAbout.
    /// </summary>
    public void CloseAbout()
    {
        pkgchk = false;
        teleClicked = false;
        insClicked = false;
        PlaySound(alllaudio[0]);
        state = tempState;
        About.SetActive(false);
    }
    /// <summary>
    /// Closes the rating prompt (canvas child 5), going back to state 4 with canvas child 2 made
    /// interactable when opnInFsl is set, and to state 0 otherwise.
    /// </summary>
    public void CloseStr()
    {
        PlaySound(alllaudio[0]);
        if (opnInFsl)
        {
            state = 4;
            cnvs.transform.GetChild(2).gameObject.GetComponent<CanvasGroup>().interactable = true;
        }
        else
        {
            state = 0;
        }
        cnvs.transform.GetChild(5).gameObject.SetActive(false);
    }
    /// <summary>
    /// Forwards to the rating script on canvas child 5, but only from the main state 0.
    /// </summary>
    public void givStar()
    {
        if (state == 0)
        {
            cnvs.transform.GetChild(5).GetComponent<NativeShareScript>().givestar();
        }
    }
    /// <summary>
    /// Handles a press on the rating prompt itself: restores the state the same way as CloseStr,
    /// then records 5 in shwEmtz and strdlg.
    /// </summary>
    public void StrClickd()
    {
        PlaySound(alllaudio[0]);
        if (opnInFsl)
        {
            state = 4;
            cnvs.transform.GetChild(2).gameObject.GetComponent<CanvasGroup>().interactable = true;
        }
        else
        {
            state = 0;
        }
        // Any value other than 0 keeps ClsLg from showing the prompt again, so saving 5 stops it
        // for good.
        shwEmtz = 5;
        PlayerPrefs.SetInt("strdlg", 5);
        cnvs.transform.GetChild(5).gameObject.SetActive(false);

        // The rating call comes after the panel is hidden and the state is restored.
        cnvs.transform.GetChild(5).GetComponent<NativeShareScript>().givestar();
    }
    /// <summary>
    /// Opens the league panel (canvas child 10) from the main state, or from the tutorial state 11
    /// when the tutorial is at step 11.
    /// </summary>
    public void OpenLg()
    {
        if ((state == 0) || ((state == 11) && (hlpNmMz == 11)))
        {
            // Counts how often the league panel has been opened.
            PlayerPrefs.SetInt("Srvlig", PlayerPrefs.GetInt("Srvlig", 0) + 1);
            PlaySound(alllaudio[0]);
            cnvs.transform.GetChild(10).gameObject.SetActive(true);
            // The tutorial check is made before state is set to 5, because state 11 is part of the
            // condition.
            if ((state == 11) && (hlpNmMz == 11))
            {
                // Advances the tutorial from step 11 to 12, saves it, and hides the Sahne hint
                // object.
                hlpNmMz++;
                PlayerPrefs.SetInt("HYOhpNmzz", hlpNmMz);	// 12
                GameObject.Find("Sahne").transform.GetChild(4).gameObject.SetActive(false);
            }
            state = 5;
            // Score is shown less 10, the same way coins are.
            cnvs.transform.GetChild(10).transform.GetChild(0).transform.GetChild(4).GetComponentInChildren<Text>().text = Fa.faConvert("امتیاز شما" + (score - 10) + "  :  ");
            cnvs.transform.GetChild(10).transform.GetChild(5).transform.GetChild(2).transform.GetChild(0).GetComponentInChildren<Text>().text = "" + (score - 10);
            // The league index is capped at 5, so any ligTemp above 5 shows the last entry.
            int pc = ligTemp;
            if (pc > 5)
            {
                pc = 5;
            }
            lgContain.transform.GetChild(pc).gameObject.GetComponent<Image>().enabled = true;
            // Scrolls the strip so the current league sits in place: x = -952 + pc * 238, so pc 0
            // gives -952, pc 4 gives 0 and pc 5 gives 238.
            lgContain.GetComponent<RectTransform>().anchoredPosition = new Vector2((-952 + (pc * 238)), 74.6f);
            // Leagues above the current one are greyed out; the last two children are not touched.
            // With 8 children and pc 2, children 3, 4 and 5 turn dark grey.
            for (int i = pc + 1; i < (lgContain.transform.childCount - 2); i++)
            {
                lgContain.transform.GetChild(i).transform.GetChild(0).gameObject.GetComponent<Image>().color = darkGray;
                lgContain.transform.GetChild(i).transform.GetChild(1).gameObject.GetComponent<Image>().color = darkGray;
                lgContain.transform.GetChild(i).transform.GetChild(2).gameObject.GetComponent<Text>().color = darkGray;
            }
        }
    }
    /// <summary>
    /// Saves the player name from the input on canvas child 15 and continues with the user request;
    /// with checkName false the input is not read and the panel just closes and continues.
    /// </summary>
    public void sveNme(bool checkName)
    {
        if (checkName)
        {
            PlaySound(alllaudio[0]);
            string newInpText = cnvs.transform.GetChild(15).GetChild(1).gameObject.GetComponent<InputField>().text;
            // An empty name shows an error toast and leaves the panel open.
            if (newInpText.Length == 0)
            {
                txError.GetComponent<Text>().text = Fa.faConvert("ابتدا نام خود را وارد کنید");
                txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
            }
            else if (((Regex.IsMatch(newInpText, @"\b" + Regex.Escape("کس") + @"\b")) ||
                     (Regex.IsMatch(newInpText, @"\b" + Regex.Escape("ممه") + @"\b"))))
            {
                txError.GetComponent<Text>().text = Fa.faConvert("لطفا بخش های نامناسب نام\nرا حذف کن");
                txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
            }
            else if ((newInpText.Contains("کوس")) || (newInpText.Contains("کیر")) ||
                     (newInpText.Contains("تخم")) || (newInpText.Contains("کون")) ||
                     (newInpText.Contains("لاشی")) || (newInpText.Contains("جنده")) ||
                     (newInpText.Contains("گایید")) || (newInpText.Contains("سکس")))
            {
                txError.GetComponent<Text>().text = Fa.faConvert("لطفا بخش های نامناسب نام\nرا حذف کن");
                txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
            }
            else
            {
                // Only a name that passes every check is saved; both paths then close the panel
                // and choose the next step by whether HDmDv is present.
                PlayerPrefs.SetString("SrvUrNm", newInpText);
                cnvs.transform.GetChild(15).gameObject.SetActive(false);
                if (PlayerPrefs.HasKey("HDmDv"))
                {
                    // With HDmDv already stored the user is requested, otherwise submitIfNot(1)
                    // runs.
                    reqUsr();
                }
                else
                {
                    submitIfNot(1);
                }
            }
        }
        else
        {
            cnvs.transform.GetChild(15).gameObject.SetActive(false);
            if (PlayerPrefs.HasKey("HDmDv"))
            {
                reqUsr();
            }
            else
            {
                submitIfNot(1);
            }
        }
    }
    /// <summary>
    /// Runs as the name is typed: cleans the input text in place and writes a converted copy to
    /// FaText for display.
    /// </summary>
    public void MakeFaOnChange(Text FaText)
    {
        InputField nameField = cnvs.transform.GetChild(15).GetChild(1).GetComponent<InputField>();
        // Each Replace is one pass, so four spaces become two rather than one; hyphens are
        // removed, and commas and @ become spaces.
        nameField.text = nameField.text.Replace("  ", " ").Replace("-", string.Empty).Replace(",", " ").Replace("@", " ");

        FaText.text = Fa.faConvert(nameField.text);
    }
    /// <summary>
    /// Switches the league panel tabs: 0 highlights header 0 and shows page 4, and any other value
    /// highlights header 1 and shows page 5.
    /// </summary>
    public void slctTab(int tbNm)
    {
        if (tbNm == 0)
        {
            cnvs.transform.GetChild(10).GetChild(3).GetChild(1).GetComponent<Image>().color = darkGray;
            cnvs.transform.GetChild(10).GetChild(3).GetChild(0).GetComponent<Image>().color = Color.white;
            cnvs.transform.GetChild(10).GetChild(4).gameObject.SetActive(true);
            cnvs.transform.GetChild(10).GetChild(5).gameObject.SetActive(false);
        }
        else
        {
            cnvs.transform.GetChild(10).GetChild(3).GetChild(0).GetComponent<Image>().color = darkGray;
            cnvs.transform.GetChild(10).GetChild(3).GetChild(1).GetComponent<Image>().color = Color.white;
            cnvs.transform.GetChild(10).GetChild(5).gameObject.SetActive(true);
            cnvs.transform.GetChild(10).GetChild(4).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Closes the league panel and returns to state 0.
    /// </summary>
    public void ClsLg()
    {
        cnvs.transform.GetChild(10).gameObject.SetActive(false);
        state = 0;
        PlaySound(alllaudio[0]);
        // At tutorial step 12 the tutorial manager is called to show its next hint.
        if (hlpNmMz == 12)
        {
            HlpMngr();
        }
        // The rating prompt appears once here: when lastfsl is 1 and it has never been shown,
        // state becomes 3, and shwEmtz and strdlg are set to 1 so this branch does not run again.
        if (((state == 0) && (lastfsl == 1)) && (shwEmtz == 0))
        {
            state = 3;
            shwEmtz = 1;
            PlayerPrefs.SetInt("strdlg", 1);
            cnvs.transform.GetChild(5).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Opens the scarecrow dialog (canvas child 1) from the main state, from the tutorial at step
    /// 12, or from state 11 with a reminder pending.
    /// </summary>
    public void OpenMtrDlg()
    {
        if ((state == 0) ||
            ((state == 11) && (hlpNmMz == 12)) ||
            ((state == 11) && (remind)))
        {
            // Before tutorial step 12 nothing happens even if the state check passed.
            if (hlpNmMz >= 12)
            {
                remind = false;
                klgh.SetActive(false);
                GameObject.Find("Sahne").transform.GetChild(4).gameObject.SetActive(false);
                // Opening from the tutorial moves it from step 12 to 13, and the tutorial manager
                // is then called for step 13.
                if ((state == 11) && (hlpNmMz == 12))
                {
                    hlpNmMz++;
                    PlayerPrefs.SetInt("HYOhpNmzz", hlpNmMz);
                    GameObject.Find("Sahne").transform.GetChild(4).gameObject.SetActive(false);
                }
                // State 17 marks the dialog as open; OpenAbout maps this state to placeVd 1.
                state = 17;
                if (hlpNmMz == 13)
                {
                    HlpMngr();
                }
                cnvs.transform.GetChild(1).gameObject.SetActive(true);
                cnvs.transform.GetChild(1).transform.GetChild(1).gameObject.GetComponentInChildren<Text>().text = Fa.faConvert("" + (coins - 10));
                // Child n of BgMtr is the card for scarecrow n; each card's button (its child 1)
                // is greyed with its animation stopped when it is the selected scarecrow, and
                // white and animated otherwise.
                BgMtr = cnvs.transform.GetChild(1).GetChild(0);
                if (slcMt == 1)
                {
                    BgMtr.transform.GetChild(1).GetChild(1).GetComponent<Animator>().enabled = false;
                    BgMtr.transform.GetChild(1).GetChild(1).GetComponent<Image>().color = Color.gray;
                    BgMtr.transform.GetChild(1).GetChild(1).GetComponentInChildren<Text>().text = Fa.faConvert("انتخاب شده");
                }
                else
                {
                    BgMtr.transform.GetChild(1).GetChild(1).GetComponent<Animator>().enabled = true;
                    BgMtr.transform.GetChild(1).GetChild(1).GetComponent<Image>().color = Color.white;
                    BgMtr.transform.GetChild(1).GetChild(1).GetComponentInChildren<Text>().text = Fa.faConvert("انتخاب");
                }
                if (slcMt == 2)
                {
                    BgMtr.transform.GetChild(2).GetChild(1).GetComponent<Animator>().enabled = false;
                    BgMtr.transform.GetChild(2).GetChild(1).GetComponent<Image>().color = Color.gray;
                    BgMtr.transform.GetChild(2).GetChild(1).GetComponentInChildren<Text>().text = Fa.faConvert("انتخاب شده");
                }
                else
                {
                    BgMtr.transform.GetChild(2).GetChild(1).GetComponent<Animator>().enabled = true;
                    BgMtr.transform.GetChild(2).GetChild(1).GetComponent<Image>().color = Color.white;
                    BgMtr.transform.GetChild(2).GetChild(1).GetComponentInChildren<Text>().text = Fa.faConvert("انتخاب");
                }
                if (slcMt == 3)
                {
                    BgMtr.transform.GetChild(3).GetChild(1).GetComponent<Animator>().enabled = false;
                    BgMtr.transform.GetChild(3).GetChild(1).GetComponent<Image>().color = Color.gray;
                    BgMtr.transform.GetChild(3).GetChild(1).GetComponentInChildren<Text>().text = Fa.faConvert("انتخاب شده");
                }
                else
                {
                    BgMtr.transform.GetChild(3).GetChild(1).GetComponent<Animator>().enabled = true;
                    BgMtr.transform.GetChild(3).GetChild(1).GetComponent<Image>().color = Color.white;
                    BgMtr.transform.GetChild(3).GetChild(1).GetComponentInChildren<Text>().text = Fa.faConvert("انتخاب");
                }
                if (slcMt == 4)
                {
                    BgMtr.transform.GetChild(4).GetChild(1).GetComponent<Animator>().enabled = false;
                    BgMtr.transform.GetChild(4).GetChild(1).GetComponent<Image>().color = Color.gray;
                    BgMtr.transform.GetChild(4).GetChild(1).GetComponentInChildren<Text>().text = Fa.faConvert("انتخاب شده");
                }
                else
                {
                    BgMtr.transform.GetChild(4).GetChild(1).GetComponent<Animator>().enabled = true;
                    BgMtr.transform.GetChild(4).GetChild(1).GetComponent<Image>().color = Color.white;
                    BgMtr.transform.GetChild(4).GetChild(1).GetComponentInChildren<Text>().text = Fa.faConvert("انتخاب");
                }
                if (slcMt == 5)
                {
                    BgMtr.transform.GetChild(5).GetChild(1).GetComponent<Animator>().enabled = false;
                    BgMtr.transform.GetChild(5).GetChild(1).GetComponent<Image>().color = Color.gray;
                    BgMtr.transform.GetChild(5).GetChild(1).GetComponentInChildren<Text>().text = Fa.faConvert("انتخاب شده");
                }
                else
                {
                    BgMtr.transform.GetChild(5).GetChild(1).GetComponent<Animator>().enabled = true;
                    BgMtr.transform.GetChild(5).GetChild(1).GetComponent<Image>().color = Color.white;
                    BgMtr.transform.GetChild(5).GetChild(1).GetComponentInChildren<Text>().text = Fa.faConvert("انتخاب");
                }
                // Every detail overlay is hidden and OvrOpn cleared, so the dialog always opens on
                // the card list.
                MtrDlgOvr.transform.GetChild(0).gameObject.SetActive(false);
                MtrDlgOvr.transform.GetChild(1).gameObject.SetActive(false);
                MtrDlgOvr.transform.GetChild(2).gameObject.SetActive(false);
                MtrDlgOvr.transform.GetChild(3).gameObject.SetActive(false);
                MtrDlgOvr.transform.GetChild(4).gameObject.SetActive(false);
                MtrDlgOvr.SetActive(false);
                OvrOpn = false;
                PlaySound(alllaudio[0]);
            }
        }
    }
    /// <summary>
    /// Clears OvrOpn first, so ClsMt closes the whole dialog even if a detail overlay is open.
    /// </summary>
    public void ClsMtShp()
    {
        OvrOpn = false;
        ClsMt();
    }
    /// <summary>
    /// Closes in two steps: with an overlay open only the overlay is hidden; otherwise the dialog
    /// closes and the scene scarecrow is rebuilt from slcMt.
    /// </summary>
    public void ClsMt()
    {
        if (OvrOpn)
        {
            MtrDlgOvr.transform.GetChild(0).gameObject.SetActive(false);
            MtrDlgOvr.transform.GetChild(1).gameObject.SetActive(false);
            MtrDlgOvr.transform.GetChild(2).gameObject.SetActive(false);
            MtrDlgOvr.transform.GetChild(3).gameObject.SetActive(false);
            MtrDlgOvr.transform.GetChild(4).gameObject.SetActive(false);
            MtrDlgOvr.SetActive(false);
            OvrOpn = false;
        }
        else
        {
            state = 0;
            cnvs.transform.GetChild(1).gameObject.SetActive(false);
            // klgh is shown only while noCrows is 0; picking a scarecrow sets noCrows to 1 and so
            // hides it.
            if (noCrows == 0)
            {
                klgh.SetActive(true);
            }
            else
            {
                klgh.SetActive(false);
            }
            // All six models are hidden first, so at most one of children 0 to 4 is visible after
            // the chain below; an slcMt outside 1 to 5 leaves none.
            Mtr.transform.GetChild(0).gameObject.SetActive(false);
            Mtr.transform.GetChild(1).gameObject.SetActive(false);
            Mtr.transform.GetChild(2).gameObject.SetActive(false);
            Mtr.transform.GetChild(3).gameObject.SetActive(false);
            Mtr.transform.GetChild(4).gameObject.SetActive(false);
            Mtr.transform.GetChild(5).gameObject.SetActive(false);
            // Scarecrow n's model is child n - 1 of Mtr.
            if (slcMt == 1)
            {
                Mtr.transform.GetChild(0).gameObject.SetActive(true);
            }
            else if (slcMt == 2)
            {
                Mtr.transform.GetChild(1).gameObject.SetActive(true);
            }
            else if (slcMt == 3)
            {
                Mtr.transform.GetChild(2).gameObject.SetActive(true);
            }
            else if (slcMt == 4)
            {
                Mtr.transform.GetChild(3).gameObject.SetActive(true);
            }
            else if (slcMt == 5)
            {
                Mtr.transform.GetChild(4).gameObject.SetActive(true);
            }
            // timeRunMt is reset to 14 on every full close.
            timeRunMt = 14;
            // Child 5 of Mtr is only shown after the tutorial reaches step 12, with lastfsl of at
            // least 2, and while noCrows is 0.
            if ((lastfsl >= 2) &&
                (hlpNmMz >= 12) &&
                (noCrows == 0))
            {
                Mtr.transform.GetChild(5).gameObject.SetActive(true);
            }
            // Closing the dialog at tutorial step 12 advances it to 13 as well, in the same way as
            // opening it from the tutorial.
            if (hlpNmMz == 12)
            {
                hlpNmMz++;
                PlayerPrefs.SetInt("HYOhpNmzz", hlpNmMz);
                GameObject.Find("Sahne").transform.GetChild(4).gameObject.SetActive(false);
            }
            PlaySound(alllaudio[0]);
        }
    }
    /// <summary>
    /// Handles a tap on scarecrow num from 1 to 5; a tap on the one already selected, or on any
    /// other number, does nothing. An owned scarecrow (flag 1) is selected at once; an unowned one
    /// (flag 0) opens its overlay or shows a level message.
    /// </summary>
    public void SlctMt(int num)
    {
        if ((num == 1) && (slcMt != 1))
        {
            PlaySound(alllaudio[0]);
            if (mtHvOn == 1)
            {
                timeRunMt = 14;
                // Stores an end time 172800000 ms ahead, which is 48 hours from now, in the same
                // millisecond units used for EFzmUnL.
                PlayerPrefs.SetString("MtRmPO", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + 172800000).ToString());
                // noCrows is set before ClsMt runs, so the close hides klgh and Mtr child 5.
                noCrows = 1;
                PlayerPrefs.SetInt("KwKggSw", 1);
                slcMt = 1;
                // The selection is saved through encode, not as a plain number.
                PlayerPrefs.SetString("FGoMrSl", encode(1.ToString()));

                // With OvrOpn cleared, ClsMt takes the full-close path and shows the newly chosen
                // model.
                OvrOpn = false;
                ClsMt();
                // Mtr child 6 is shown after the close, because ClsMt only hides children 0 to 5.
                Mtr.transform.GetChild(6).gameObject.SetActive(true);
                PlaySound(alllaudio[15]);
            }
            else if (mtHvOn == 0)
            {
                // Scarecrow 1 has no level gate: its overlay always opens, with sub-child 1 when
                // ligTemp is 0 or more and sub-child 2 otherwise.
                OvrOpn = true;
                MtrDlgOvr.SetActive(true);
                MtrDlgOvr.transform.GetChild(0).gameObject.SetActive(true);
                if (ligTemp >= 0)
                {
                    MtrDlgOvr.transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    MtrDlgOvr.transform.GetChild(0).transform.GetChild(2).gameObject.SetActive(true);
                }
            }
        }
        else if ((num == 2) && (slcMt != 2))
        {
            PlaySound(alllaudio[0]);
            if (mtHvTw == 1)
            {
                timeRunMt = 14;
                PlayerPrefs.SetString("MtRmPO", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + 172800000).ToString());
                noCrows = 1;
                PlayerPrefs.SetInt("KwKggSw", 1);
                slcMt = 2;
                PlayerPrefs.SetString("FGoMrSl", encode(2.ToString()));

                OvrOpn = false;
                ClsMt();
                Mtr.transform.GetChild(6).gameObject.SetActive(true);
                PlaySound(alllaudio[15]);
            }
            else if (mtHvTw == 0)
            {
                OvrOpn = true;
                MtrDlgOvr.SetActive(true);
                MtrDlgOvr.transform.GetChild(1).gameObject.SetActive(true);
                // Scarecrow 2 also always opens its overlay, with sub-child 1 from ligTemp 2 and
                // sub-child 2 below that.
                if (ligTemp >= 2)
                {
                    MtrDlgOvr.transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    MtrDlgOvr.transform.GetChild(1).transform.GetChild(2).gameObject.SetActive(true);
                }
            }
        }
        else if ((num == 3) && (slcMt != 3))
        {
            PlaySound(alllaudio[0]);
            if (mtHvThr == 1)
            {
                timeRunMt = 14;
                PlayerPrefs.SetString("MtRmPO", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + 172800000).ToString());
                noCrows = 1;
                PlayerPrefs.SetInt("KwKggSw", 1);
                slcMt = 3;
                PlayerPrefs.SetString("FGoMrSl", encode(3.ToString()));

                OvrOpn = false;
                ClsMt();
                Mtr.transform.GetChild(6).gameObject.SetActive(true);
                PlaySound(alllaudio[15]);
            }
            else if (mtHvThr == 0)
            {
                // Scarecrows 3 to 5 have two limits: below the lower one a level message is shown
                // instead of the overlay, and at or above the higher one the overlay shows
                // sub-child 1. For scarecrow 3 these are ligTemp 1 and 2, so ligTemp 1 opens the
                // overlay with sub-child 2.
                if (ligTemp >= 1)
                {
                    OvrOpn = true;
                    MtrDlgOvr.SetActive(true);
                    MtrDlgOvr.transform.GetChild(2).gameObject.SetActive(true);
                    if (ligTemp >= 2)
                    {
                        MtrDlgOvr.transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(true);
                    }
                    else
                    {
                        MtrDlgOvr.transform.GetChild(2).transform.GetChild(2).gameObject.SetActive(true);
                    }
                }
                else
                {
                    txError.GetComponent<Text>().text = Fa.faConvert("این مترسک در سطح «2»\nقابل انتخاب هست!");
                    txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
                }
            }
        }
        else if ((num == 4) && (slcMt != 4))
        {
            PlaySound(alllaudio[0]);
            if (mtHvFor == 1)
            {
                timeRunMt = 14;
                PlayerPrefs.SetString("MtRmPO", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + 172800000).ToString());
                noCrows = 1;
                PlayerPrefs.SetInt("KwKggSw", 1);
                slcMt = 4;
                PlayerPrefs.SetString("FGoMrSl", encode(4.ToString()));

                OvrOpn = false;
                ClsMt();
                Mtr.transform.GetChild(6).gameObject.SetActive(true);
                PlaySound(alllaudio[15]);
            }
            else if (mtHvFor == 0)
            {
                // For scarecrow 4 the limits are ligTemp 2 and 3.
                if (ligTemp >= 2)
                {
                    OvrOpn = true;
                    MtrDlgOvr.SetActive(true);
                    MtrDlgOvr.transform.GetChild(3).gameObject.SetActive(true);
                    if (ligTemp >= 3)
                    {
                        MtrDlgOvr.transform.GetChild(3).transform.GetChild(1).gameObject.SetActive(true);
                    }
                    else
                    {
                        MtrDlgOvr.transform.GetChild(3).transform.GetChild(2).gameObject.SetActive(true);
                    }
                }
                else
                {
                    txError.GetComponent<Text>().text = Fa.faConvert("این مترسک در سطح «3»\nقابل انتخاب هست!");
                    txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
                }
            }
        }
        else if ((num == 5) && (slcMt != 5))
        {
            PlaySound(alllaudio[0]);
            if (mtHvFiv == 1)
            {
                timeRunMt = 14;
                PlayerPrefs.SetString("MtRmPO", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + 172800000).ToString());
                noCrows = 1;
                PlayerPrefs.SetInt("KwKggSw", 1);
                slcMt = 5;
                PlayerPrefs.SetString("FGoMrSl", encode(5.ToString()));

                OvrOpn = false;
                ClsMt();
                Mtr.transform.GetChild(6).gameObject.SetActive(true);
                PlaySound(alllaudio[15]);
            }
            else if (mtHvFiv == 0)
            {
                // For scarecrow 5 the limits are ligTemp 3 and 4; ligTemp 3 opens the overlay with
                // sub-child 2.
                if (ligTemp >= 3)
                {
                    OvrOpn = true;
                    MtrDlgOvr.SetActive(true);
                    MtrDlgOvr.transform.GetChild(4).gameObject.SetActive(true);
                    if (ligTemp >= 4)
                    {
                        MtrDlgOvr.transform.GetChild(4).transform.GetChild(1).gameObject.SetActive(true);
                    }
                    else
                    {
                        MtrDlgOvr.transform.GetChild(4).transform.GetChild(2).gameObject.SetActive(true);
                    }
                }
                else
                {
                    txError.GetComponent<Text>().text = Fa.faConvert("این مترسک در سطح «4»\nقابل انتخاب هست!");
                    txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
                }
            }
        }
    }
}
