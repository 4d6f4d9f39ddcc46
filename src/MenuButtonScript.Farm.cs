/*
 * Runs the farm side of the menu: the chain of opening dialogs and rewards, the timed farm harvest
 * and its egg bonus, planting a season's plant, revealing made items, and the camera glide between
 * the house level at y 0 and the soil level at y -12.8. The shared field state gates input: 18
 * marks a reward dialog, 30 an item being made and 0 idle, while tempState keeps the value to
 * restore when a dialog closes. startPermission picks the first dialog, checkGft falls through to
 * checkDayGif, and ContinWht, which hides canvas child 4, carries the chain on. Every coin grant
 * changes coins and writes it back to PlayerPrefs at once. mveUp2 and mveDown2 only arm the glide
 * by setting startMvCm, EndCm and the speeds; Move advances it and, on arrival, swaps the visible
 * scene and may start MakeItDelay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MenuButtonScript : MonoBehaviour
{
    /// <summary>
    /// Makes the first limFsl children of Giyahan opaque and starts their Animators in three
    /// staggered waves. The first wave starts at once, the second after 2 s and the third after a
    /// further 1 s. mveDown2 passes lastfsl + 1, so Giyahan must have at least that many children
    /// or GetChild throws.
    /// </summary>
    IEnumerator enblDst(int limFsl)
    {

        for (int i = 0; i < limFsl; i++)
        {
            Giyahan.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 255);

            // The three index sets together cover 0 to 21, each index once. For example, with
            // limFsl = 5, children 0 and 3 start now, child 2 starts after 2 s, and children 1 and
            // 4 start after 3 s. Children past 21 are recoloured but never animated.
            if (i == 0 || i == 3 || i == 6 || i == 9 || i == 12 || i == 16 || i == 20)
                Giyahan.transform.GetChild(i).gameObject.GetComponent<Animator>().enabled = true;

        }
        yield return new WaitForSeconds(2f);
        for (int i = 0; i < limFsl; i++)
        {
            if (i == 2 || i == 5 || i == 8 || i == 11 || i == 14 || i == 15 || i == 19)
                Giyahan.transform.GetChild(i).gameObject.GetComponent<Animator>().enabled = true;

        }
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < limFsl; i++)
        {
            if (i == 1 || i == 4 || i == 7 || i == 10 || i == 13 || i == 17 || i == 18 || i == 21)
                Giyahan.transform.GetChild(i).gameObject.GetComponent<Animator>().enabled = true;

        }
    }
    /// <summary>
    /// Move calls this on arriving back at the house level, just before Zamin is deactivated, to
    /// stop the plant Animators that enblDst started.
    /// </summary>
    void dsablDst(int limFsl)
    {
        limFsl = 21;

        for (int i = 0; i < limFsl; i++)
        {
            Giyahan.transform.GetChild(i).gameObject.GetComponent<Animator>().enabled = false;
        }
    }
    /// <summary>
    /// Sets the starting state and picks at most one opening dialog, in priority order. The
    /// first-run dialog comes first, then the help manager while hlpNmMz is at most 8, and then the
    /// install and daily gifts, but only while DvGfDone is 0.
    /// </summary>
    void startPermission()         //برای شروع بازی انیمیشن ها 
    {
        // State is left alone when a dialog already holds 18 or when the invite reward has been
        // paid (DvGfDone 2). Otherwise it becomes idle.
        if (DvGfDone != 2 && state != 18)
            state = 0;



        // Starts a timed chain: disableSunSh runs after 1.7 s and then schedules playZnJigh 1.2 s
        // later, so the sound plays about 2.9 s after start.
        Invoke("disableSunSh", 1.7f);

        if (runFrstDlg)
        {
            state = 18;
            cnvs.transform.GetChild(13).gameObject.SetActive(true);
            PlaySound(alllaudio[15]);
        }
        else if (hlpNmMz <= 8)
            HlpMngr();
        else if (DvGfDone == 0)
        {
            Debug.Log("checkGft");
            checkGft();
        }

    }

    /// <summary>
    /// When gfDgShw is non-zero, shows the install reward on canvas child 4 and adds 50 coins.
    /// Otherwise it hands over to checkDayGif, so one call gives at most one of the two rewards.
    /// </summary>
    void checkGft()
    {
        if (gfDgShw != 0 )
        {

            // State is saved only when it is not already 18. If a dialog is open when the next one
            // starts, tempState keeps the state from before the first dialog rather than 18, and
            // ContinWht restores that.
            if (state != 18)
                tempState = state;

            state = 18;
            string[] gameNames = { "بازی", "خواستگاری", "مرشد", "سلطان قلبها", "چوپان", "معجون", "شاهدخت" };
            cnvs.transform.GetChild(4).gameObject.SetActive(true);
            cnvs.transform.GetChild(4).transform.GetChild(1).transform.GetChild(0).gameObject.GetComponent<Text>().text = Fa.faConvert(" +50 سکه جایزه نصب\nبازی " + gameNames[gfDgShw]);
            // The on-screen total is coins - 10, read before the reward is added, so the dialog
            // shows the balance from before this grant.
            cnvs.transform.GetChild(4).transform.GetChild(0).gameObject.GetComponentInChildren<Text>().text = Fa.faConvert("" + (coins - 10));
            cnvs.transform.GetChild(4).transform.GetChild(1).transform.GetChild(1).GetComponent<Button>().interactable = true;
            // gfDgShw is cleared so the install reward is paid only once. Its old value also chose
            // the name from gameNames and must be in the range 1 to 6.
            gfDgShw = 0;
            coins = coins + 50;
            // Coins are stored twice: encoded as a string under lxRvCl and as coins - 10 under
            // lxRvClFk. The same pair is written after every coin change in this class.
            PlayerPrefs.SetString("lxRvCl", encode(coins.ToString()));
            PlayerPrefs.SetInt("lxRvClFk", coins - 10);
            PlaySound(alllaudio[0]);
            PlaySound(alllaudio[2]);
        }
        else
            checkDayGif();

    }

    /// <summary>
    /// Pays the farm harvest once timeLft milliseconds have passed since the stored harvest time
    /// day. Income is collected in allIncom, which starts from 0. Village help coins are added
    /// while lastfsl is at most 3, and lastfsl coins are added unless crows spoil the crop. For
    /// example, with lastfsl 2, day 0 of play and no crows, the total is 20 + 2 = 22.
    /// </summary>
    void checkDayGif()
    {
        allIncom = 0;
        // DateTime ticks divided by TicksPerMillisecond give milliseconds on the local clock. day
        // is saved with the same formula, so the difference is the elapsed time in milliseconds.
        timeDiff = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond - day;

        if (timeDiff >= timeLft)
        {

            if (state != 18)
                tempState = state;

            state = 18;
            Khane.transform.GetChild(1).GetChild(7).GetChild(1).GetComponent<SpriteRenderer>().color = UnityEngine.Color.white;
            Khane.transform.GetChild(1).GetChild(7).GetChild(1).GetComponent<Animator>().enabled = false;
            cnvs.transform.GetChild(14).gameObject.SetActive(true);
            cnvs.transform.GetChild(14).transform.GetChild(0).gameObject.GetComponentInChildren<Text>().text = Fa.faConvert("" + (coins - 10));


            if (lastfsl <= 3)
            {
                cnvs.transform.GetChild(14).transform.GetChild(1).transform.GetChild(2).gameObject.SetActive(true);
                cnvs.transform.GetChild(14).transform.GetChild(1).transform.GetChild(3).transform.GetChild(4).gameObject.SetActive(true);
                // PLYdy holds the first-play time in milliseconds as a string. When the key is
                // missing, the default is now, so DaysGone works out to 0.
                long firstPlay = System.Convert.ToInt64(PlayerPrefs.GetString("PLYdy", (System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond).ToString()));
                // Integer division by 86400000 ms per day rounds down. For example, 36 hours gives
                // 1.
                long DaysGone = (System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond - firstPlay) / 86400000;

                Debug.Log("DaysGone:" + DaysGone);

                int help = 0;

                // Random.Range with int arguments excludes its upper bound, so help is 20 to 29 on
                // day 5 and 10 to 24 on other days after the first.
                if (DaysGone == 0)
                    help = 20;
                else if (DaysGone == 5)
                    help = Random.Range(20, 30);
                else
                    help = Random.Range(10, 25);

                cnvs.transform.GetChild(14).transform.GetChild(1).transform.GetChild(2).gameObject.GetComponentInChildren<Text>().text = Fa.faConvert("کمک اهالی روستا " + help + "  : سکه ");
                coins = coins + help;
                allIncom = allIncom + help;
            }
            else
            {
                cnvs.transform.GetChild(14).transform.GetChild(1).transform.GetChild(2).gameObject.SetActive(false);
                cnvs.transform.GetChild(14).transform.GetChild(1).transform.GetChild(3).transform.GetChild(4).gameObject.SetActive(false);
            }

            //////////////////////////////cluclatecro
            int crowIcon = 0;
            // Crows apply only once the help counter reaches 12 and noCrows is 0. crowIcon then
            // selects child 1 instead of child 0 under each season icon.
            if (noCrows == 0 && hlpNmMz >= 12)
            {
                cnvs.transform.GetChild(14).transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(true);
                cnvs.transform.GetChild(14).transform.GetChild(1).transform.GetChild(5).GetComponent<Text>().text = Fa.faConvert("کلاغ ها محصولات رو خراب کردن! مترسک رو عوض کن");
                crowIcon = 1;
            }
            else
            {
                coins = coins + lastfsl;
                allIncom = allIncom + lastfsl;
            }
            ////////////////////////////
            cnvs.transform.GetChild(14).transform.GetChild(1).transform.GetChild(7).GetComponent<Button>().interactable = true;
            PlaySound(alllaudio[15]);
            PlaySound(alllaudio[2]);
            PlayerPrefs.SetString("lxRvCl", encode(coins.ToString()));
            PlayerPrefs.SetInt("lxRvClFk", coins - 10);
            // The harvest time is saved only after the payout. A repeat call in the same window
            // finds timeDiff below timeLft and does nothing.
            day = ((System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond)); //ثبت روز برداشت

            PlayerPrefs.SetString("BrThDy", day.ToString());
            // While cnOpnGft is false, dcorClick(100) shows the wait message instead of calling
            // checkDayGif.
            cnOpnGft = false;
            GameObject parentSprite = cnvs.transform.GetChild(14).transform.GetChild(1).transform.GetChild(4).gameObject;
            // Shows one icon for each season up to lastfsl, so the child at index 4 of the dialog
            // body needs at least lastfsl children.
            for (int i = 0; i < lastfsl; i++)
            {
                parentSprite.transform.GetChild(i).gameObject.SetActive(true);
                parentSprite.transform.GetChild(i).transform.GetChild(crowIcon).gameObject.SetActive(true);
            }
     
            cnvs.transform.GetChild(14).transform.GetChild(1).transform.GetChild(6).GetComponent<Text>().text = Fa.faConvert("مجموع  " + allIncom + " = ");

        }
    }
    /// <summary>
    /// Opens one egg inside the harvest dialog. egGt blocks a second egg, and eggs only open once
    /// lastfsl is over 3. The prize is added to the allIncom total that checkDayGif started, and
    /// the total line is redrawn.
    /// </summary>
    public void OpnEg(Text EgTx)
    {
        if (!egGt && lastfsl > 3)
        {
            PlaySound(alllaudio[0]);
            PlaySound(alllaudio[26]);
            egGt = true;

            // KKDDeg counts the eggs opened so far and EEDDccc sums the coins they gave. Both are
            // used to damp the prize for players who have been lucky.
            int eggs = PlayerPrefs.GetInt("KKDDeg", 0);
            int allFromEg = PlayerPrefs.GetInt("EEDDccc", 0);
            int rand = 16;

            if (eggs > 0)
            {
                Debug.Log("alFrmEg" + allFromEg + "  egGetNm " + eggs + "       " + allFromEg / eggs);
                // Integer average per egg. For example, 120 coins over 5 eggs is 24, which is at
                // least 23, so rand drops to 11.
                if (allFromEg / eggs >= 23)
                {
                    rand = 11;

                }

            }


            int prize = 0;
            // The first egg always gives 20 and the sixth gives 30. Otherwise the prize is 8 plus
            // twice a random step. For example, lastfsl 6 with rand 16 gives Random.Range(0, 13),
            // so the prize is an even number from 8 to 32.
            if (eggs == 0)
                prize = 20;
            else if (eggs == 5)
                prize = 30;
            else
                prize = 8 + Random.Range(0, rand - (lastfsl / 2)) * 2;

            PlayerPrefs.SetInt("KKDDeg", eggs + 1);
            PlayerPrefs.SetInt("EEDDccc", allFromEg + prize);


            EgTx.text = Fa.faConvert(prize + " سکه ");
            coins = coins + prize;
            allIncom = allIncom + prize;
            PlayerPrefs.SetString("lxRvCl",encode(coins.ToString()));
            PlayerPrefs.SetInt("lxRvClFk", coins - 10);

            cnvs.transform.GetChild(14).transform.GetChild(1).transform.GetChild(6).GetComponent<Text>().text = Fa.faConvert("مجموع  " + allIncom + " = ");

        }
    }

    // multi function continue for pass all dialg n additional over 
    public void ContinWht()
    {
        // Restores the state saved when the dialog opened, with 100 treated as idle. Then one of
        // two things can follow: a pending install reward goes through checkGft, or an invite
        // reward (DvGfDone 1) is shown in the same dialog.
        state = tempState;
        if (state == 100)
            state = 0;
        cnvs.transform.GetChild(4).gameObject.SetActive(false);
        cnvs.transform.GetChild(4).transform.GetChild(1).transform.GetChild(1).GetComponent<Button>().interactable = true;


        if (DvGfDone != 1 && gfDgShw != 0)
            checkGft();
        else if (DvGfDone == 1)
        {

            if (state != 18)
                tempState = state;

            state = 18;
            cnvs.transform.GetChild(4).gameObject.SetActive(true);
            cnvs.transform.GetChild(4).transform.GetChild(1).transform.GetChild(0).gameObject.GetComponent<Text>().text = Fa.faConvert("60 سکه جایزه برای دعوت\nاز دوستتون دریافت کردید");
            cnvs.transform.GetChild(4).transform.GetChild(0).gameObject.GetComponentInChildren<Text>().text = Fa.faConvert("" + (coins - 10));
            cnvs.transform.GetChild(4).transform.GetChild(1).transform.GetChild(1).GetComponent<Button>().interactable = true;
            coins = coins + 60;
            PlayerPrefs.SetString("lxRvCl", encode(coins.ToString()));
            PlayerPrefs.SetInt("lxRvClFk", coins - 10);
            // SrvCCdv keeps a running total of invite coins, and DvGfDone = 2 makes this branch
            // run only once. It also keeps startPermission from resetting state later.
            PlayerPrefs.SetInt("SrvCCdv", PlayerPrefs.GetInt("SrvCCdv", 0) + 60);
            PlaySound(alllaudio[0]);
            PlaySound(alllaudio[2]);
            DvGfDone = 2;



        }
    }
    //for disbled sah after delay
    void disableSunSh()
    {
        // GameObject.Find returns null for a missing or inactive object, so Sahne must be active
        // when this runs.
        GameObject.Find("Sahne").GetComponent<Animator>().enabled = false;
        Invoke("playZnJigh", 1.2f);

    }

    void playZnJigh()
    {
        // The sound plays only after the help sequence has passed step 7.
        if (hlpNmMz > 7)
            PlaySound(alllaudio[17]);
    }
    public void drSett()
    {

        // Only when openMp is 1 does a dialog open. Every fourth open, with openDr at 0, 4, 8 and
        // so on, shows canvas child 6 and the rest show child 7. The counter is still incremented
        // and saved when openMp is not 1.
        if (openMp == 1)
        {
            if (openDr % 4 == 0)
            {
                cnvs.transform.GetChild(6).gameObject.SetActive(true);
                PlaySound(alllaudio[10]);
            }
            else
            {
                cnvs.transform.GetChild(7).gameObject.SetActive(true);
                PlaySound(alllaudio[8]);
            }



        }
        openDr++;
        PlayerPrefs.SetInt("WwOpnD", openDr);
    }


    //Show giyahaaaan
    public void showGiah()
    {
        // lastfsl indexes the new plant and lastfsl - 1 the one before it, so lastfsl must be at
        // least 1. GiyahOver must be active for Find to reach it.
        PlaySound(alllaudio[16]);
        Giyahan.transform.GetChild(lastfsl).gameObject.SetActive(true);
        Giyahan.transform.GetChild(lastfsl - 1).transform.GetChild(0).gameObject.SetActive(true);
        GameObject.Find("GiyahOver").SetActive(false);
        GameObject.Find("PlaceCut").transform.position = Giyahan.transform.GetChild(lastfsl).gameObject.transform.position;
        Giyahan.transform.GetChild(lastfsl).GetChild(2).gameObject.SetActive(true);

        Giyahan.transform.GetChild(lastfsl).gameObject.GetComponent<Animator>().enabled = true;
        Giyahan.transform.GetChild(lastfsl).gameObject.GetComponent<Animator>().SetTrigger(kashtRun);
        PlaySound(alllaudio[7]);
        EffStr.SetActive(false);
        // After the 7 s planting animation, DeactiveKasht returns control to idle.
        Invoke("DeactiveKasht", 7);
    }
    void DeactiveKasht()
    {
        // Returns to idle and moves the marker (Zamin child 2) onto the new plant. makeThem then
        // checks for pending items, and help step 11 is continued here.
        state = 0;
        Zamin.transform.GetChild(1).gameObject.SetActive(false);
        Zamin.transform.GetChild(2).gameObject.transform.position = Giyahan.transform.GetChild(lastfsl).gameObject.transform.position;
        makeThem();
        if (hlpNmMz == 11)
        {
            HlpMngr();
        }
    }
    /// <summary>
    /// Acts only when idle. thisfsl 100 asks for the farm harvest, and any other value is the
    /// season in which that decoration unlocks, shown in the message.
    /// </summary>
    public void dcorClick(int thisfsl)
    {
        if (state == 0)
        {
            PlaySound(alllaudio[0]);

            if (thisfsl == 100)
            {
                if (cnOpnGft)
                {
                    checkDayGif();
                }
                else
                {
                    txtDcrErr.GetComponentInChildren<TextMesh>().text = Fa.faConvert("هر 5 ساعت از مزرعه سکه بگیر!");
                }
            }
            else
            {
                txtDcrErr.GetComponentInChildren<TextMesh>().text = Fa.faConvert("این آیتم در فصل  " + thisfsl + " باز میشود");
            }


            // Seasons 4, 8 and 20 and the harvest request place the message at y 0, and the rest
            // at -12.8, the soil level.
            if (thisfsl == 4 || thisfsl == 8 || thisfsl == 20 || thisfsl == 100)
                txtDcrErr.transform.position = new Vector2(0, 0);
            else
                txtDcrErr.transform.position = new Vector2(0, -12.8f);
            // Rebind resets the Animator so the fade trigger replays from its start even when the
            // message is already showing.
            txtDcrErr.GetComponent<Animator>().Rebind();
            txtDcrErr.GetComponent<Animator>().SetTrigger("RunScaleFade");



        }
    }
    /// <summary>
    /// Scans ItFrGl0 to ItFrGl9 for items flagged 1 and marks each one 2. makeWat ends as the
    /// highest such index. For example, with 3 and 5 pending, both become 2 and makeWat is 5.
    /// </summary>
    void makeThem()       // check indicator to make some itms
    {

        for (int i = 0; i < 10; i++)
        {
            if (PlayerPrefs.GetInt("ItFrGl" + i) == 1)
            {
                PlayerPrefs.SetInt("ItFrGl" + i, 2);
                makeWat = i;


            }
        }
        // 100 means no item is pending. State 30 blocks dcorClick and mveDown2 but still lets
        // mveUp2 run.
        if (makeWat != 100)
        {
            state = 30;
            // Items 0, 4, 6 and 7 appear at the soil level, where the camera already is, so the
            // reveal starts at once.
            if (makeWat == 0 || makeWat == 4 || makeWat == 6 || makeWat == 7)
            {
                mkOverly.transform.localPosition = new Vector2(0, -12.8f);
                StartCoroutine(MakeItDelay());
            }
            else
            {
                mkOverly.transform.localPosition = new Vector2(0, 0);
                // The other items belong to the house. The camera glides up first, and Move starts
                // MakeItDelay on arrival because makeWat is still set.
                mveUp2(0);
            }
        }

    }
    /// <summary>
    /// Shows the overlay for makeWat, waits delay, applies that item's change to the scene, then
    /// waits 4.1 - delay so the reveal always lasts 4.1 s. For example, item 0 waits 3.5 s and then
    /// 0.6 s.
    /// </summary>
    IEnumerator MakeItDelay()
    {
        PlaySound(alllaudio[22]);
        float delay = 2.1F;
        mkOverly.SetActive(true);
        mkOverly.transform.GetChild(1).GetChild(0).GetChild(makeWat).gameObject.SetActive(true);///Background Over
        mkOverly.transform.GetChild(1).GetChild(2).GetChild(makeWat).gameObject.SetActive(true);//itemis
        if (makeWat == 0)
        {
            delay = 3.5F;
            mkOverly.transform.GetChild(0).localPosition = new Vector2(1.8F, -0.8F);
            mkOverly.transform.GetChild(1).localPosition = new Vector2(0, 3.5F);
        }
        else if (makeWat == 4)
        {

            mkOverly.transform.GetChild(0).localPosition = new Vector2(-0.5F, -5.2F);
            mkOverly.transform.GetChild(1).localPosition = new Vector2(0, 0);

        }
        else if (makeWat == 6)
        {

            mkOverly.transform.GetChild(0).localPosition = new Vector2(-0.6F, -2.6F);
            mkOverly.transform.GetChild(1).localPosition = new Vector2(0, 0);

        }
        else if (makeWat == 7)
        {


            mkOverly.transform.GetChild(0).localPosition = new Vector2(2F, -3.6F);
            mkOverly.transform.GetChild(1).localPosition = new Vector2(0, 0);

        }

        else if (makeWat == 1)
        {

            mkOverly.transform.GetChild(0).localPosition = new Vector2(-1.65F, -5.1F);
            mkOverly.transform.GetChild(1).localPosition = new Vector2(0, 0);


        }
        else if (makeWat == 2 || makeWat == 5 || makeWat == 8)
        {
            mkOverly.transform.GetChild(0).localPosition = new Vector2(-1.36F, -1.4F);
            mkOverly.transform.GetChild(1).localPosition = new Vector2(0, 3.5F);
        }
        else if (makeWat == 3)
        {

            mkOverly.transform.GetChild(0).localPosition = new Vector2(-1.75F, -5.1F);
            mkOverly.transform.GetChild(1).localPosition = new Vector2(0, 1F);

        }
        else if (makeWat == 9)
        {

            mkOverly.transform.GetChild(0).localPosition = new Vector2(-0.8F, -2.7F);
            mkOverly.transform.GetChild(0).localScale = new Vector2(0.6F, 0.6F);
            mkOverly.transform.GetChild(1).localPosition = new Vector2(0, 1F);


        }
        ///////////
        yield return new WaitForSeconds(delay);///////////



        // Item 0 sets idle before OpenMtrDlg and HlpMngr, so any state those calls set is kept by
        // the makeWat != 0 check below.
        if (makeWat == 0)
        {
            state = 0;
            Zamin.transform.GetChild(3).GetChild(7).GetChild(0).gameObject.SetActive(false);
            OpenMtrDlg();
            HlpMngr();
        }

        else if (makeWat == 4)
        {

            Zamin.transform.GetChild(3).GetChild(5).gameObject.SetActive(true);
            Zamin.transform.GetChild(3).GetChild(7).GetChild(1).gameObject.SetActive(false);

        }
        else if (makeWat == 6)
        {

            Zamin.transform.GetChild(3).GetChild(3).GetChild(1).gameObject.SetActive(true);
             Zamin.transform.GetChild(3).GetChild(3).GetComponent<Animator>().SetTrigger("BrePshm");
            Zamin.transform.GetChild(3).GetChild(7).GetChild(2).gameObject.SetActive(false);

        }
        else if (makeWat == 7)
        {



            Zamin.transform.GetChild(3).GetChild(6).gameObject.SetActive(true);

            Zamin.transform.GetChild(3).GetChild(7).GetChild(3).gameObject.SetActive(false);
        }

        else if (makeWat == 1)
        {

            Khane.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
            Khane.transform.GetChild(0).GetChild(7).GetChild(0).gameObject.SetActive(false);


        }
        else if (makeWat == 2)
        {

            // Items 2, 5 and 8 all swap the same sprite, using Klbe entries 0, 1 and 2.
            Khane.transform.GetChild(1).GetChild(2).GetComponent<SpriteRenderer>().sprite = Klbe[0];


        }
        else if (makeWat == 3)
        {

            Khane.transform.GetChild(0).GetChild(5).gameObject.SetActive(true);
            Khane.transform.GetChild(0).GetChild(7).GetChild(1).gameObject.SetActive(false);


        }
        else if (makeWat == 5)
        {

            Khane.transform.GetChild(1).GetChild(2).GetComponent<SpriteRenderer>().sprite = Klbe[1];


        }
        else if (makeWat == 8)
        {

            Khane.transform.GetChild(1).GetChild(2).GetComponent<SpriteRenderer>().sprite = Klbe[2];


        }
        else if (makeWat == 9)
        {

            Khane.transform.GetChild(0).GetChild(6).gameObject.SetActive(true);


            Khane.transform.GetChild(0).GetChild(7).GetChild(2).gameObject.SetActive(false);


        }
        yield return new WaitForSeconds(4.1f - delay);///////////
        mkOverly.SetActive(false);
        if (makeWat != 0)
            state = 0;
        // Clears the pending item so Move does not start the reveal again on a later trip up.
        makeWat = 100;

        //check indicator to open dlg 4 after make
        if (state == 0 && lastfsl == 4 && shwEmtz < 3)
        {
            state = 3;
            shwEmtz = 3;
            PlayerPrefs.SetInt("strdlg", 3);

            cnvs.transform.GetChild(5).gameObject.SetActive(true);
            cnvs.transform.GetChild(5).transform.GetChild(0).transform.GetChild(1).transform.GetChild(3).GetComponent<Text>().text = Fa.faConvert("لطفا با حمایت از بازی  و \nثبت امتیاز ،  تیم ما را در\nمسیر توسعه بازی دلگرم\nکنید");
        }
    }
    void playEffectSd()
    {
        // Re-enables EffStr, which showGiah hides during planting.
        EffStr.SetActive(true);
    }
    //**************************************************function zoomup& über farm 
    #region//for cross
    public void mveUp()
    {
        // The Animator is turned off while the camera jumps to y -12.8, then turned back on and
        // given the Up trigger, so that trigger animates from the soil level.
        cam.gameObject.GetComponent<Animator>().enabled = false;
        cam.position = new Vector3(0, -12.8f, -1);
        cam.gameObject.GetComponent<Animator>().enabled = true;
        cam.gameObject.GetComponent<Animator>().SetTrigger("Up");
      
    }
    public void mveDown()
    {
        cam.gameObject.GetComponent<Animator>().enabled = false;
        cam.position = new Vector3(0, 0, -1);
        cam.gameObject.GetComponent<Animator>().enabled = true;
        cam.gameObject.GetComponent<Animator>().SetTrigger("Down");
       
    }
    public void mveUp2(int startMvCmmm)              // Up Zoom With hah Movement roof with supply movement
    {
       
       
        // Arms the glide up to the house level. The speed starts at 13 and loses 0.13 on each Move
        // step, and the frame rate is raised to 60 until Move sets it back to 30.
        if (state==0||state==30)
        {
            Application.targetFrameRate = 60;
            Khane.SetActive(true);
            Mrd.GetComponent<Animator>().SetTrigger(prBil);
            startMvCm = 1;
            EndCm = 0;
            speedCm = 13F; speedDec = -0.13F;
        }
        
    }

    public void mveDown2()        // Down Zoom With  with soil movement
    {
       if(state==0)
        {
            Application.targetFrameRate = 60;
            Zamin.SetActive(true);
            // A flag of 2 means item 6 has been made, so its BrePshm trigger is set again each
            // time the soil scene is shown.
            if (PlayerPrefs.GetInt("ItFrGl"+6) == 2)
            {
                Zamin.transform.GetChild(3).GetChild(3).GetComponent<Animator>().SetTrigger("BrePshm");
            }
            StartCoroutine(enblDst(lastfsl + 1));
            startMvCm = 1;
            EndCm = -12.8f;
            speedCm = -13F; speedDec = 0.13F;
            timeRunMt = 14;
        }
        

    }
    /// <summary>
    /// Moves the camera by speedCm × fixedDeltaTime per call until it passes EndCm, then snaps it
    /// to EndCm. With a fixedDeltaTime of 0.02, the glide up covers 12.8 units in about 85 steps
    /// while slowing from 13 toward about 2.
    /// </summary>
    void Move()
    {
        // EndCm is only ever assigned 0 or the literal -12.8f, so the exact comparisons choose the
        // direction. A descent continues while y is at least -12.8, and an ascent while y is at
        // most 0.
        if ((cam.position.y >= EndCm && EndCm == -12.8f) || (cam.position.y <= EndCm && EndCm == 0))
        {
            cam.Translate(0, speedCm * Time.fixedDeltaTime, 0);
            speedCm += speedDec;
        }
        else
        {
            cam.position = new Vector2(0, EndCm);
            startMvCm = 0;

            
                Application.targetFrameRate = 30;
            
            // Arriving at the soil level hides the house, sets inMap to 1 and plays the crow sound
            // when crows are present. Arriving at the house stops the plant Animators, hides the
            // soil, sets inMap to 0 and runs any pending item reveal.
            if (EndCm == -12.8F)           //     soil down When movement for roof ==-12.8
            {
                Khane.SetActive(false);
                inMap = 1;
                PlaySound(alllaudio[3]);
                HlpMngr();
                if(noCrows==0)
                PlaySound(alllaudio[13]);
            }
            else
            {
                dsablDst(lastfsl + 1);
                Zamin.SetActive(false);
                inMap = 0;
                if (makeWat != 100)
                {
                    StartCoroutine(MakeItDelay());
                }
            }
        }
    }
    //****************************
    void fadeIn()
    {
        if (audSrcShne.volume < 1f)
        {
            // Adds 0.1 per second of frame time, so rising from 0 to 1 takes about 10 seconds of
            // per-frame calls.
            audSrcShne.volume = audSrcShne.volume + 0.1f * Time.deltaTime;
            print(audSrcShne.volume + "goingin");
        }
       
    }
    #endregion
    //Exit game
    public void ExitGame()
    {
        // Application.Quit has no effect when running inside the Unity Editor.
        Application.Quit();
    }
    //lvlChanger
    public static int lvlChanger(int fsl)
    {
        // Maps a season to its first level. Seasons 0 to 4 start at 1, 6, 16, 31 and 51. Each
        // season after that adds 25, so season 5 gives 76 and season 6 gives 101. Negative input
        // returns 0.
        if (fsl == 0)
        {
            return 1;
        }
        else if (fsl == 1)
        {
            return 6;

        }
        else if (fsl == 2)
        {
            return 16;
        }
        else if (fsl == 3)
        {
            return 31;

        }
        else if (fsl == 4)
        {
            return 51;

        }
        else if (fsl >= 5)
        {
            return 51 + (25 * (fsl - 4));
        }
        return 0;
    }
    public void clsFsl()
    {

        // Closes the season dialog (canvas child 2) and returns to idle. Clip 12 plays on
        // audSource only when sound is 0.
        state = 0;
        cnvs.transform.GetChild(2).gameObject.SetActive(false);
        if (sound == 0)
        {
            audSource.clip = alllaudio[12];
            audSource.Play();
        }
    }
}
