/*
 * Talks to the game's server over WWW form posts and turns the replies into stored values and menu
 * UI. DvGftAndSndDt packs counters kept in PlayerPrefs into a report, and WaitForRecGft grants a
 * 60-coin reward when the reply asks for it. reqUsr asks for the leaderboard, and WaitForRecGetAll
 * writes the reply into the prebuilt rows of scrContain and scrContainFr. AddFrd appends friend
 * codes to the FGuuFr key and refreshes the board. WaitForInsr stores the device id HDmDv that the
 * other requests send, and each request runs as a coroutine whose result arrives on a later frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using TapsellSDK;
using System;
using UnityEngine.UI;

public partial class MenuButtonScript : MonoBehaviour {

    public static TapsellAd ad = null;

    /// <summary>
    /// Sends the counters only once a device id is stored under HDmDv; without it, submitIfNot(2)
    /// runs instead and nothing is posted here.
    /// </summary>
    void DvGftAndSndDt ()
    {
        if ( PlayerPrefs.HasKey("HDmDv")  )
        {
            string url = urlBase + "/gvdv.php";
            string hDmDv = PlayerPrefs.GetString("HDmDv");
            // If "PLYdy" was never stored, the default is the current time, so days comes out as
            // 0 days.
            long firstPlay = Convert.ToInt64(PlayerPrefs.GetString("PLYdy", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond).ToString()));
            long nowTm = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            // 86400000 is the number of milliseconds in a day, and integer division drops the
            // remainder, so 47 hours apart (169200000 ms) gives 1 day.
            long days = (nowTm - firstPlay) / 86400000;
            int zmn = PlayerPrefs.GetInt("SrvRhnm1", 0);
            int jmn = PlayerPrefs.GetInt("SrvRhnm2", 0);
            int fmn = 0;
            // fmn is read from SrvRhnmFsl only when lastfsl is 3 or more; otherwise the report
            // carries 0 for it.
            if (lastfsl >= 3)
            {
                fmn = PlayerPrefs.GetInt("SrvRhnmFsl", 0);
            }
            int pvk = PlayerPrefs.GetInt("SrvKmVij", 0);
            int mtrBought = PlayerPrefs.GetInt("SrvMTR", 0);
            int lgOpened = PlayerPrefs.GetInt("Srvlig", 0);
            int shares = PlayerPrefs.GetInt("SrvDvt", 0);
            int inviteCoins = PlayerPrefs.GetInt("SrvCCdv", 0);
            int bannerClicks = PlayerPrefs.GetInt("SrvBnr", 0);
            int gameClicks = PlayerPrefs.GetInt("SrvGmBt", 0);
            int friendsAdded = PlayerPrefs.GetInt("SrvSdFr", 0);
            // Sum of four pack counters, each read with GetInt's default of 0 for a missing key.
            int packsBought = PlayerPrefs.GetInt("itemPk1") + PlayerPrefs.GetInt("itemPk2") + PlayerPrefs.GetInt("itemPk3") + PlayerPrefs.GetInt("itemPk4");
            int NmBk = PlayerPrefs.GetInt("SrvNmBkh", 0);
            int videosSeen = PlayerPrefs.GetInt("SrvSeVd", 0);

            WWWForm form = new WWWForm();
            form.AddField("AppVr", PlayerPrefs.GetInt("WjOjSVe"));
            form.AddField("dvUpd", 1);
            form.AddField("dvmy", hDmDv);
            // MSr decodes the stored uHnScll string, parses it as an int and subtracts 10 before
            // sending.
            form.AddField("MSr",   "" + (  int.Parse (  decode( PlayerPrefs.GetString("uHnScll" , "MTA=")  )  ) - 10));
            // DatMy carries 18 values joined by '@' with no field names, then three fixed "00"
            // fields, 21 in all, so each value's position is its only label. coins is sent minus
            // 10, the same offset as the lxRvClFk copy saved in WaitForRecGft.
            form.AddField("DatMy", ( (lvlChanger(lastfsl) + lastlvl)  + "@" + days  + "@" + ( coins - 10) +  "@" + zmn + "@" + jmn + "@" + fmn +  "@" + pvk +  "@" + mtrBought +  "@" + bannerClicks + "@" + gameClicks + "@" + lgOpened + "@" + shares +  "@" + inviteCoins +   "@"   + friendsAdded +  "@"   + packsBought +  "@" + videosSeen + "@" + PlayerPrefs.GetInt("WjOjSVe") + "@" + NmBk + "@00@00@00"  ));

            WWW www = new WWW(url, form);
            // The reply is handled by WaitForRecGft, a frame or more later.
            StartCoroutine(WaitForRecGft(www));

        }
        else
        {
            submitIfNot(2);
        }
    }

    /// <summary>
    /// Reads the reply as parts separated by '_', each with its value after the first ':'; a value
    /// of "2" in the first part grants the invite reward.
    /// </summary>
    IEnumerator WaitForRecGft(WWW ww)
    {
        yield return ww;

        if (ww.error == null)
        {
            Debug.Log("Ok! :" + ww.text);

            string[] allText = ww.text.Split('_');
            // If the first part has no ':', IndexOf gives -1, so Substring(0) compares the whole
            // part.
            if ( allText[0].Substring(allText[0].IndexOf(":") + 1) == "2" )
            {
                // DvGfDone is 1 while the reward is being granted and becomes 2 only after the
                // coins are saved. If the reward panel is already open (state 18), it stays 1 and
                // no coins are added.
                DvGfDone = 1;
                // tempState keeps the current state while state is 18, the reward panel state.
                if( state != 18)
                {
                    tempState = state;
                    state = 18;
                    cnvs.transform.GetChild(4).gameObject.SetActive(true);
                    cnvs.transform.GetChild(4).transform.GetChild(1).transform.GetChild(0).gameObject.GetComponent<Text>().text = Fa.faConvert("60 سکه جایزه برای دعوت\nاز دوستتون دریافت کردید");

                    // The counter shows coins - 10 read before the 60 are added below, so it
                    // displays the old balance.
                    cnvs.transform.GetChild(4).transform.GetChild(0).gameObject.GetComponentInChildren<Text>().text = Fa.faConvert("" + ( coins - 10 ));

                    cnvs.transform.GetChild(4).transform.GetChild(1).transform.GetChild(1).GetComponent<Button>().interactable = true;

                    coins = coins + 60;
                    // The balance is saved twice: encoded under lxRvCl, and as coins - 10 under
                    // lxRvClFk.
                    PlayerPrefs.SetString("lxRvCl", encode( coins.ToString()));
                    PlayerPrefs.SetInt("lxRvClFk" ,  ( coins - 10));

                    // SrvCCdv grows by 60 per reward and is reported as inviteCoins by the next
                    // DvGftAndSndDt.
                    PlayerPrefs.SetInt("SrvCCdv", PlayerPrefs.GetInt("SrvCCdv", 0) + 60);
                    PlaySound(alllaudio[0]);
                    PlaySound(alllaudio[2]);
                    DvGfDone = 2;
                   
                }

            }
            if (allText[1].Substring(allText[1].IndexOf(":") + 1) == "2")
            {
            }

        }
        else
        {
            Debug.Log("Error! :" + ww.error);
        }
    }

    /// <summary>
    /// Requests the leaderboard unless noRefresh is set. noRefresh turns true after a successful
    /// reply, and AddFrd clears it before calling here, so until then repeat calls do nothing.
    /// </summary>
    public void reqUsr()
    {
        if (!noRefresh)
        {

            string url = urlBase + "/slt.php";
            WWWForm form = new WWWForm();
            string hDmDv = PlayerPrefs.GetString("HDmDv");
            // The stored name SrvUrNm is sent until a non-"0" reply sets SrvNmSved to 1; after
            // that the literal "updated" is sent instead.
            if (PlayerPrefs.GetInt("SrvNmSved", 0) == 0)
            {
                form.AddField("NmMr", PlayerPrefs.GetString("SrvUrNm", ""));
            }
            else
            {
                form.AddField("NmMr", "updated");
            }
            // The score band comes from ligTemp capped at 5: min = league*100, max = (league+1)*100.
            // The top band widens its max, so ligTemp 2 gives 200..300, and 5 or more gives 500..2000.
            int league = ligTemp;
            if (ligTemp > 5)
                league = 5;
            int maxScr = (league + 1) * 100;
            if (maxScr == 600)
            {
                maxScr = 2000;
            }
            form.AddField("myDv", hDmDv);
            form.AddField("MSr", "" + (int.Parse(decode(PlayerPrefs.GetString("uHnScll", "MTA="))) - 10));
            form.AddField("mnScr", "" + league * 100);
            form.AddField("mxScr", "" + maxScr);

            Debug.Log("Fr: " + PlayerPrefs.GetString("FGuuFr"));
            int fr = 0;
            // A friend list is sent only when FGuuFr holds at least 10 characters, the minimum
            // length AddFrd accepts for one code. frArr puts the own id first, e.g.
            // id@code1@code2.
            if (PlayerPrefs.GetString("FGuuFr").Length >= 10)
            {
                fr = 1;
                form.AddField("frGt", "" + fr);
                string myFrs = PlayerPrefs.GetString("FGuuFr");

                form.AddField("frArr", hDmDv + "@" + myFrs);

            }

            WWW www = new WWW(url, form);
            // fr is passed on so the reply parser reads the friends section only when friends were
            // requested.
            StartCoroutine(WaitForRecGetAll(www, fr));
        }
    }

    /// <summary>
    /// Validates the code typed in the friends panel: an empty code gives one error, a length
    /// outside 10 to 15 gives another, and neither changes stored data.
    /// </summary>
    public void AddFrd()
    {
        string inptFr = scrContainFr.transform.GetChild(0).transform.GetChild(0).GetComponentInChildren<InputField>().text;
        if (inptFr.Length == 0)
        {
            txError.GetComponent<Text>().text = Fa.faConvert("کد رو ننوشتی!");
            txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");

        }
        else
        {
            if (inptFr.Length < 10 || inptFr.Length > 15)
            {
                txError.GetComponent<Text>().text = Fa.faConvert("کد درست را وارد کنید !");
                txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
            }
            else
            {
                string lstFr = PlayerPrefs.GetString("FGuuFr");
                // A stored list shorter than 10 characters counts as empty and is replaced;
                // otherwise the code is appended after '@'. The shown count is the number of
                // '@'-separated codes, so two stored codes plus one new one show 3.
                if (lstFr.Length < 10)
                {
                    PlayerPrefs.SetString("FGuuFr", inptFr);
                    ScoreCircle.transform.GetChild(3).gameObject.GetComponentInChildren<TextMesh>().text = "1";
                }
                else
                {
                    PlayerPrefs.SetString("FGuuFr", lstFr + "@" + inptFr);
                    ScoreCircle.transform.GetChild(3).gameObject.GetComponentInChildren<TextMesh>().text = (lstFr + "@" + inptFr).Split('@').Length + "";
                }

                scrContainFr.transform.GetChild(0).transform.GetChild(0).GetComponentInChildren<InputField>().text = "";
                txError.GetComponent<Text>().text = Fa.faConvert("دوست جدید اضافه شد");
                txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
                // SrvSdFr counts added friends and is reported as friendsAdded.
                PlayerPrefs.SetInt("SrvSdFr",   PlayerPrefs.GetInt("SrvSdFr", 0) + 1 );
                // noRefresh is cleared first so that reqUsr actually sends the request with the
                // new list.
                noRefresh = false;
                reqUsr();

            }


        }
    }

    /// <summary>
    /// Parses the leaderboard reply. Sections are split on '@' (first the general board, second the
    /// friends board), and entries within a section on ','. Each entry ends with ',', so the last
    /// split element is empty and the loops stop at Length - 1; e.g.
    /// "Name:a-Scr:50-,Name:b-Scr:My40-," fills two rows.
    /// </summary>
    IEnumerator WaitForRecGetAll(WWW ww , int Fr)
    {
        yield return ww;

        if (ww.error == null)
        {
            // Any successful reply, even "0", sets noRefresh, so the board isn't requested again
            // until AddFrd clears it.
            noRefresh = true;
            cnvs.transform.GetChild(10).GetChild(6).GetChild(0).gameObject.SetActive(false);
            Debug.Log("Ok! :" + ww.text);
            // A reply of "0" changes no rows and leaves SrvNmSved as it was.
            if (ww.text != "0")
            {

                PlayerPrefs.SetInt( "SrvNmSved", 1);
                bool containMe = false;
                string[] GetData = ww.text.Split('@');
                string[] AllData = GetData[0].Split(',');
                for (int i = 0; i < AllData.Length - 1; i++)
                {
                    Debug.Log("Name:" + userField(AllData[i], "Name:") + "          Scor:" + userField(AllData[i], "Scr:"));
                    scrContain.transform.GetChild(i).gameObject.SetActive(true);
                    scrContain.transform.GetChild(i).transform.GetChild(2).GetComponentInChildren<Text>().text = "" + (i + 1);
                    scrContain.transform.GetChild(i).transform.GetChild(3).GetComponentInChildren<Text>().text = Fa.faConvert(userField(AllData[i], "Name:"));

                    // A score starting with "My" marks the player's own entry: the row turns
                    // myGreen, the prefix is cut with Substring(2) ("My40" shows 40), and the rank
                    // text becomes the own-player label.
                    if (userField(AllData[i], "Scr:").StartsWith("My"))
                    {
                        containMe = true;
                        scrContain.transform.GetChild(i).GetComponentInChildren<Image>().color = myGreen;

                        scrContain.transform.GetChild(i).transform.GetChild(0).GetComponentInChildren<Text>().text = userField(AllData[i], "Scr:").Substring(2);
                        scrContain.transform.GetChild(i).transform.GetChild(2).GetComponentInChildren<Text>().text = Fa.faConvert("شما");
                    }
                    else
                    {
                        scrContain.transform.GetChild(i).GetComponentInChildren<Image>().color = myBlack;
                        scrContain.transform.GetChild(i).transform.GetChild(0).GetComponentInChildren<Text>().text = userField(AllData[i], "Scr:");
                    }
                }
                // Child 50 is a separate row for the player, shown with score - 10 only when the
                // player isn't in the list.
                if (!containMe)
                {
                    scrContain.transform.GetChild(50).gameObject.SetActive(true);
                    scrContain.transform.GetChild(50).transform.GetChild(0).GetComponentInChildren<Text>().text = "" + (score - 10);
                    if (PlayerPrefs.GetString("SrvUrNm") != "")
                    {
                        scrContain.transform.GetChild(50).transform.GetChild(3).GetComponentInChildren<Text>().text = Fa.faConvert(PlayerPrefs.GetString("SrvUrNm"));
                    }
                    else
                    {
                        // Without a saved name, the row shows "name" followed by 7 characters of
                        // HDmDv starting at index 2.
                        scrContain.transform.GetChild(50).transform.GetChild(3).GetComponentInChildren<Text>().text = "name" + PlayerPrefs.GetString("HDmDv").Substring(2, 7);
                    }
                    scrContain.transform.GetChild(50).transform.GetChild(2).GetComponentInChildren<Text>().text = Fa.faConvert("شما");
                }
                else
                {
                    scrContain.transform.GetChild(50).gameObject.SetActive(false);
                }
                if (Fr == 1)
                {
                    AllData = GetData[1].Split(',');
                    for (int i = 0; i < AllData.Length - 1; i++)
                    {
                        Debug.Log("Name:" + userField(AllData[i], "Name:") + "          Scor:" + userField(AllData[i], "Scr:"));
                        // Friend rows start at child 1 because child 0 of scrContainFr holds the
                        // input field that AddFrd reads.
                        scrContainFr.transform.GetChild(i + 1).gameObject.SetActive(true);
                        scrContainFr.transform.GetChild(i + 1).transform.GetChild(2).GetComponentInChildren<Text>().text = "" + (i + 1);
                        scrContainFr.transform.GetChild(i + 1).transform.GetChild(3).GetComponentInChildren<Text>().text = Fa.faConvert(userField(AllData[i], "Name:"));
                        if (userField(AllData[i], "Scr:").StartsWith("My"))
                        {
                            containMe = true;
                            scrContainFr.transform.GetChild(i + 1).GetComponentInChildren<Image>().color = myGreen;

                            scrContainFr.transform.GetChild(i + 1).transform.GetChild(0).GetComponentInChildren<Text>().text = userField(AllData[i], "Scr:").Substring(2);
                            scrContainFr.transform.GetChild(i + 1).transform.GetChild(2).GetComponentInChildren<Text>().text = Fa.faConvert("شما");
                        }
                        else
                        {
                            scrContainFr.transform.GetChild(i + 1).GetComponentInChildren<Image>().color = myBlack;
                            scrContainFr.transform.GetChild(i + 1).transform.GetChild(0).GetComponentInChildren<Text>().text = userField(AllData[i], "Scr:");
                        }
                    }

                }
            }

        }
        else
        {
            Debug.Log("Error! :" + ww.error);
        }
    }

    /// <summary>
    /// Returns the text after the first occurrence of field, up to the next '-'; e.g.
    /// userField("Name:abc-Scr:120-", "Scr:") gives "120".
    /// </summary>
    string userField(string usrData, string field)
    {
        string begin = usrData.Substring(usrData.IndexOf(field) + field.Length);
        begin = begin.Remove(begin.IndexOf("-"));
        return begin;
    }

    /// <summary>
    /// Opens the share panel (canvas child 16) with both click flags reset.
    /// </summary>
    public void shareDvt()
    {
        insClicked = false;
        teleClicked = false;
        PlaySound(alllaudio[0]);
        cnvs.transform.GetChild(16).gameObject.SetActive(true);
    }

    public void ShareWith(string pkNme)
    {
        // SrvDvt counts share attempts and is reported as shares; it is incremented before the
        // share call runs.
        PlayerPrefs.SetInt("SrvDvt", PlayerPrefs.GetInt("SrvDvt", 0) + 1);
        PlaySound(alllaudio[0]);
        GetComponent<NativeShareScript>().shareTxt("سلام من توی بازی پرچین یه مزرعه دارم ،نصبش کن ببین تو چند تا میوه میتونی بکاری، اینم لینک دانلودش:     ", pkNme);
    }

    /// <summary>
    /// Handles the reply that assigns the device id: the value after ':' in the first '_' part is
    /// stored as HDmDv. When the third part is "23000", any value but "0" is accepted; otherwise
    /// both "0" and "1" are rejected.
    /// </summary>
    IEnumerator WaitForInsr(WWW ww , int reqState)
    {
        yield return ww;
        // reqState 0 is the interactive path: on success it hides the dialog and opens the share
        // panel, otherwise it shows an error dialog. Other states act silently.
        if (reqState == 0)
        {
            if (ww.error == null)
            {
                Debug.Log("Ok! :" + ww.text);

                string[] allText = ww.text.Split('_');
                if ( allText[2] == "23000")
                {
                    if (allText[0].Substring(allText[0].IndexOf(":") + 1) != "0")
                    {
                        PlayerPrefs.SetString("HDmDv", allText[0].Substring(allText[0].IndexOf(":") + 1));
                        hideDialog();
                        cnvs.transform.GetChild(16).gameObject.SetActive(true);
                    }
                    else
                    {
                        showDialog("خطایی رخ داده! لطفا دوباره\nتلاش کنید", true);
                    }
                }  else
                {
                    if (allText[0].Substring(allText[0].IndexOf(":") + 1) != "0" && allText[0].Substring(allText[0].IndexOf(":") + 1) != "1")
                    {
                        PlayerPrefs.SetString("HDmDv", allText[0].Substring(allText[0].IndexOf(":") + 1));

                        hideDialog();
                        cnvs.transform.GetChild(16).gameObject.SetActive(true);
                    }
                    else
                    {
                        showDialog("خطایی رخ داده! لطفا دوباره\nتلاش کنید", true);
                    }
                }
            }
            else
            {
                showDialog("لطفا از روشن بودن اینترنت\nمطمئن شوید", true);
                Debug.Log("Error! :" + ww.error);
            }
        }
        else
        {
            if (ww.error == null)
            {
                Debug.Log("Ok! :" + ww.text);

                string[] allText = ww.text.Split('_');
                if ( allText[2] == "23000")
                {
                    if (allText[0].Substring(allText[0].IndexOf(":") + 1) != "0")
                    {
                        PlayerPrefs.SetString("HDmDv", allText[0].Substring(allText[0].IndexOf(":") + 1));
                        // Only reqState 1 goes on to request the leaderboard once the id is
                        // stored.
                        if (reqState == 1)
                            reqUsr();
                    }
                }else
                {
                    if (allText[0].Substring(allText[0].IndexOf(":") + 1) != "0" && allText[0].Substring(allText[0].IndexOf(":") + 1) != "1")
                    {
                        PlayerPrefs.SetString("HDmDv", allText[0].Substring(allText[0].IndexOf(":") + 1));
                        if (reqState == 1)
                            reqUsr();
                    }
                }
                
                
            }
            else
            {
                Debug.Log("Error! :" + ww.error);

            }
        }
    }
}
