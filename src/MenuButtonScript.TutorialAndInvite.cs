/*
 * Runs a numbered tutorial dialogue, a repeating scarecrow reminder timer, delayed async scene
 * loading, and an invite-code reward exchanged with a web server. HlpMngr picks the dialogue for
 * the current hlpNmMz and hands it to showHlp, which lays out the shared help panel under "Sahne".
 * CloseHlpBtn advances hlpNmMz, saves it and usually calls HlpMngr again, so each close moves the
 * tutorial one step. Dvpst and submitIfNot post forms carrying an MD5-hashed device identifier,
 * and WaitForRec parses the underscore-separated reply to grant coins or show an error. The
 * secondTry field switches both the endpoint Dvpst posts to and the reply format WaitForRec
 * expects.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class MenuButtonScript : MonoBehaviour
{
    /// <summary>
    /// Sets state to 11 and fills child 4 of "Sahne". Its child 0 is the text bubble, whose
    /// children 2 and 3 are swapped by CirNm: 0 shows child 2, any other value shows child 3. Child
    /// 1 is the hand, placed at poss and rotated by degg, and child 2 is a marker drawn near it.
    /// The bubble's final position depends on hlpNmMz, so callers must set the step before calling.
    /// </summary>
    void showHlp(string expl, bool showBtn, bool showHnd, Vector2 poss, float degg, string trigger, int CirNm)
    {
        state = 11;
        // The panel is looked up by object name and child index on every call, so reordering the
        // children under "Sahne" breaks this method and CloseHlpBtn.
        GameObject hlpsObj = GameObject.Find("Sahne").transform.GetChild(4).gameObject;

        hlpsObj.SetActive(true);
        if (CirNm == 0)
        {
            hlpsObj.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
            hlpsObj.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            hlpsObj.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
            hlpsObj.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
            // Only step 2 fires "ZnShd"; any other step shown with a nonzero CirNm, such as step
            // 7, fires "ZnAsbi".
            if(hlpNmMz == 2)
                hlpsObj.transform.GetChild(0).GetChild(3).GetComponent<Animator>().SetTrigger("ZnShd");
            else
                hlpsObj.transform.GetChild(0).GetChild(3).GetComponent<Animator>().SetTrigger("ZnAsbi");
        }
        // From step 9 on, the whole panel moves down to y = -12.8. Nothing in this method moves it
        // back for lower steps.
        if (hlpNmMz >= 9)
            hlpsObj.transform.localPosition = new Vector2(0f, -12.8f);
        hlpsObj.transform.GetChild(0).GetComponentInChildren<TextMesh>().text = Fa.faConvert(expl);
        // showBtn toggles a child of bubble child 2, so it can only be seen when CirNm is 0 and
        // that parent is active.
        hlpsObj.transform.GetChild(0).transform.GetChild(2).transform.GetChild(0).gameObject.SetActive(showBtn);
        hlpsObj.transform.GetChild(1).gameObject.SetActive(showHnd);
        hlpsObj.transform.GetChild(1).localPosition = poss;

        // Exact comparison with 100 marks "no target": steps without a pointing hand pass new
        // Vector2(0f, 100f), and the marker is hidden for them.
        if (poss.y == 100)
        {
            hlpsObj.transform.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            hlpsObj.transform.GetChild(2).gameObject.SetActive(true);
            // Step 11 pins the marker to a fixed spot; every other step puts it 1.5 units above
            // the hand, for example hand (-2.55, 2.35) gives a marker at (-2.55, 3.85).
            if (hlpNmMz == 11)
                hlpsObj.transform.GetChild(2).localPosition = new Vector2(1.7f, -5.75f);
            else
                hlpsObj.transform.GetChild(2).localPosition = poss+ new Vector2(0f, 1.5f);

        }
        hlpsObj.transform.GetChild(1).eulerAngles = new Vector3(0, 0, degg);
        // The trigger is fired only after the panel's current animation has run its length (see
        // StartHnd).
        StartCoroutine(StartHnd(hlpsObj, showHnd, poss, degg, trigger));
        // Bubble height by step: 2.5 for 0, 2, 3, 5 and 7; -1.9 for 1, 4, 6 and 8; 0.3 for 9 to
        // 11.
        if (hlpNmMz == 0 || hlpNmMz == 2 || hlpNmMz == 3 || hlpNmMz == 5 || hlpNmMz == 7)
        {
            hlpsObj.transform.GetChild(0).localPosition = new Vector2(0f, 2.5f);
        }
        else if (hlpNmMz == 1 || hlpNmMz == 4 || hlpNmMz == 6 || hlpNmMz == 8)
        {
            hlpsObj.transform.GetChild(0).localPosition = new Vector2(0f, -1.9f);
        }
        else if (hlpNmMz == 9 || hlpNmMz == 10 || hlpNmMz == 11)
        {
            hlpsObj.transform.GetChild(0).localPosition = new Vector2(0f, 0.3f);
        }
        else if (hlpNmMz == 12)
        {
            // Steps 12 and above also turn off the panel's SpriteRenderer, and no branch here
            // turns it back on.
            hlpsObj.transform.GetChild(0).localPosition = new Vector2(0f, 4.9f);
            hlpsObj.transform.GetComponent<SpriteRenderer>().enabled = false;
        }
        else
        {
            hlpsObj.transform.GetChild(0).localPosition = new Vector2(0f, 1.2f);
            hlpsObj.transform.GetComponent<SpriteRenderer>().enabled = false;
        }
    }
    /// <summary>
    /// Maps hlpNmMz to one tutorial step. Steps 0 to 10 always show; 11 needs lastfsl &gt;= 1; 12
    /// needs lastfsl &gt;= 2 and state 17. Otherwise 12 and above fall to the reminder branch. If
    /// no branch matches, nothing is shown and state is left as it was.
    /// </summary>
    void HlpMngr()
    {

        if (hlpNmMz == 0)
        {
            showHlp("سلام به روستای من خوش\nآمدید، من مراد هستم و\nتوی این چادر زندگی\nمیکنم", true, true, new Vector2(-1.7f, -3f), 0f, "FlashMv", 0);
            PlaySound(alllaudio[20]);
        }
        else if (hlpNmMz == 1)
        {
            showHlp("همیشه آرزو داشتم یه\nمزرعه با کلی محصول\nداشته باشم", true, false, new Vector2(0f, 100f), 0f, string.Empty, 0);
            PlaySound(alllaudio[19]);
        }
        else if (hlpNmMz == 2)
        {
            showHlp("عمرا اگه به آرزوت\nبرسی!", true, false, new Vector2(0f, 100f), 0, string.Empty, 1);
            PlaySound(alllaudio[18]);
        }
        else if (hlpNmMz == 3)
        {
            showHlp("ننه بتول بذار حرفمو بزنم!\nایشون هم همسایه بنده\nهستن", true, true, new Vector2(0.3f, -3.5f), 0, "FlashMv", 0);
            PlaySound(alllaudio[20]);
        }
        else if (hlpNmMz == 4)
        {
            showHlp("برای کاشت محصول به\nآب احتیاج داریم", true, false, new Vector2(0f, 100f), 0, string.Empty, 0);
        }
        else if (hlpNmMz == 5)
        {
            showHlp("روستای ما فقط یه چاه آب\nداره که اونم مال ننه بتول \nهست", true, true, new Vector2(1.5f, -4.6f), 0, "FlashMv", 0);
            PlaySound(alllaudio[21]);
        }
        else if (hlpNmMz == 6)
        {
            showHlp("مشکل اینجاست که ننه بتول\nفقط در ازای جواب دادن\nبه معماهاش به ما آب میده", true, false, new Vector2(0f, 100f), 0, string.Empty, 0);
            PlaySound(alllaudio[20]);
        }
        else if (hlpNmMz == 7)
        {
            showHlp("پس چی؟\nفکر کردی مفتی مفتیه؟!", true, false, new Vector2(0f, 100f), 0, string.Empty, 1);
            PlaySound(alllaudio[17]);
        }
        else if (hlpNmMz == 8)
        {
            showHlp("چاره ای نداریم، قبوله!\nبیاید شروع کنیم", true, false, new Vector2(0f, 100f), 0, string.Empty, 0);
            PlaySound(alllaudio[21]);
        }
        else if (hlpNmMz == 9)
        {

            showHlp("اینجا زمین من هست\nیکی از هم ولایتی ها\nیه بذر بهم داد تا بتونم\nکار رو شروع کنم", true, true, new Vector2(-2.55f, 2.35f), 0, "FlashMv", 0);
            // KshtFrst is started by name two seconds after the step 9 text, so renaming that
            // method makes this call fail at run time without a compile error.
            Invoke("KshtFrst", 2f);
            PlaySound(alllaudio[19]);
        }
        else if (hlpNmMz == 10)
        {

            // From this step on showBtn is false, so the button that showHlp toggles stays hidden
            // for step 10, step 11, step 12 and the reminders.
            showHlp("حالا باید بهش آب بدیم؛\nبریم معما های ننه بتول\nرو حل کنیم", false, true, new Vector2(-1.9f, 2.47f), 24f, "Hnd0Mv", 0);
            PlaySound(alllaudio[21]);

        }
        else if (hlpNmMz == 11 && lastfsl >= 1)
        {
            showHlp("امتیاز و سطح خود رو\nبالا ببر و با دوستات\nرقابت کن و  برای\nمزرعه وسایل جدید بگیر", false, true, new Vector2(0.75f, -4f), 224.0f, "Hnd0Mv", 0);
        }
        else if (hlpNmMz == 12 && lastfsl >= 2 && state == 17)
        {
            showHlp("حالا با لمس دکمه انتخاب\nمترسک اول رو انتخاب\nکن ... ", false, true, new Vector2(-1.2f, -1.9f), 32f, "Hnd0Mv", 0);
            // Deadline is in milliseconds and is kept as a string because
            // PlayerPrefs has no long setter. Now + 21,600,000 ms puts the first reminder 6 hours
            // out.
            PlayerPrefs.SetString("MtRmPO", (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond + 21600000).ToString());

            // Resets the crow counter and its stored copy together when the first scarecrow step
            // appears.
            noCrows = 0;
            PlayerPrefs.SetInt("KwKggSw", 0);
            klgh.SetActive(true);
            klgh.transform.localPosition = new Vector2(-1.5f, 4.5f);
            Mtr.transform.GetChild(5).gameObject.SetActive(true);
            PlaySound(alllaudio[21]);
        }
        else if (hlpNmMz >= 12 && lastfsl >= 2)
        {
            // Reminder branch. Times are milliseconds since DateTime's epoch. upTm starts at now +
            // 10,000, and that value survives only when no deadline is stored yet. Example: on a
            // first run there is no key, so away is 10,000 and no reminder shows, while a deadline
            // now + 6 hours is saved for later.
            long lastTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            long upTm = lastTime + 10000;
            if (PlayerPrefs.HasKey("MtRmPO"))
                upTm = Convert.ToInt64(PlayerPrefs.GetString("MtRmPO", (lastTime + 21600000).ToString()));
            else
                PlayerPrefs.SetString("MtRmPO", (lastTime + 21600000).ToString());
            // A result of zero or less means the stored deadline has passed. For example, a
            // deadline 1,000 ms ago gives away = -1,000 and the reminder is shown.
            long away = upTm - lastTime;
            if (away <= 0)
            {
                remind = true;
                klgh.SetActive(true);
                klgh.transform.localPosition = new Vector2(-1.5f, 4.5f);
                Mtr.transform.GetChild(5).gameObject.SetActive(true);
                PlaySound(alllaudio[21]);
                // With slcMt 0, the first-scarecrow text is shown and the next deadline is set
                // 86,400,000 ms (24 hours) ahead. Otherwise the replace-scarecrow text is shown
                // with a 172,800,000 ms (48 hours) deadline. Both are counted from now, not from
                // the old deadline.
                if (slcMt == 0)
                {

                    showHlp("کلاغ ها به مزرعه حمله\nمیکنن و محصولات ما\nرو میخورن وقتشه یه\nمترسک بذاریم", false, true, new Vector2(2.2f, -3.5f), 0f, "Hnd0Mv", 0);
                    PlayerPrefs.SetString("MtRmPO", (lastTime + 86400000).ToString());

                    noCrows = 0;
                    PlayerPrefs.SetInt("KwKggSw", 0);
                }
                else
                {

                    showHlp("کلاغ ها دیگه از این\nمترسک نمی ترسن و به\nمزرعه حمله میکنن وقتشه\nمترسک رو عوض کنیم", false, true, new Vector2(2.2f, -3.75f), 0f, "Hnd0Mv", 0);
                    PlayerPrefs.SetString("MtRmPO", (lastTime + 172800000).ToString());

                    noCrows = 0;
                    PlayerPrefs.SetInt("KwKggSw", 0);
                }
            }
        }
    }
    /// <summary>
    /// GetCurrentAnimatorStateInfo runs synchronously when StartCoroutine is called, so the wait is
    /// the length of whatever state layer 0 is in at that moment. The trigger then goes to the
    /// panel's own animator.
    /// </summary>
    IEnumerator StartHnd(GameObject obj, bool showHnd, Vector2 poss, float degg, string trigger)
    {
        yield return new WaitForSeconds(obj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        // Steps without a hand pass string.Empty, so the wait ends without firing any trigger.
        if (trigger != string.Empty)
        {

            obj.GetComponent<Animator>().SetTrigger(trigger);
        }
    }
    /// <summary>
    /// Advances hlpNmMz by one and saves it under "HYOhpNmzz" on every path. Steps 0 to 7 and 9 to
    /// 11 immediately show the next step; for example, closing at 3 saves 4 and shows step 4.
    /// Closing at step 8, or at 12 and above, only hides the panel and sets state to 0, so the next
    /// step waits for another HlpMngr caller.
    /// </summary>
    public void CloseHlpBtn()
    {
        PlaySound(alllaudio[0]);
        // This check must come before the <= 11 branch, or step 8 would chain straight into step
        // 9.
        if (hlpNmMz == 8)
        {
            GameObject.Find("Sahne").transform.GetChild(4).gameObject.SetActive(false);
            state = 0;
            ++hlpNmMz;
            PlayerPrefs.SetInt("HYOhpNmzz", hlpNmMz);
        }
        else if (hlpNmMz <= 11)
        {
            ++hlpNmMz;
            PlayerPrefs.SetInt("HYOhpNmzz", hlpNmMz);
            GameObject.Find("Sahne").transform.GetChild(4).gameObject.SetActive(false);
            HlpMngr();
        }
        else
        {
            GameObject.Find("Sahne").transform.GetChild(4).gameObject.SetActive(false);
            state = 0;
            ++hlpNmMz;
            PlayerPrefs.SetInt("HYOhpNmzz", hlpNmMz);
        }

    }
    /// <summary>
    /// Shows the first child under Giyahan and its child 2, and enables that child's Animator
    /// before setting the kashtRun trigger, then plays the planting sound.
    /// </summary>
    void KshtFrst()
    {
        Giyahan.transform.GetChild(0).gameObject.SetActive(true);
        Giyahan.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
        Giyahan.transform.GetChild(0).gameObject.GetComponent<Animator>().enabled = true;
        Giyahan.transform.GetChild(0).gameObject.GetComponent<Animator>().SetTrigger(kashtRun);
        PlaySound(alllaudio[7]);
    }
    // this is start loading
    public void ChangeScene(string sceneName)
    {
        // Activation is held back until both the load is ready and doorDely milliseconds have
        // passed; see LoadingSceneRealProgress.
        StartCoroutine(LoadingSceneRealProgress(sceneName));
    }
    /// <summary>
    /// With allowSceneActivation false, Unity holds progress at 0.9 and isDone stays false, so the
    /// loop polls once per frame until activation is allowed. Example: if loading reaches the ready
    /// point at 400 ms and doorDely is 1,500, activation waits until more than 1,500 ms have
    /// passed. sceneAO is a field, so a second call replaces the tracked operation.
    /// </summary>
    IEnumerator LoadingSceneRealProgress(string sceneName)
    {
        long strtLoad = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
        sceneAO = SceneManager.LoadSceneAsync(sceneName);
        sceneAO.allowSceneActivation = false;
        while (!sceneAO.isDone)
        {
            if (sceneAO.progress >= LOAD_READY_PERCENTAGE)
            {
                long differ = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - strtLoad;
                if (differ > doorDely)
                    sceneAO.allowSceneActivation = true;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Empty input returns an empty string instead of the hash of no bytes. Any other input gives
    /// 32 lowercase hex characters.
    /// </summary>
    private static string getMd5Hash(string input)
    {
        if (input == string.Empty)
        {
            return string.Empty;
        }

        // Create a new instance of the MD5CryptoServiceProvider object.
        MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();

        // Convert the input string to a byte array and compute the hash.
        byte[] data = md5Hasher.ComputeHash(Encoding.Default.GetBytes(input));

        // Create a new Stringbuilder to collect the bytes
        // and create a string.
        StringBuilder sBuilder = new StringBuilder();

        // Loop through each byte of the hashed data 
        // and format each one as a hexadecimal string.
        for (int i = 0; i < data.Length; i++)
        {
            // "x2" writes each byte as two zero-padded lowercase digits, so byte 10 becomes "0a"
            // and the 16-byte digest becomes 32 characters.
            sBuilder.Append(data[i].ToString("x2"));
        }

        // Return the hexadecimal string.
        return sBuilder.ToString();
    }
    /// <summary>
    /// Tries sources in order: the telephony device id, then ANDROID_ID, then the wlan0 MAC
    /// address, and last the current millisecond time. The chosen value is hashed with getMd5Hash.
    /// oldBehavior decides when ANDROID_ID is tried; both callers in this file pass false.
    /// </summary>
    private static string generateDeviceUniqueIdentifier(bool oldBehavior)
    {
        string deviceIdlocalized = string.Empty;
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass context = new AndroidJavaClass("android.content.Context");

        string TELEPHONY_SERVICE = context.GetStatic<string>("TELEPHONY_SERVICE");

        AndroidJavaObject telephonyService = currentActivity.Call<AndroidJavaObject>("getSystemService", new object[] { TELEPHONY_SERVICE });

        bool usingLocalizedDeviceId = false;

        // Any Java-side exception from getDeviceId is caught and only sets the flag, leaving
        // deviceIdlocalized empty.
        try
        {
            deviceIdlocalized = telephonyService.Call<string>("getDeviceId");
        }
        catch (Exception)
        {
            usingLocalizedDeviceId = true;
        }

        if (deviceIdlocalized == null)
        {
            deviceIdlocalized = string.Empty;
        }

        // With oldBehavior false, ANDROID_ID is read only when getDeviceId threw. An empty or null
        // result then goes straight to the MAC fallback. With oldBehavior true it is read only
        // when getDeviceId returned empty or null without throwing.
        if ((usingLocalizedDeviceId && !oldBehavior) || (!usingLocalizedDeviceId && deviceIdlocalized == string.Empty && oldBehavior))
        {
            AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");

            string ANDROID_ID = secure.GetStatic<string>("ANDROID_ID");

            AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");

            deviceIdlocalized = secure.CallStatic<string>("getString", new object[] { contentResolver, ANDROID_ID });

            if (deviceIdlocalized == null)
            {
                deviceIdlocalized = string.Empty;
            }
        }

        if (deviceIdlocalized == string.Empty)
        {
            string macMaybe = string.Empty;
            
            try
            {
                // Read errors are swallowed and leave macMaybe empty. ReadLine returns null on an
                // empty file, which the next check also handles.
                System.IO.StreamReader sr = new System.IO.StreamReader("/sys/class/net/wlan0/address");
                macMaybe = sr.ReadLine();
                sr.Close();
            }
            catch (Exception)
            {
            }
            
            if (macMaybe == string.Empty || macMaybe == null)
            {
                // This fallback is the current time, so it gives a different identifier on each
                // call.
                deviceIdlocalized = string.Empty + (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);
            }
            else
            {
                // Colons are stripped, so "aa:bb:cc:dd:ee:ff" is hashed as "aabbccddeeff".
                deviceIdlocalized = macMaybe.Replace(":", string.Empty);
            }
        }

        return getMd5Hash(deviceIdlocalized);
    }
    /// <summary>
    /// Shows the current tutorial step. If no "HDmDv" value has been saved, it also registers the
    /// device with the server.
    /// </summary>
    public void StrtNonDv()
    {
        HlpMngr();
        if (!PlayerPrefs.HasKey("HDmDv"))
            submitIfNot(2);
    }
    void submitIfNot(int reqUsr)
    {
        // Posts to the same endpoint as the first invite try, but with upRn "0" and an empty code,
        // so only the device is sent. The reply goes to WaitForInsr with reqUsr.
        WWWForm form = new WWWForm();
        string url = urlBase + "/InsVsGvdv.php";

        form.AddField("upRn", "0");
        form.AddField("NmMr", string.Empty);
        form.AddField("CdUr", string.Empty);


        // In the editor, Unity's own identifier is used as it is, without the MD5 step.
        if (Application.isEditor)
            deviceId = SystemInfo.deviceUniqueIdentifier;
        else
            deviceId = generateDeviceUniqueIdentifier(false);
        form.AddField("CdMy", deviceId);
        WWW www = new WWW(url, form);

        StartCoroutine(WaitForInsr(www, reqUsr));
    }
    /// <summary>
    /// Disables buttons 3 and 4 of canvas child 13 while the request runs. Every error path in
    /// WaitForRec re-enables them. Codes shorter than 10 characters are rejected without contacting
    /// the server.
    /// </summary>
    public void Dvpst()
    {
        cnvs.transform.GetChild(13).transform.GetChild(3).GetComponent<Button>().interactable = false;
        cnvs.transform.GetChild(13).transform.GetChild(4).GetComponent<Button>().interactable = false;

        string inviteCode = cnvs.transform.GetChild(13).transform.GetChild(5).GetComponentInChildren<InputField>().text;
        if (inviteCode.Length < 10)
        {
            txError.GetComponent<Text>().text = Fa.faConvert("لطفا کد دعوت دوستتون رو\nبنویسید!!");
            txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
            cnvs.transform.GetChild(13).transform.GetChild(3).GetComponent<Button>().interactable = true;
            cnvs.transform.GetChild(13).transform.GetChild(4).GetComponent<Button>().interactable = true;

        } else
        {
            cnvs.transform.GetChild(13).transform.GetChild(6).gameObject.GetComponentInChildren<Text>().text = Fa.faConvert("در حال اتصال ...");

            WWWForm form = new WWWForm();
            string url;
            // The first attempt posts to InsVsGvdv.php with upRn "1" and an empty NmMr. Once
            // WaitForRec has set secondTry, later attempts post to InsDv.php with only the code
            // and the device id.
            if (!secondTry )
            {
                url = urlBase + "/InsVsGvdv.php";
                form.AddField("NmMr", string.Empty);
                form.AddField("upRn", "1");
            }
            else
            {
                url = urlBase + "/InsDv.php";
            }

            form.AddField("CdUr", inviteCode);


            if (Application.isEditor)
                deviceId = SystemInfo.deviceUniqueIdentifier;
            else
                deviceId = generateDeviceUniqueIdentifier(false);
            Debug.Log("usrdv: " + inviteCode + "      " + deviceId);
            form.AddField("CdMy", deviceId);

            WWW www = new WWW(url, form);
            StartCoroutine(WaitForRec(www));
        }

    }
    /// <summary>
    /// Yielding the WWW waits for the request to finish. The reply is split on '_', and each
    /// field's value is the text after its first colon; a field with no colon is used whole,
    /// because IndexOf gives -1. The first-try format reads reply[2], so it needs at least three
    /// fields.
    /// </summary>
    IEnumerator WaitForRec(WWW ww)
    {
        yield return ww;
        cnvs.transform.GetChild(13).transform.GetChild(6).gameObject.GetComponentInChildren<Text>().text = string.Empty;

        if (ww.error == null)
        {
            Debug.Log("Ok! :" + ww.text);
            string[] reply = ww.text.Split('_');
            if (!secondTry)
            {
                // When the third field is "23000", a nonzero first-field value is saved as "HDmDv"
                // and only button 4 is re-enabled. A zero value shows the generic retry error
                // instead.
                if (reply[2] == "23000")
                {
                    if (reply[0].Substring(reply[0].IndexOf(":") + 1) != "0")
                    {
                        PlayerPrefs.SetString("HDmDv", reply[0].Substring(reply[0].IndexOf(":") + 1));
                        txError.GetComponent<Text>().text = Fa.faConvert("شما پیش از این، از جایزه\nاستفاده کرده اید");
                        txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
                        cnvs.transform.GetChild(13).transform.GetChild(3).GetComponent<Button>().interactable = false;
                        cnvs.transform.GetChild(13).transform.GetChild(4).GetComponent<Button>().interactable = true;
                    }
                    else
                    {
                        txError.GetComponent<Text>().text = Fa.faConvert("خطایی رخ داده! لطفا دوباره\nتلاش کنید");
                        txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
                        cnvs.transform.GetChild(13).transform.GetChild(3).GetComponent<Button>().interactable = true;
                        cnvs.transform.GetChild(13).transform.GetChild(4).GetComponent<Button>().interactable = true;
                    }
				} else if (reply[0].Substring(reply[0].IndexOf(":") + 1) != "0" && reply[0].Substring(reply[0].IndexOf(":") + 1) != "1")
                {
                    secondTry = true;
                    PlayerPrefs.SetString("HDmDv", reply[0].Substring(reply[0].IndexOf(":") + 1));
                    if (reply[1].Substring(reply[1].IndexOf(":") + 1) == "2")
                    {
                        // The reward is 60, saved both encoded and as a plain value minus 10.
                        // Example: coins 100 becomes 160, "lxRvClFk" stores 150, and "lxRvCl"
                        // stores encode("160").
                        coins += 60;
                        PlayerPrefs.SetString("lxRvCl", encode(coins.ToString()));
                        PlayerPrefs.SetInt("lxRvClFk", coins - 10);
                        PlaySound(alllaudio[0]);
                        PlaySound(alllaudio[2]);
                        state = 0;
                        cnvs.transform.GetChild(13).gameObject.SetActive(false);
                        cnvs.transform.GetChild(13).transform.GetChild(3).GetComponent<Button>().interactable = true;
                        cnvs.transform.GetChild(13).transform.GetChild(4).GetComponent<Button>().interactable = true;
                        EffCon.SetActive(true);
                        // HlpMngr is called again after the panel closes so the current tutorial
                        // step is shown.
                        HlpMngr();
                    }
					else if (reply[1].Substring(reply[1].IndexOf(":") + 1) == "1")
                    {
                        txError.GetComponent<Text>().text = Fa.faConvert("کد دعوت وارد شده اشتباه\nاست");
                        txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
                        cnvs.transform.GetChild(13).transform.GetChild(3).GetComponent<Button>().interactable = true;
                        cnvs.transform.GetChild(13).transform.GetChild(4).GetComponent<Button>().interactable = true;
                    }
                    else
                    {
                        txError.GetComponent<Text>().text = Fa.faConvert("خطایی رخ داده! لطفا دوباره\nتلاش کنید");
                        txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
                        cnvs.transform.GetChild(13).transform.GetChild(3).GetComponent<Button>().interactable = true;
                        cnvs.transform.GetChild(13).transform.GetChild(4).GetComponent<Button>().interactable = true;
                    }
                }
                else
                {
                    txError.GetComponent<Text>().text = Fa.faConvert("خطایی رخ داده! لطفا دوباره\nتلاش کنید");
                    txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
                    cnvs.transform.GetChild(13).transform.GetChild(3).GetComponent<Button>().interactable = true;
                    cnvs.transform.GetChild(13).transform.GetChild(4).GetComponent<Button>().interactable = true;
                }
			}
			else if (reply[0].Substring(reply[0].IndexOf(":") + 1) == "2")
            {



                coins += 60;


                PlayerPrefs.SetString("lxRvCl", encode(coins.ToString()));
                PlayerPrefs.SetInt("lxRvClFk", coins - 10);
                PlaySound(alllaudio[0]);
                PlaySound(alllaudio[2]);
                state = 0;
                cnvs.transform.GetChild(13).gameObject.SetActive(false);
                cnvs.transform.GetChild(13).transform.GetChild(3).GetComponent<Button>().interactable = true;
                cnvs.transform.GetChild(13).transform.GetChild(4).GetComponent<Button>().interactable = true;
                EffCon.SetActive(true);
                HlpMngr();
            }
            else if (reply[0].Substring(reply[0].IndexOf(":") + 1) == "1")
            {
                txError.GetComponent<Text>().text = Fa.faConvert("کد دعوت وارد شده اشتباه\nاست");
                txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
                cnvs.transform.GetChild(13).transform.GetChild(3).GetComponent<Button>().interactable = true;
                cnvs.transform.GetChild(13).transform.GetChild(4).GetComponent<Button>().interactable = true;
            }
            else
            {
                txError.GetComponent<Text>().text = Fa.faConvert("خطایی رخ داده! لطفا دوباره\nتلاش کنید");
                txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
                cnvs.transform.GetChild(13).transform.GetChild(3).GetComponent<Button>().interactable = true;
                cnvs.transform.GetChild(13).transform.GetChild(4).GetComponent<Button>().interactable = true;
            }
        }
        else
        {
            // Network failures leave secondTry and the saved keys unchanged and re-enable both
            // buttons so the user can try again.
            Debug.Log("Error! :" + ww.error);
            txError.GetComponent<Text>().text = Fa.faConvert("لطفا از روشن بودن اینترنت\nمطمئن شوید");
            txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
            cnvs.transform.GetChild(13).transform.GetChild(3).GetComponent<Button>().interactable = true;
            cnvs.transform.GetChild(13).transform.GetChild(4).GetComponent<Button>().interactable = true;
        }
    }
    /// <summary>
    /// Clears both click flags and counts presses in "SrvGmBt". The count starts from 0 when the
    /// key is absent, so the first press stores 1.
    /// </summary>
    public void gmBtnClik()
    {
        insClicked = false;
        teleClicked = false;
        PlaySound(alllaudio[0]);
        PlayerPrefs.SetInt("SrvGmBt", PlayerPrefs.GetInt("SrvGmBt", 0) + 1);
    }
}
