/*
 * Runs a menu scene. Start reads saved progress, then sets up either the house view or the map
 * view: the plants for each season reached, the chosen machine, the league badge and the income
 * timer, and it may grant an install reward. The integer field state works as a mode switch that
 * Update and the other handlers check before they react, with 0 meaning idle. Update counts frames
 * and seconds, answers the back key according to state, moves the slider toward a target, plays
 * sounds in the map, and turns stored millisecond deadlines into countdown text. Coins are saved
 * twice, once through encode and once as a plain int.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using BazaarPlugin;

public partial class MenuButtonScript : MonoBehaviour
{
    /// <summary>
    /// enblGol assigns Klbe[0], Klbe[1] and Klbe[2] in that order, so at least three sprites are
    /// needed, and a later unlock overwrites the earlier sprite.
    /// </summary>
    public Sprite[] Klbe;
    public Sprite[] fruit;
    /// <summary>
    /// League icons indexed by ligTemp 0 to 4, with index 5 used for anything higher, so six
    /// entries are needed.
    /// </summary>
    public Sprite[] lg;
    private Vector3 EndCamVc;
    private Vector2 eyePlc, dhnPlc;
    private bool shwDhn;
    private AudioSource audSource;
    private AudioSource audSrcShne;

    /// <summary>
    /// Indexed by fixed numbers up to 25 in Start and Update, so the list needs at least 26 clips
    /// in the order the code expects.
    /// </summary>
    public List<AudioClip> alllaudio = new List<AudioClip>();
    /// <summary>
    /// Millisecond counts since year 1 (DateTime ticks divided by TicksPerMillisecond), or
    /// differences between them; day is the income start and unlockStrtTm is the video unlock
    /// deadline.
    /// </summary>
    private long end1, end2, timeDiff, elapsedDays, elapsedHours, elapsedMinutes, elapsedSeconds, day, differUnlk,
                 betTimStrt, unlockStrtTm;
    private readonly int maxFsl = 20;
    private DateTime strtim, endtim1, endtim2, nw;
    /// <summary>
    /// Trigger names are hashed once, so later Animator calls do not hash the strings each time.
    /// </summary>
    private int sunShine = Animator.StringToHash("SunShine");
    private int prSobh = Animator.StringToHash("PrSobh");
    private int prBil = Animator.StringToHash("PrBil");
    private int kashtRun = Animator.StringToHash("KashtRun");
    private int clsDor = Animator.StringToHash("CloseDoor");
    private int mtrAct = Animator.StringToHash("MtrAct");
    private int mtrAct2 = Animator.StringToHash("MtrAct2");
    /// <summary>
    /// When 0, entering the map plays the crow clip, and together with hlpNmMz of at least 12 it
    /// shows extra objects in Start.
    /// </summary>
    private int noCrows = 1;
    private TimeSpan TiSp;
    int makeWat = 100;
    /// <summary>
    /// timeLft is an income period in milliseconds; 18,000,000 is 5 hours, and Start chooses the
    /// real value from coins.
    /// </summary>
    int coins = 110, doorDely = 1000, timeLft = 18000000;
    /// <summary>
    /// Because it starts at 14, the first machine sound in Update comes about 4 seconds after load
    /// instead of 18.
    /// </summary>
    float timeRunMt = 14f;
    private string dyStr = Fa.faConvert("روز  ");
    private string hrsStr = Fa.faConvert("ساعت  ");
    private string minStr = Fa.faConvert("دقیقه ");
    private string secStr = Fa.faConvert("ثانیه");
    private string[] pkSlct = new string[] { "ir.bririvan.khastegari", "ir.bririvan.Morshed", "ir.bririvan.soltaneGhalbha",
                                     "ir.bririvan.choopan", "ir.bririvan.majoon", "ir.bririvan.puzzleword2"};
    private readonly Color32 darkGray = new Color32(86, 86, 86, 255),
    myGreen = new Color32(85, 165, 8, 190), myBlack = new Color32(0, 0, 0, 104);
    private int lastlvl, lastfsl, fslbefor, sound, score, scoreFk, frstCk, ligTemp, checkAvl, checkDo, hlpNmMz, svVr, slcMt, mtHvOn,
     mtHvTw, mtHvThr, mtHvFor, mtHvFiv, placeVd, slctedFslTmp;
    [SerializeField]
    Text textlvl;
    private int state = 0, tempState, openMp, inMap, startMvCm, count = 0, openDr = 0, DvGfDone, appVr, coinsFk, tlCC,
    insCC, shwEmtz, numLvs, gfDgShw = 0, allIncom, countVd = 0;
    private string timForm, itName, fslName, dcrNm, dcrExp, deviceId, urlBase = "http://games.example/GamePr";
    private float speedCm = 2f, speedDec = 0f, EndCm, curValue, curMxValue;
    private bool teleClicked = false, insClicked = false, startFill = false, remind = false,
        OvrOpn = false, pkgchk = false, opnInFsl, runFrstDlg = false, secondTry = false,
        egGt = false, noRefresh = false, finshBy = false, cnOpnGft = false;
    private Transform cam, BgMtr;
    GameObject cnvs, txError, Zamin, Khane, AbtBtn, ScoreCircle, Mrd, LayGm, Ch1, Ch2, Mtr, klgh, MtrDlgOvr, scrContain, scrContainFr, mkOverly
    ,txtDcrErr;
    public GameObject lgContain, Giyahan, SS, Dialog, ExitDialog, About, EffStr;
    public Slider slidr;
    public GameObject loading, scrPref, EffCon;
    private AsyncOperation sceneAO;
    /// <summary>
    /// Unity's AsyncOperation.progress stops at 0.9 while allowSceneActivation is false, so this
    /// value marks a scene that has loaded but is not yet shown.
    /// </summary>
    private const float LOAD_READY_PERCENTAGE = 0.9f;
    void Start()
    {
        audSource = GetComponent<AudioSource>();
        // Runs before anything else, because the code below reads coins, lastfsl, fslbefor, score,
        // day and similar fields without setting them itself.
        load0();
        // day is the stored reward start in milliseconds since year 1; timeDiff here is only
        // logged, and Update recomputes it every frame.
        timeDiff = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - day;
        Debug.Log("timeRemain" + timeDiff);
        // Players with fewer coins get the 5-hour income period; at 300 or above it stretches to
        // 15 hours.
        if (coins < 300)
        {
            timeLft = 18000000;
        }
        else
        {
            timeLft = 54000000;
        }
        cnvs = GameObject.Find("Canvas");
        txError = GameObject.Find("TextError");
        // Fixed child indexes tie these lookups to the order of the Canvas hierarchy; reordering
        // children in the scene changes what they return.
        MtrDlgOvr = cnvs.transform.GetChild(1).transform.GetChild(3).gameObject;
        scrContain = cnvs.transform.GetChild(10).transform.GetChild(4).transform.GetChild(0).gameObject;
        scrContainFr = cnvs.transform.GetChild(10).transform.GetChild(5).transform.GetChild(0).gameObject;
        drSett();
        cam = GameObject.Find("Main Camera").transform;
        Khane = GameObject.Find("Khane");
        Zamin = GameObject.Find("Zamin");
        AbtBtn = GameObject.Find("CoinBt");
        mkOverly = GameObject.Find("Sahne").transform.GetChild(5).gameObject;
        txtDcrErr = GameObject.Find("Sahne").transform.GetChild(6).gameObject;
        // The marker under Zamin moves by season band: 4 to 7, 8 to 11, 12 to 14, and above 14.
        // Seasons 0 to 3 keep the position set in the scene.
        if (lastfsl > 3 && lastfsl <= 7)
        {
            Zamin.transform.GetChild(3).GetChild(3).localPosition = new Vector2(-1.2f, -1.2f);
        }
        else if (lastfsl > 7 && lastfsl <= 11)
        {
            Zamin.transform.GetChild(3).GetChild(3).localPosition = new Vector2(-1.35f, -2.5f);
        }
        else if (lastfsl > 11 && lastfsl <= 14)
        {
            Zamin.transform.GetChild(3).GetChild(3).localPosition = new Vector2(-2.4f, -3.44f);
            Zamin.transform.GetChild(3).GetChild(7).GetChild(2).localPosition = new Vector2(-1.07f, -2.46f);
        }
        else if (lastfsl > 14)
        {
            Zamin.transform.GetChild(3).GetChild(3).localPosition = new Vector2(0.1f, 4.76f);
            Zamin.transform.GetChild(3).GetChild(0).GetChild(2).gameObject.SetActive(false);
        }

        if (lastfsl < 8)
        {
            Khane.transform.GetChild(0).GetChild(4).localPosition = new Vector2(-1.7f, -5.85f);
            Khane.transform.GetChild(0).GetChild(7).GetChild(1).localPosition = new Vector2(0.86f, -4.26f);
        }
        Mrd = GameObject.Find("Mn");
        Mtr = GameObject.Find("MatrGrp");
        klgh = GameObject.Find("AnimatedZ").transform.GetChild(4).gameObject;
        // slcMt 1 to 5 shows the matching child 0 to 4 of MatrGrp; any other value leaves them all
        // as the scene set them.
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
        if (lastfsl >= 2 && hlpNmMz >= 12 && noCrows == 0)
        {
            Mtr.transform.GetChild(5).gameObject.SetActive(true);
        }
        // The object at child 4 of AnimatedZ always appears in season 1. In later seasons it
        // appears only once hlpNmMz reaches 12 with noCrows at 0.
        if ((hlpNmMz >= 12 && noCrows == 0) || lastfsl == 1)
        {
            klgh.SetActive(true);
            klgh.transform.localPosition = new Vector2(-1.57f, 4.5f);
        }
        if (lastfsl == 0)
        {
            AbtBtn.transform.GetChild(1).gameObject.SetActive(false);
        }
        Ch1 = cnvs.transform.GetChild(3).GetChild(0).gameObject;
        Ch2 = cnvs.transform.GetChild(3).GetChild(1).gameObject;
        LayGm = About.transform.GetChild(5).gameObject;
        // The score carries an offset of 10. The hundreds of the remainder pick the league icon
        // (ligTemp), and the rest (0 to 99) sets the progress bar width at 0.0129 per point, so
        // 100 points would be 1.29 wide.
        ligTemp = (score - 10) / 100;
        // For score 257, ligTemp is 247 / 100 = 2, and (247 - 200) * 0.0129 gives a bar width of
        // about 0.61.
        float turRtAmt = (score - 10 - ligTemp * 100) * 0.0129f;
        if (turRtAmt > 1.29)
        {
            turRtAmt = 1.29f;
        }
        ScoreCircle = GameObject.Find("LgBt");
        if (lastfsl == 0)
        {
            ScoreCircle.SetActive(false);
            Khane.transform.GetChild(1).GetChild(7).gameObject.SetActive(false);
            Khane.transform.GetChild(1).GetChild(4).gameObject.SetActive(false);
            Khane.transform.GetChild(1).GetChild(5).gameObject.SetActive(false);
        }
        else
        {
            ScoreCircle.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().size = new Vector2(turRtAmt, 0.26f);
            // The label drops the offset, so a stored 257 shows as 247.
            ScoreCircle.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = "" + (score - 10);
            if (ligTemp < 5)
            {
                ScoreCircle.transform.GetChild(2).gameObject.GetComponent<SpriteRenderer>().sprite = lg[ligTemp];
            }
            else
            {
                ScoreCircle.transform.GetChild(2).gameObject.GetComponent<SpriteRenderer>().sprite = lg[5];
            }
        }
        // The split count is one more than the number of '@' separators, so "a@b@c" would show 3;
        // strings shorter than 10 characters show 0.
        if (PlayerPrefs.GetString("FGuuFr").Length >= 10)
        {
            ScoreCircle.transform.GetChild(3).gameObject.GetComponentInChildren<TextMesh>().text = "" +
                PlayerPrefs.GetString("FGuuFr").Split('@').Length;
        }
        else
        {
            ScoreCircle.transform.GetChild(3).gameObject.GetComponentInChildren<TextMesh>().text = "0";
        }
        string publicKey = "YOUR_BAZAAR_PUBLIC_KEY";
        // Store billing starts only outside the editor, and only when the store app is found on
        // the device.
        if (!Application.isEditor && GetComponent<NativeShareScript>().IsAppInstalled("com.farsitel.bazaar"))
        {
            BazaarPlugin.BazaarIAB.init(publicKey);
        }
        // Shows the plants for seasons already seen before; the branches further down turn on the
        // rest and tint them.
        for (int opnFsl = 0; opnFsl < fslbefor; opnFsl++)
        {
            Giyahan.transform.GetChild(opnFsl).gameObject.SetActive(true);
        }
        // The map view opens when a return to the map was requested or a new season is waiting to
        // be revealed. OpnMp is cleared so that the next start goes to the house unless it is set
        // again.
        if (openMp == 1 || fslbefor < lastfsl)
        {
            inMap = 1;
            cam.position = new Vector3(0f, -12.8f, -1f);
            Khane.SetActive(false);
            Zamin.SetActive(true);
            PlayerPrefs.SetInt("OpnMp", 0);
            StartCoroutine(enblDst(fslbefor + 1));
            if (noCrows == 0)
            {
                PlaySound(alllaudio[13]);
            }


        }
        else
        {
            // In the house view, state 100 keeps the state-0 back-key handling and the income
            // timer in Update inactive while the morning animation plays; startPermission is
            // scheduled 4.4 seconds later.
            state = 100;
            inMap = 0;
            Khane.SetActive(true);
            Zamin.SetActive(false);
            if (lastfsl > 0 && lastfsl < 3)
            {
                Khane.transform.GetChild(1).GetChild(6).gameObject.SetActive(true);
            }
            // sound is forced to 0 and saved, so this view always starts the music and the ambient
            // clips further down.
            sound = 0;
            PlayerPrefs.SetInt("sound", sound);
            GameObject.Find("Sahne").GetComponent<Animator>().SetTrigger(sunShine);
            PlaySound(alllaudio[5]);
            Mrd.GetComponent<Animator>().SetTrigger(prSobh);
            Invoke("startPermission", 4.4f);
            AbtBtn.transform.GetChild(0).gameObject.SetActive(true);
        }
        // fslbefor still holds the previous season here. With fslbefor 3 and lastfsl 4, plants 0
        // to 3 light up, the pin moves to plant 3, and fslbefor then becomes 4 and is saved, so
        // the reveal plays only once.
        if (fslbefor < lastfsl)
        {

            for (int opnFsl = 0; opnFsl < fslbefor + 1; opnFsl++)
            {
                Giyahan.transform.GetChild(opnFsl).gameObject.SetActive(true);
                Giyahan.transform.GetChild(opnFsl).gameObject.GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 255f);
                if (opnFsl > 0)
                {
                    Giyahan.transform.GetChild(opnFsl - 1).transform.GetChild(0).gameObject.SetActive(true);
                }
            }
            // State 10 also blocks the install-reward dialog later in Start from opening during
            // the reveal.
            state = 10;
            Zamin.transform.GetChild(1).gameObject.SetActive(true);//marii
            GameObject mask = GameObject.Find("MaskGiyah");
            mask.transform.GetChild(0).position = Giyahan.transform.GetChild(fslbefor).gameObject.transform.position;//pin
            mask.transform.GetChild(0).GetChild(1).GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite =
                Giyahan.transform.GetChild(fslbefor).transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite;//peyva
            Transform trof = mask.transform.GetChild(1).GetChild(0);
            trof.GetChild(2).GetChild(fslbefor).gameObject.SetActive(true);//gol
            trof.GetChild(3).GetChild(fslbefor).gameObject.SetActive(true);//gol
            // Called before fslName, itName, eyePlc, dhnPlc and shwDhn are read below, where they
            // build the win message and place the fruit's eyes and mouth.
            fslOption(fslbefor);
            GameObject.Find("TxtWinBazr").GetComponent<TextMesh>().text = Fa.faConvert("شگفت آوره   ! تونستیم از\nفروش " +
                                                                                            fslName + " ،بذر جدید\nو " + itName + " بخریم ");
            Transform frute = mask.transform.GetChild(0).GetChild(1).GetChild(0);
            frute.GetChild(0).localPosition = eyePlc;
            frute.GetChild(1).localPosition = eyePlc;
            frute.GetChild(2).localPosition = dhnPlc;
            frute.GetChild(2).gameObject.SetActive(shwDhn);
            PlaySound(alllaudio[6]);
            fslbefor = lastfsl;
            PlayerPrefs.SetInt("qWhbeffs", fslbefor);
            Invoke("playEffectSd", 13.4f);
            if (PlayerPrefs.GetInt("ItFrGl" + 6) == 2)
            {
                Zamin.transform.GetChild(3).GetChild(3).GetComponent<Animator>().SetTrigger("BrePshm");
            }
        }
        else
        {

            // With no new season, every plant up to lastfsl is shown, and each one except the
            // first turns on the first child of the plant before it.
            for (int opnFsl = 0; opnFsl < lastfsl + 1; opnFsl++)
            {
                Giyahan.transform.GetChild(opnFsl).gameObject.SetActive(true);
                Giyahan.transform.GetChild(opnFsl).gameObject.GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 255f);
                if (opnFsl > 0)
                {
                    Giyahan.transform.GetChild(opnFsl - 1).transform.GetChild(0).gameObject.SetActive(true);
                }
            }
            // Above 10, the current plant gets its second child, and the Zamin marker jumps to
            // that plant.
            if (hlpNmMz > 10)
            {
                Giyahan.transform.GetChild(lastfsl).transform.GetChild(1).gameObject.SetActive(true);
                Zamin.transform.GetChild(2).gameObject.transform.position = Giyahan.transform.GetChild(lastfsl).gameObject.transform.position;//marii
            }
        }
        // Below 10 this hides plant 0, even though the loops above turned it on. At exactly 10
        // plant 0 stays visible, but the marker step above is skipped.
        if (hlpNmMz < 10)
        {
            Giyahan.transform.GetChild(0).gameObject.SetActive(false);
        }
        // sound 0 means audio is on; any other value clears the clip instead.
        if (sound == 0)
        {
            audSource.clip = alllaudio[12];
            audSource.Play();
        }
        else
        {
            audSource.clip = null;
        }
        audSrcShne = GameObject.Find("Sahne").GetComponent<AudioSource>();
        if (sound == 0)
        {
            audSrcShne.clip = alllaudio[4];
            audSrcShne.Play();
        }
        enblGol();
        // On first run the install date is saved and install checks begin. Players with more than
        // 200 coins are reset to 100 (with 90 kept in the unencoded copy).
        if (frstCk == 0)
        {
            if (coins > 200)
            {
                coins = 100;
                PlayerPrefs.SetString("lxRvCl", encode("" + coins));
                PlayerPrefs.SetInt("lxRvClFk", 90);
            }
            // Stores the first-run time as milliseconds since year 1, in the same units that the
            // timers in Update use.
            PlayerPrefs.SetString("PLYdy", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond).ToString());
            chkFrstInsl();
            runFrstDlg = true;
        }
        else
        {
            chkgftInsl();
            // The reward dialog opens only in the map view and not during states 3 or 10.
            // tempState keeps the state from before the dialog, unless it is already 18.
            if (gfDgShw != 0 && inMap == 1 && state != 3 && state != 10)
            {
                Debug.Log("frstCk" + frstCk);
                if (state != 18)
                {
                    tempState = state;
                }
                state = 18;
                // Index 0 of gameNames is never picked here, because gfDgShw must be non-zero to
                // reach this line.
                string[] gameNames = new string[] { "بازی", "خواستگاری", "مرشد", "سلطان قلبها", "چوپان", "معجون", "شاهدخت" };
                cnvs.transform.GetChild(4).gameObject.SetActive(true);
                cnvs.transform.GetChild(4).transform.GetChild(1).transform.GetChild(0).gameObject.GetComponent<Text>().text =
                    Fa.faConvert(" +50 سکه جایزه نصب\nبازی " + gameNames[gfDgShw]);
                cnvs.transform.GetChild(4).transform.GetChild(0).gameObject.GetComponentInChildren<Text>().text = Fa.faConvert("" + (coins - 10));
                cnvs.transform.GetChild(4).transform.GetChild(1).transform.GetChild(1).GetComponent<Button>().interactable = true;
                // Adds the 50-coin grant and saves it both encoded and as coins - 10. The label
                // above shows the balance before this change.
                coins += 50;
                PlayerPrefs.SetString("lxRvCl", encode("" + coins));
                PlayerPrefs.SetInt("lxRvClFk", coins - 10);
                gfDgShw = 0;
                PlaySound(alllaudio[0]);
                PlaySound(alllaudio[2]);
            }
        }
        // The version code is saved only when it is higher than svVr, so installing a lower
        // version leaves the stored value as it is.
        appVr = GetComponent<NativeShareScript>().GetVersionCode();
        if (appVr > svVr)
        {
            PlayerPrefs.SetInt("WjOjSVe", appVr);
        }
        // Called last, after coins and any reward have been settled above.
        DvGftAndSndDt();
    }

    /// <summary>
    /// Each of ten unlockables appears when its ItFrGl flag is 2 or when lastfsl has passed its
    /// threshold, which starts at 2 for item 0 and rises by 2 up to 20 for item 9. Most of them
    /// also hide a placeholder under child 7. Items 2, 5 and 8 only swap the sprite, and the checks
    /// run in order, so item 8's sprite wins over items 5 and 2.
    /// </summary>
    void enblGol()
    {
        if (PlayerPrefs.GetInt("ItFrGl" + 0) == 2 || lastfsl > 2)
        {
            Zamin.transform.GetChild(3).GetChild(7).GetChild(0).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("ItFrGl" + 1) == 2 || lastfsl > 4)
        {
            Khane.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
            Khane.transform.GetChild(0).GetChild(7).GetChild(0).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("ItFrGl" + 2) == 2 || lastfsl > 6)
        {
            Khane.transform.GetChild(1).GetChild(2).GetComponent<SpriteRenderer>().sprite = Klbe[0];
        }
        if (PlayerPrefs.GetInt("ItFrGl" + 3) == 2 || lastfsl > 8)
        {
            Khane.transform.GetChild(0).GetChild(5).gameObject.SetActive(true);
            Khane.transform.GetChild(0).GetChild(7).GetChild(1).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("ItFrGl" + 4) == 2 || lastfsl > 10)
        {
            Zamin.transform.GetChild(3).GetChild(5).gameObject.SetActive(true);
            Zamin.transform.GetChild(3).GetChild(7).GetChild(1).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("ItFrGl" + 5) == 2 || lastfsl > 12)
        {
            Khane.transform.GetChild(1).GetChild(2).GetComponent<SpriteRenderer>().sprite = Klbe[1];
        }
        if (PlayerPrefs.GetInt("ItFrGl" + 6) == 2 || lastfsl > 14)
        {
            Zamin.transform.GetChild(3).GetChild(3).GetChild(1).gameObject.SetActive(true);
            Zamin.transform.GetChild(3).GetChild(7).GetChild(2).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("ItFrGl" + 7) == 2 || lastfsl > 16)
        {
            Zamin.transform.GetChild(3).GetChild(6).gameObject.SetActive(true);
            Zamin.transform.GetChild(3).GetChild(7).GetChild(3).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("ItFrGl" + 8) == 2 || lastfsl > 18)
        {
            Khane.transform.GetChild(1).GetChild(2).GetComponent<SpriteRenderer>().sprite = Klbe[2];
        }
        if (PlayerPrefs.GetInt("ItFrGl" + 9) == 2 || lastfsl > 20)
        {
            Khane.transform.GetChild(0).GetChild(6).gameObject.SetActive(true);
            Khane.transform.GetChild(0).GetChild(7).GetChild(2).gameObject.SetActive(false);
        }
    }
    void Update()
    {
        // The frame counter drives the 500-frame sound rhythm and resets to 0 after it passes
        // 100000.
        count += 1;
        // Real seconds since the last machine sound, used for its 18-second period.
        timeRunMt += Time.deltaTime;
        if (count > 100000)
        {
            count = 0;
        }
        // The back key acts only in idle state 0, where it leaves the map or opens the exit dialog
        // (state 20) in the house, and in state 4, where it closes the season view through clsFsl.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (state == 0)
            {
                if (inMap == 1)
                {
                    mveUp2(0);
                }
                else
                {
                    state = 20;
                    ExitDialog.SetActive(true);
                }
            }

            if (state == 4)
            {
                clsFsl();
            }
        }
        if (startMvCm == 1)
        {
            Move();
        }
        // The slider rises 0.2 per frame toward curMxValue and clamps there. From 0.9 to 1.5 it
        // takes about three frames (1.1, 1.3, 1.5), and the fill stops on the next frame.
        if (startFill)
        {
            if (curValue < curMxValue)
            {
                curValue += 0.2f;
                if (curValue > curMxValue)
                {
                    curValue = curMxValue;
                }
                slidr.value = curValue;
            }
            else
            {
                startFill = false;
            }
        }
        if (inMap == 1)
        {
            // Every 500 frames an ambient clip plays, plus a second clip when idle or in state 11.
            if (count % 500 == 0)
            {
                PlaySound(alllaudio[3]);
                if (state == 0 || state == 11)
                {
                    PlaySound(alllaudio[14]);
                }
            }

            // Machines 1, 3 and 5 each play their clip every 18 seconds. The timer resets even
            // when state is not 0, so a skipped clip waits a full period.
            if (slcMt == 1 && timeRunMt > 18f)
            {
                if (state == 0)
                {
                    PlaySound(alllaudio[23]);
                }
                timeRunMt = 0f;
            }
            else if (slcMt == 3 && timeRunMt > 18f)
            {
                if (state == 0)
                {
                    PlaySound(alllaudio[24]);
                }
                timeRunMt = 0f;
            }
            else if (slcMt == 5 && timeRunMt > 18f)
            {
                if (state == 0)
                {
                    PlaySound(alllaudio[25]);
                }
                timeRunMt = 0f;
            }
        }
        // Only runs while state is 3 and the saved video count has reached three.
        if (state == 3 && countVd == 3)
        {
            // differUnlk counts down as unlockStrtTm minus the current time in milliseconds, which
            // means unlockStrtTm holds the moment the video unlock ends, not when it started.
            differUnlk = unlockStrtTm - DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            // Splits the remaining milliseconds into days, hours, minutes and seconds by dividing
            // and keeping the remainder at each step.
            elapsedDays = differUnlk / (1000L * 60 * 60 * 24);
            differUnlk = differUnlk % (1000L * 60 * 60 * 24);
            elapsedHours = differUnlk / (1000L * 60 * 60);
            differUnlk = differUnlk % (1000L * 60 * 60);
            elapsedMinutes = differUnlk / (1000L * 60);
            differUnlk = differUnlk % (1000L * 60);
            elapsedSeconds = differUnlk / 1000L;
            // After the deadline differUnlk is negative, and the C# remainder keeps the sign, so
            // no part is positive. The else branch then re-enables the button and clears the saved
            // count.
            if (elapsedDays > 0)
            {
                timForm = hrsStr + elapsedHours + dyStr + elapsedDays;
            }
            else if (elapsedHours > 0)
            {
                timForm = minStr + elapsedMinutes + hrsStr + elapsedHours;
            }
            else if (elapsedMinutes > 0 || elapsedSeconds > 0)
            {
                timForm = secStr + elapsedSeconds + minStr + elapsedMinutes;
            }
            else
            {
                About.transform.GetChild(1).GetComponent<Button>().interactable = true;
                About.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
                countVd = 0;
                PlayerPrefs.SetInt("EFgnnCn", countVd);
            }
            // On the else path timForm is not updated, so the label keeps its previous text.
            About.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = timForm;
        }
        // The income countdown runs only in the idle house view, until the reward is ready, and
        // only once a start time exists (day 0 skips it).
        if (inMap == 0 && state == 0 && !cnOpnGft && day != 0)
        {
            timeDiff = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - day;
            // Remaining time is the period minus elapsed time. With timeLft 18,000,000 and
            // 14,277,000 elapsed, 3,723,000 ms remain, which is 0 days, 1 hour, 2 minutes and 3
            // seconds, so the hours branch shows 2 minutes and 1 hour.
            timeDiff = timeLft - timeDiff;
            elapsedDays = timeDiff / (1000L * 60 * 60 * 24);
            timeDiff = timeDiff % (1000L * 60 * 60 * 24);
            elapsedHours = timeDiff / (1000L * 60 * 60);
            timeDiff = timeDiff % (1000L * 60 * 60);
            elapsedMinutes = timeDiff / (1000L * 60);
            timeDiff = timeDiff % (1000L * 60);
            elapsedSeconds = timeDiff / 1000L;
            // Only the two largest units are shown, so seconds drop out once an hour or more
            // remains.
            if (elapsedDays > 0)
            {
                timForm = hrsStr + elapsedHours + dyStr + elapsedDays;
            }
            else if (elapsedHours > 0)
            {
                timForm = minStr + elapsedMinutes + hrsStr + elapsedHours;
            }
            else if (elapsedMinutes > 0 || elapsedSeconds > 0)
            {
                timForm = secStr + elapsedSeconds + minStr + elapsedMinutes;
            }
            else
            {
                timForm = Fa.faConvert("دریافت درآمد");
                Khane.transform.GetChild(1).GetChild(7).GetChild(1).GetComponent<SpriteRenderer>().color = Color.green;
                Khane.transform.GetChild(1).GetChild(7).GetChild(1).GetComponent<Animator>().enabled = true;
                // Setting cnOpnGft stops this block from running again, so the ready label and the
                // green animated marker stay until something clears the flag.
                cnOpnGft = true;
            }
            Khane.transform.GetChild(1).GetChild(7).GetChild(1).GetChild(0).GetComponent<TextMesh>().text = timForm;
        }
    }
}
