/*
 * Start reads the saved progress from PlayerPrefs, takes one line of the riddles text asset, and
 * builds the level markers and a shuffled grid of letter tiles twice as long as the answer. Other
 * scripts then type through UpdateTxt and ClearLstchr, which keep the typed text ansTyp and the
 * typed tile objects wrdTyp in step, and finally call checkValid. A right answer adds to the
 * score, moves the level or season on when chType is 0 and the selected season is the furthest
 * one, and loads the next scene. A wrong answer clears every typed tile and lets the player try
 * again. UpdateTxt needs the Javab parent made in Start, so Start has to run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The riddle scene: the old woman's riddle, the season's level markers and the letter tiles that
/// InputWord or GraphicRaycasterScript type from. A right answer saves the progress and goes on to
/// the sister-app scene "Ads"; the back key returns to the map.
/// </summary>
public class GameManagerScript : MonoBehaviour
{
    /// <summary>
    /// The letter tiles in their shuffled order, handed out by getWrdBtn.
    /// </summary>
    private List<GameObject> wrdBtn = new List<GameObject>();
    /// <summary>
    /// One object per typed letter; its last entry is the one ClearLstchr removes.
    /// </summary>
    private List<GameObject> wrdTyp = new List<GameObject>();
    private string ansTyp = "", javab;
    /// <summary>
    /// This class sets gameState only to 0 and 1, where 1 means the scene is being left; hlpSlctWrd
    /// also checks for 10.
    /// </summary>
    private int gameState = 0, hlpNum, slctFsl, lastfsl, lastlvl, chType, numLvs, coins, score;
    /// <summary>
    /// False while an answer is being checked or the scene is being left, which blocks the back key
    /// and anything reading isCnTch.
    /// </summary>
    private bool cnTch = true;
    private GameObject harfha, javabha, dialog, txError;
    /// <summary>
    /// Filler letters are drawn from this list at random, so a filler can repeat a letter of the
    /// answer.
    /// </summary>
    private readonly string[] horof = { "ا", "ب", "پ", "ت", "ج", "چ", "د", "ر", "ز", "س", "ش", "ف", "ک", "گ", "ل", "م", "ن", "و", "ه", "ی" };

    void Start()
    {
        slctFsl = PlayerPrefs.GetInt("aKaslfl");
        lastfsl = PlayerPrefs.GetInt("qWhfs");
        lastlvl = PlayerPrefs.GetInt("yWhlv");
        chType = PlayerPrefs.GetInt("HwLLch");
        hlpNum = PlayerPrefs.GetInt("GYOhpNm");
        // Coins and score are stored as encoded text and read back through
        // MenuButtonScript.decode; int.Parse throws if the decoded text is not a whole number.
        coins = int.Parse(MenuButtonScript.decode(PlayerPrefs.GetString("lxRvCl", "NzA=")));
        score = int.Parse(MenuButtonScript.decode(PlayerPrefs.GetString("uHnScll", "MTA=")));
        // Seasons 0 to 3 get 5 levels each step up, for example slctFsl 2 gives 15, and any other
        // value gives 25.
        if (slctFsl == 0)
        {
            numLvs = 5;
        }
        else if (slctFsl == 1)
        {
            numLvs = 10;
        }
        else if (slctFsl == 2)
        {
            numLvs = 15;
        }
        else if (slctFsl == 3)
        {
            numLvs = 20;
        }
        else
        {
            numLvs = 25;
        }
        // GameObject.Find sees only active objects, so Dialog is found before it is hidden and is
        // later reached through the field.
        dialog = GameObject.Find("Dialog");
        dialog.SetActive(false);
        txError = GameObject.Find("TextError");
        UpdateCc();

        // The next unsolved level of the current season, or the first level of an earlier one.
        int lvl = MenuButtonScript.lvlChanger(slctFsl);
        // lastlvl belongs to the furthest season, so an earlier season is replayed from its base
        // level.
        if (slctFsl == lastfsl)
        {
            lvl += lastlvl;
        }
        // Trim drops a trailing newline so there is no empty last line, and the per-field Trim
        // below removes a '\r' left by CRLF endings.
        string[] moama = Resources.Load<TextAsset>("riddles").text.Trim().Split('\n');
        string[] rdl = moama[lvl % moama.Length].Split('|');
        javab = rdl[1].Trim();
        GameObject.Find("Soal").GetComponent<TextMesh>().text = Fa.faConvert(rdl[0].Trim());

        // MpScript has layouts for 5, 10, 15 and 20 levels only.
        if (numLvs < 25)
        {
            MpScript mp = new MpScript(numLvs, slctFsl);
            GameObject marahel = new GameObject("Marahel");
            for (int i = 0; i < numLvs; i++)
            {
                GameObject mrhl = new GameObject(i.ToString());
                mrhl.transform.SetParent(marahel.transform, false);
                mrhl.transform.localPosition = new Vector2(mp.getX(i), mp.getY(i));
                // Solved levels are green: every level of an earlier season, and levels below
                // lastlvl in the furthest one, so lastlvl 3 greens markers 0 to 2.
                mrhl.AddComponent<SpriteRenderer>().color = (slctFsl < lastfsl || (slctFsl == lastfsl && i < lastlvl)) ? Color.green : Color.white;
            }
        }

        // One tile for each letter of the answer and as many filler letters, shuffled.
        List<string> hrf = new List<string>();
        foreach (char c in javab)
        {
            hrf.Add(c.ToString());
        }
        for (int i = 0; i < javab.Length; i++)
        {
            hrf.Add(horof[Random.Range(0, horof.Length)]);
        }
        harfha = new GameObject("Harfha");
        javabha = new GameObject("Javab");
        for (int i = 0; i < hrf.Count; i++)
        {
            // This is a Fisher-Yates shuffle done in the same loop, since r is never below i and
            // slot i is final once its tile is built.
            int r = Random.Range(i, hrf.Count);
            string tmp = hrf[i];
            hrf[i] = hrf[r];
            hrf[r] = tmp;
            GameObject wrd = new GameObject(i.ToString());
            wrd.tag = "word";
            wrd.transform.SetParent(harfha.transform, false);
            // The grid has four columns at x -1.8, -0.6, 0.6 and 1.8, and rows going down from
            // -2.5; tile 5 sits at (-0.6, -3.7).
            wrd.transform.localPosition = new Vector2(-1.8f + 1.2f * (i % 4), -2.5f - 1.2f * (i / 4));
            wrd.AddComponent<WordScript>().setWrd(i, hrf[i]);
            wrd.AddComponent<BoxCollider2D>();
            GameObject hrfObj = new GameObject("Harf");
            hrfObj.transform.SetParent(wrd.transform, false);
            hrfObj.AddComponent<SpriteRenderer>();
            hrfObj.AddComponent<TextMesh>().text = Fa.faConvert(hrf[i]);
            wrdBtn.Add(wrd);
        }
        // InputWord must sit on the same object, or GetComponent returns null here.
        GetComponent<InputWord>().ansLenght = javab.Length;
        GetComponent<InputWord>().chlsTyp = chType;
    }

    void Update()
    {
        // Setting cnTch first makes a second press during the async load do nothing.
        if (Input.GetKeyDown(KeyCode.Escape) && cnTch)
        {
            cnTch = false;
            gameState = 1;
            PlayerPrefs.SetInt("OpnMp", 1);
            SceneManager.LoadSceneAsync("Mp");
        }
    }

    public List<GameObject> getWrdBtn()
    {
        return wrdBtn;
    }

    public int getGameState()
    {
        return gameState;
    }

    public bool isCnTch()
    {
        return cnTch;
    }

    public int getHlpNum()
    {
        return hlpNum;
    }

    public void UpdateTxt(string harf)
    {
        ansTyp += harf;
        // Each tile is named by its index before it is added, so the names run 0, 1, 2 in typing
        // order.
        GameObject tp = new GameObject(wrdTyp.Count.ToString());
        tp.tag = "wrdTp";
        tp.transform.SetParent(javabha.transform, false);
        // The answer is typed from right to left.
        tp.transform.localPosition = new Vector2(1.8f - 1.2f * wrdTyp.Count, 0.5f);
        tp.AddComponent<BoxCollider2D>();
        tp.AddComponent<TextMesh>().text = Fa.faConvert(harf);
        wrdTyp.Add(tp);
    }

    public void ClearLstchr()
    {
        if (wrdTyp.Count > 0)
        {
            // Dropping one char matches one tile because every letter made in Start is a single
            // char.
            ansTyp = ansTyp.Remove(ansTyp.Length - 1);
            Destroy(wrdTyp[wrdTyp.Count - 1]);
            wrdTyp.RemoveAt(wrdTyp.Count - 1);
        }
    }

    /// <summary>
    /// In the scene's help state 10 at step 13 the player is shown how to remove a typed tile; the
    /// removal moves the step on.
    /// </summary>
    public void hlpSlctWrd(string name)
    {
        // Only the tile that ClearLstchr has just removed matches: with tiles 0 to 2 typed,
        // removing "2" leaves Count at 2.
        if (gameState == 10 && hlpNum == 13 && name == wrdTyp.Count.ToString())
        {
            hlpNum++;
            PlayerPrefs.SetInt("GYOhpNm", hlpNum);
        }
    }

    public void checkValid()
    {
        // Touch stays off after a right answer until the scene changes.
        cnTch = false;
        if (ansTyp == javab)
        {
            gameState = 1;
            // The score carries the same offset of 10 as in MenuButtonScript.load0.
            score += 10;
            PlayerPrefs.SetString("uHnScll", MenuButtonScript.encode(score + ""));
            PlayerPrefs.SetInt("tGvScFk", score - 10);
            // Only a season level of the current season moves the progress on, as
            // MenuButtonScript.levelup() does at the season's end.
            if (chType == 0 && slctFsl == lastfsl)
            {
                lastlvl++;
                if (lastlvl >= numLvs)
                {
                    lastfsl++;
                    lastlvl = 0;
                    PlayerPrefs.SetInt("qWhfs", lastfsl);
                    // Each second finished season writes a key: lastfsl 2 writes ItFrGl0, and 4
                    // writes ItFrGl1.
                    if ((lastfsl % 2) == 0)
                    {
                        PlayerPrefs.SetInt("ItFrGl" + ((lastfsl / 2) - 1), 1);
                    }
                }
                PlayerPrefs.SetInt("yWhlv", lastlvl);
            }
            showMsg("آفرین! درست بود");
            PlayerPrefs.SetInt("OpnMp", 1);
            SceneManager.LoadSceneAsync("Ads");
        }
        else
        {
            // Each call removes one letter and its tile, so this empties both.
            while (wrdTyp.Count > 0)
            {
                ClearLstchr();
            }
            showMsg("اشتباه بود! دوباره امتحان کن");
            cnTch = true;
        }
    }

    void showMsg(string msg)
    {
        txError.GetComponent<Text>().text = Fa.faConvert(msg);
        txError.GetComponent<Animator>().SetTrigger("RunScaleFade");
    }

    /// <summary>
    /// Stores the new total but does not redraw the counter; UpdateCc does that.
    /// </summary>
    public void SaveCc(int addCoins, string itemName)
    {
        coins += addCoins;
        PlayerPrefs.SetString("lxRvCl", MenuButtonScript.encode(coins + ""));
        PlayerPrefs.SetInt("lxRvClFk", coins - 10);
        PlayerPrefs.SetInt(itemName, PlayerPrefs.GetInt(itemName, 0) + 1);
    }

    public void UpdateCc()
    {
        // The counter shows coins minus 10, so a decoded 80 displays 70.
        GameObject.Find("Sekke").GetComponentInChildren<Text>().text = Fa.faConvert("" + (coins - 10));
    }

    public void hideDialog()
    {
        dialog.SetActive(false);
    }

    public void showDialog(string expl, bool showBtn)
    {
        dialog.SetActive(true);
        dialog.GetComponentInChildren<Text>().text = Fa.faConvert(expl);
        // The button is found by child index 2, so it depends on Dialog's child order.
        dialog.transform.GetChild(2).gameObject.SetActive(showBtn);
    }
}
