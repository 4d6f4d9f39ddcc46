/*
 * Runs the season-selection menu. enterFsl opens the season panel for a chosen season index, fills
 * its texts through fslOption and marks progress against lastfsl and lastlvl. DcrName redraws the
 * same panel as the player pages through pairs of seasons. enter charges coins, plays a door
 * animation and changes scene, either for a season (state 4, set by enterFsl) or for a challenge
 * (state 15, set by ChlOpnnn). ChlOpnnn works out from stored start times whether each of two
 * repeating challenge windows is open, and how long remains until it opens or closes. The coin
 * balance is saved twice, once encoded and once as coins minus 10, and the shown balance is also
 * coins minus 10.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class MenuButtonScript : MonoBehaviour 
{
	/// <summary>
	/// Opens the season panel for season index slctedFsl and sets state to 4, which enter(0) needs
	/// before it will charge and load the scene.
	/// </summary>
	public void enterFsl(int slctedFsl)
	{
		// Accepted only from the main menu (state 0), or from tutorial state 11 while hlpNmMz is
		// at step 10. Any other state ignores the call.
		if (state == 0 || (state == 11 && hlpNmMz == 10))
		{

			// Kept so that DcrName and enter can later tell which season the panel was opened for.
			slctedFslTmp = slctedFsl;

			// An index at or past maxFsl has no playable season, so the new-version prompt is
			// shown in place of the panel.
			if(slctedFsl >= maxFsl)
			{
				CheckNewVersion();
			}
			else
			{
				// Tutorial step 10 ends here: the guide object under "Sahne" is hidden, and the
				// step moves to 11 and is saved. The next call then fails the state 11 guard
				// unless state is 0.
				if(hlpNmMz == 10)
				{
					GameObject.Find("Sahne").transform.GetChild(4).gameObject.SetActive(false);
					hlpNmMz++;
					PlayerPrefs.SetInt("HYOhpNmzz", hlpNmMz);
				}

                // The menu music clip is switched only when sound is 0. The two effect sounds
                // below play either way.
                if (sound == 0)
                {
                    audSource.clip = alllaudio[11];
                    audSource.Play();
                }
                PlaySound(alllaudio[16]);
                PlaySound(alllaudio[19]);
                state = 4;
				// The chosen season is saved before the panel is built, so it is stored even if a
				// later step throws.
				PlayerPrefs.SetInt("aKaslfl" , slctedFsl);
				// The level count grows by 5 per season up to a cap: 0→5, 1→10, 2→15, 3→20, and 4
				// or above→25. A negative index matches no branch, so numLvs keeps its old value.
				if(slctedFsl == 0)
				{
					numLvs = 5;
				}
                else if (slctedFsl == 1)
				{
					numLvs = 10;
				}
                else if (slctedFsl == 2)
				{
					numLvs = 15;
				}
                else if (slctedFsl == 3)
				{
					numLvs = 20;
				}
                else if (slctedFsl >= 4)
				{
					numLvs = 25;
				}


                cnvs.transform.GetChild(2).gameObject.SetActive(true);

				// Must run before the label writes below, because they read fslName, dcrExp and
				// dcrNm, which fslOption sets for this index.
				fslOption(slctedFsl);

				cnvs.transform.GetChild(2).transform.GetChild(1).transform.GetChild(0).gameObject.GetComponent<Text>().text = Fa.faConvert(fslName);
				// fruit is indexed by the season number directly, so it needs an entry for every
				// index below maxFsl.
				cnvs.transform.GetChild(2).transform.GetChild(1).transform.GetChild(2).gameObject.GetComponent<Image>().sprite = fruit[slctedFsl];
				cnvs.transform.GetChild(2).transform.GetChild(2).transform.GetChild(4).gameObject.GetComponent<Text>().text = Fa.faConvert(dcrExp);
				cnvs.transform.GetChild(2).transform.GetChild(3).transform.GetChild(1).transform.GetChild(2).gameObject.GetComponent<Text>().text = Fa.faConvert(dcrNm);
				cnvs.transform.GetChild(2).transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(true);
				cnvs.transform.GetChild(2).transform.GetChild(2).transform.GetChild(2).gameObject.SetActive(true);

				// Only the season the player is currently on (lastfsl) has an entry price: 20
				// coins for season 0, 25 for season 1 and 30 for later ones. Finished seasons are
				// labelled free. These prices match sndPr in enter.
				if(slctedFsl == lastfsl)
				{
					if(lastfsl == 0)
					{
						cnvs.transform.GetChild(2).transform.GetChild(1).transform.GetChild(5).gameObject.GetComponent<Text>().text = Fa.faConvert("ورودی 20 : سکه");
					}
					else if(lastfsl == 1)
					{
						cnvs.transform.GetChild(2).transform.GetChild(1).transform.GetChild(5).gameObject.GetComponent<Text>().text = Fa.faConvert("ورودی 25 : سکه");
					}
					else
					{
						cnvs.transform.GetChild(2).transform.GetChild(1).transform.GetChild(5).gameObject.GetComponent<Text>().text = Fa.faConvert("ورودی 30 : سکه");
					}
				}
				else
				{
					cnvs.transform.GetChild(2).transform.GetChild(1).transform.GetChild(5).gameObject.GetComponent<Text>().text = Fa.faConvert("ورودی : رایگان");
				}

				// emo and smu are two parallel groups of markers, indexed by page. The loop hides
				// every child of both, using emo's childCount for both groups.
				GameObject emo = cnvs.transform.GetChild(2).transform.GetChild (2).transform.GetChild (1).gameObject;
				GameObject smu = cnvs.transform.GetChild(2).transform.GetChild (2).transform.GetChild (2).gameObject;
				int h = emo.transform.childCount;
				for (int i = 0; i < h; i++)
				{
					emo.transform.GetChild (i).gameObject.SetActive(false);
					smu.transform.GetChild (i).gameObject.SetActive(false);
				}
				// Seasons are grouped in pairs, one page per pair. For example, season 5 maps to
				// page 2.
				int n = slctedFsl / 2;
				cnvs.transform.GetChild(2).transform.GetChild(3).transform.GetChild(0).GetComponent<ScrollSnapRect>().startingPage = n;
				// startingPage only takes effect when the snap is re-run, so RunOnStart is called
				// straight after setting it.
				cnvs.transform.GetChild(2).transform.GetChild(3).transform.GetChild(0).GetComponent<ScrollSnapRect>().RunOnStart();
				// On page 0 this button is hidden, the same rule DcrName applies when paging.
				if (n == 0)
				{
					cnvs.transform.GetChild(2).GetChild(3).GetChild(1).GetChild(3).gameObject.SetActive(false);
				}
				 
				// The open page is drawn at full scale and the others at 0.8. Child 2 is turned
				// off on every page up to the one holding lastfsl. For example, lastfsl 5 clears
				// it on pages 0 to 2, and later pages keep their current state.
				int h2 = cnvs.transform.GetChild(2).GetChild(3).GetChild(0).GetChild(1).childCount;
				for (int i = 0; i < h2; i++)
				{
					if(i == n)
					{
						cnvs.transform.GetChild(2).GetChild(3).GetChild(0).GetChild(1).GetChild(i).GetComponent<RectTransform>().localScale = new Vector2(1,1);
					}
					else
					{
						cnvs.transform.GetChild(2).GetChild(3).GetChild(0).GetChild(1).GetChild(i).GetComponent<RectTransform>().localScale = new Vector2(0.8f,0.8f);
					}
					if(i <= lastfsl / 2)
					{
						cnvs.transform.GetChild(2).GetChild(3).GetChild(0).GetChild(1).GetChild(i).GetChild(2).gameObject.SetActive(false);
					}
				}
								
				// Only the markers of the opened page are shown again after the loop above hid
				// them all.
				emo.transform.GetChild(n).gameObject.SetActive(true);
				smu.transform.GetChild(n).gameObject.SetActive(true);

				// Child 10 of emo marks the first season of the pair as passed, and child 10 of
				// smu marks the second. For an even index, emo needs lastfsl above it and smu
				// needs lastfsl above index+1. For example, slctedFsl 4 with lastfsl 5 shows emo's
				// mark only.
				if (slctedFsl % 2 == 0)
				{
					if (lastfsl > slctedFsl)
					{
						emo.transform.GetChild(10).gameObject.SetActive(true);
					}
					if (lastfsl > slctedFsl+1)
					{
						smu.transform.GetChild(10).gameObject.SetActive(true);
					}
				}
				else
				{
					// For an odd index, the even partner counts as passed once lastfsl reaches
					// this index. The odd season itself counts as passed only when lastfsl is
					// beyond it.
					if (lastfsl > slctedFsl)
					{
						emo.transform.GetChild(10).gameObject.SetActive(true);
						smu.transform.GetChild(10).gameObject.SetActive(true);
					}
					else if (lastfsl == slctedFsl)
					{
						emo.transform.GetChild(10).gameObject.SetActive(true);
					}
				}

				// The slider is reset to zero with range numLvs, and startFill is raised. The
				// target stored in curMxValue below is the reached level on the current season and
				// the full count on finished ones.
				curValue = 0;
				slidr.maxValue = numLvs;
				slidr.value = curValue;
				startFill = true;
					

				if (slctedFsl == lastfsl)
				{
					// The label shows the same value, for example "3 / 10" on season 1 at level 3,
					// or "10 / 10" once that season is done.
					curMxValue = lastlvl;
					cnvs.transform.GetChild(2).transform.GetChild(1).transform.GetChild(3).gameObject.GetComponent<Text>().text = Fa.faConvert(lastlvl + " / " + numLvs);
				}
				else
				{
					curMxValue = numLvs;
					cnvs.transform.GetChild(2).transform.GetChild(1).transform.GetChild(3).gameObject.GetComponent<Text>().text = Fa.faConvert(numLvs + " / " + numLvs);
				}


                // A one-off dialog shown when the player has reached season 2. The panel is made
                // non-interactable and state becomes 3, so enter(0) will not act while the dialog
                // is open.
                if(lastfsl == 2 && shwEmtz == 1)
                {
                    state = 3;
                    cnvs.transform.GetChild(2).gameObject.GetComponent<CanvasGroup>().interactable = false;
                    opnInFsl = true;
                    // Setting shwEmtz to 2 in memory and in PlayerPrefs makes this condition false
                    // on later calls.
                    shwEmtz = 2;
                    PlayerPrefs.SetInt("strdlg", 2);

                    cnvs.transform.GetChild(5).gameObject.SetActive(true);
                    cnvs.transform.GetChild(5).GetChild(0).GetChild(1).GetChild(3).GetComponent<Text>().text = Fa.faConvert("آقا مراد و ننه بتول منتظر\nنظرات شما هستن  ... \nامتیازات شما باعث آباد\nشدن این مزرعه میشه");

                }

            }
		}

	}
	/// <summary>
	/// Called when the player pages to page id. It redraws the description and building name for
	/// that page's pair, without touching the progress texts set by enterFsl.
	/// </summary>
	public void DcrName(int id)
	{
        PlaySound(alllaudio[0]);
        // Each pair shares dcrNm and dcrExp, so the even season of the pair (id*2) is enough to
        // load them.
        fslOption(id*2);
		cnvs.transform.GetChild(2).transform.GetChild(2).transform.GetChild(4).gameObject.GetComponent<Text>().text = Fa.faConvert(dcrExp);
		cnvs.transform.GetChild(2).transform.GetChild(3).transform.GetChild(1).transform.GetChild(2).gameObject.GetComponent<Text>().text = Fa.faConvert(dcrNm);

		// The emo and smu marker groups belong to the opened season's page only, so they are
		// hidden on any other page.
		if (id == slctedFslTmp/2)
		{
			cnvs.transform.GetChild(2).transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(true);
			cnvs.transform.GetChild(2).transform.GetChild(2).transform.GetChild(2).gameObject.SetActive(true);
		}
		else
		{
			cnvs.transform.GetChild(2).transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(false);
			cnvs.transform.GetChild(2).transform.GetChild(2).transform.GetChild(2).gameObject.SetActive(false);
		}

		// Same rule as in enterFsl: this button is hidden on page 0 and shown on every later page.
		if(id == 0)
		{
			cnvs.transform.GetChild(2).GetChild(3).GetChild(1).GetChild(3).gameObject.SetActive(false);
		}
		else
		{
			cnvs.transform.GetChild(2).GetChild(3).GetChild(1).GetChild(3).gameObject.SetActive(true);
		}
	}

    /// <summary>
    /// Fills the shared text and placement fields for one season index: building name, description,
    /// item name, eye and mouth offsets, and season name. Both seasons of a pair get identical
    /// dcrNm and dcrExp but their own itName, fslName and offsets.
    /// </summary>
    private void fslOption(int slctedFsl)
	{
		// Reset to true on every call, so only the branches that clear it (5 and 16) hide the
		// mouth. Without this reset, a false value would carry over to the next season.
		shwDhn = true;
		 
		if(slctedFsl == 0)
		{
			dcrNm = "مترسک";
			dcrExp = "برای ساخت مترسک\nباید با فروش هویج،\nاز نجار چوب بگیریم و\nبا فروش بادمجان،\nاز خیاط پارچه بگیریم";
			itName = "چوب";
			eyePlc = new Vector2( -0.02f, 0.29f);
			dhnPlc = new Vector2( -0.02f, 0.1f);
			fslName = "هویج";
		}
		else if(slctedFsl == 1)
		{
			dcrNm = "مترسک";
			dcrExp = "برای ساخت مترسک\nباید با فروش هویج،\nاز نجار چوب بگیریم و\nبا فروش بادمجان،\nاز خیاط پارچه بگیریم";
			itName = "پارچه";
			eyePlc = new Vector2( -0.30f, 0.32f);
			dhnPlc = new Vector2( -0.30f, 0.13f);
			fslName = "بادمجان";
		}
		else if(slctedFsl == 2)
		{
			dcrNm = "مرغ دونی";
			dcrExp = "برای ساخت مرغ دونی\nباید با فروش هندوانه،\nاز نجار جعبه بگیریم و\nبا فروش پیاز، از دامدار \nمرغ بگیریم";
			itName = "جعبه";
			eyePlc = new Vector2( -0.01f, 0.58f);
			dhnPlc = new Vector2( 0f, 0.33f);
			fslName = "هندوانه";
		}
		else if(slctedFsl == 3)
		{
			dcrNm = "مرغ دونی";
			dcrExp = "برای ساخت مرغ دونی\nباید با فروش هندوانه،\nاز نجار جعبه بگیریم و\nبا فروش پیاز، از دامدار \nمرغ بگیریم";
			itName = "مرغ";
			eyePlc = new Vector2( 0f, 0.30f);
			dhnPlc = new Vector2( 0f, 0.12f);
			fslName = "پیاز";
		}
		else if(slctedFsl == 4)
		{
			dcrNm = "کلبه";
			dcrExp = "برای ساخت کلبه\nباید با فروش گوجه،\nاز بنا سنگ بگیریم و\nبا فروش چغندر،\nاز نجار چوب بگیریم";
			itName = "سنگ";
			eyePlc = new Vector2( 0f, 0.36f);
			dhnPlc = new Vector2( 0f, 0.19f);
			fslName = "گوجه";
		}
		else if(slctedFsl == 5)
		{
			dcrNm = "کلبه";
			dcrExp = "برای ساخت کلبه\nباید با فروش گوجه،\nاز بنا سنگ بگیریم و\nبا فروش چغندر،\nاز نجار چوب بگیریم";
			itName = "چوب";
			eyePlc = new Vector2( 0f, 0.36f);
			dhnPlc = new Vector2( 0f, 0f);
			shwDhn = false;
			fslName = "چغندر";
		}
		else if(slctedFsl == 6)
		{
			dcrNm = "گاو شیری";
			dcrExp = "برای پرورش گاو\nباید با فروش فلفل، از\nدامدار گاو بگیریم و با\nفروش خیار، از آهنگر\nشیردوش بگیریم";
			itName = "گاو";
			eyePlc = new Vector2( -0.32f, 0.45f);
			dhnPlc = new Vector2( -0.32f, 0.29f);
			fslName = "فلفل دلمه";
		}
		else if(slctedFsl == 7)
		{
			dcrNm = "گاو شیری";
			dcrExp = "برای پرورش گاو\nباید با فروش فلفل، از\nدامدار گاو بگیریم و با\nفروش خیار، از آهنگر\nشیردوش بگیریم";
			itName = "شیردوش";
			eyePlc = new Vector2( 0.09f, 0.6f);
			dhnPlc = new Vector2( 0.05f, 0.27f);
			fslName = "خیار";
		}
		else if(slctedFsl == 8)
		{
			dcrNm = "ماهی گیری";
			dcrExp = "برای صید ماهی باید\nبا فروش کلم، از نجار \nچوب ماهی بگیریم\nو با فروش کدو،  از\nخیاط نخ بگیریم";
			itName = "چوب ماهی";
			eyePlc = new Vector2( -0.01f, 0.32f);
			dhnPlc = new Vector2( -0.01f, 0.15f);
			fslName = "کلم";
		}
		else if(slctedFsl == 9)
		{
			dcrNm = "ماهی گیری";
			dcrExp = "برای صید ماهی باید\nبا فروش کلم، از نجار \nچوب ماهی بگیریم\nو با فروش کدو،  از\nخیاط نخ بگیریم";
			itName = "نخ";
			eyePlc = new Vector2( -0.01f, 0.28f);
			dhnPlc = new Vector2( -0.02f, 0.10f);
			fslName = "کدو تنبل";
		}
		else if(slctedFsl == 10)
		{
			dcrNm = "خانه";
			dcrExp = "برای ساخت خانه\nباید با فروش لوبیا،\nاز بنا سنگ بگیریم و\nبا فروش تربچه،\nاز نجار چوب بگیریم";
			itName = "سنگ";
			eyePlc = new Vector2( -0.1f, 0.5f);
			dhnPlc = new Vector2( -0.16f, 0.24f);
			fslName = "لوبیا";
		}
		else if(slctedFsl == 11)
		{
			dcrNm = "خانه";
			dcrExp = "برای ساخت خانه\nباید با فروش لوبیا،\nاز بنا سنگ بگیریم و\nبا فروش تربچه،\nاز نجار چوب بگیریم";
			itName = "چوب";
			eyePlc = new Vector2( 0f,0.25f);
			dhnPlc = new Vector2( 0.01f, 0.06f);
			fslName = "تربچه";
		}
		else if(slctedFsl == 12)
		{
			dcrNm = "پشم چینی";
			dcrExp = "برای انجام پشم چینی\nباید با فروش قارچ  ،\nاز آهنگر قیچی بگیریم\nو با فروش ذرت،  از \nخیاط کیسه بگیریم";
			itName = "قیچی";
			eyePlc = new Vector2( 0f, 0.25f);
			dhnPlc = new Vector2( 0f, 0.08f);
			fslName = "قارچ";
		}
		else if(slctedFsl == 13)
		{
			dcrNm = "پشم چینی";
			dcrExp = "برای انجام پشم چینی\nباید با فروش قارچ  ،\nاز آهنگر قیچی بگیریم\nو با فروش ذرت،  از \nخیاط کیسه بگیریم";
			itName = "کیسه";
			eyePlc = new Vector2( -0.01f, 0.56f);
			dhnPlc = new Vector2( 0f, 0.35f);
			fslName = "ذرت";
		}
		else if(slctedFsl == 14)
		{
			dcrNm = "آسیاب";
			dcrExp = "برای ساخت آسیاب\nباید با فروش فلفل،\nاز نجار چرخ بگیریم و\nبا فروش بلوبری، از \nبنا سنگ بگیریم";
			itName = "چرخ";
			eyePlc = new Vector2( -0.16f, 0.44f);
			dhnPlc = new Vector2( -0.22f, 0.21f);
			fslName = "فلفل";
		}
		else if(slctedFsl == 15)
		{
			dcrNm = "آسیاب";
			dcrExp = "برای ساخت آسیاب\nباید با فروش فلفل،\nاز نجار چرخ بگیریم و\nبا فروش بلوبری، از \nبنا سنگ بگیریم";
			itName = "سنگ";
			eyePlc = new Vector2( -0.04f, 0.34f);
			dhnPlc = new Vector2( -0.04f, 0.16f);
			fslName = "بلوبری";
		}
		else if(slctedFsl == 16)
		{
			dcrNm = "ویلا";
			dcrExp = "برای ساخت ویلا\nباید با فروش بروکلی،\nاز بنا سنگ بگیریم و\nبا فروش انگور،  از \nنجار چوب بگیریم";
			itName = "سنگ";
			eyePlc = new Vector2( 0.01f, 0.27f);
			dhnPlc = new Vector2( 0f, 0f);
			shwDhn = false;
			fslName = "بروکلی";
		}
		else if(slctedFsl == 17)
		{
			dcrNm = "ویلا";
			dcrExp = "برای ساخت ویلا\nباید با فروش بروکلی،\nاز بنا سنگ بگیریم و\nبا فروش انگور،  از \nنجار چوب بگیریم";
			itName = "چوب";
			eyePlc = new Vector2( -0.06f, 0.5f);
			dhnPlc = new Vector2( -0.08f, 0.31f);
			fslName = "انگور";
		}

		else if(slctedFsl == 18)
		{
			dcrNm = "مربا پزی";
			dcrExp = "برای ساخت مربا\nباید با فروش توت  ،\nاز بقالی شکر بگیریم و\nبا فروش کاهو، از \nآهنگر دیگ بگیریم";
			itName = "شکر";
			eyePlc = new Vector2( -0.20f, 0.35f);
			dhnPlc = new Vector2( -0.21f, 0.13f);
			fslName = "توت";
		}
		else if(slctedFsl == 19)
		{
			dcrNm = "مربا پزی";
			dcrExp = "برای ساخت مربا\nباید با فروش توت  ،\nاز بقالی شکر بگیریم و\nبا فروش کاهو، از \nآهنگر دیگ بگیریم";
			itName = "دیگ";
			eyePlc = new Vector2( 0f, 0.31f);
			dhnPlc = new Vector2( 0f, 0.1f);
			fslName = "کاهو";
		}
		else
		{
			// Any index outside 0 to 19 gets placeholder texts and zero offsets, and shwDhn stays
			// true.
			dcrNm = "-";
			dcrExp = "-";
			itName = "-";
			eyePlc = new Vector2( 0f, 0.0f);
			dhnPlc = new Vector2( 0f, 0.0f);
			fslName = "...";
		}
	}
	/// <summary>
	/// Charges coins and starts the scene change. chType 0 enters the selected season, and any
	/// other value enters the challenge.
	/// </summary>
	public void enter(int chType)
	{
        // The entry type is saved before any check, so it is stored even when the player cannot
        // afford the entry.
        PlayerPrefs.SetInt("HwLLch", chType);
        PlaySound (alllaudio[0]);
		if (chType != 0)
		{
			// A challenge is entered only from the challenge panel (state 15). It needs 35 coins
			// and costs 25, so at least 10 coins always remain. That matches the shown balance of
			// coins minus 10 never going below zero.
			if (state == 15 && coins >= 35)
			{
				coins -= 25;
				// The balance is stored twice, encoded under one key and as coins minus 10 under
				// another. Both are written on every change.
				PlayerPrefs.SetString("lxRvCl" , encode(coins.ToString()));
				PlayerPrefs.SetInt("lxRvClFk" , coins - 10);
				// openDr picks one of two door animations. When it is a multiple of 4, door 6
				// plays with sound 9 and a 1500 delay. Otherwise door 7 plays with sound 8 and a
				// 1000 delay. openDr itself is not changed here.
				if (openDr % 4 == 0)
				{
					cnvs.transform.GetChild(6).gameObject.SetActive(true);
					cnvs.transform.GetChild(6).gameObject.GetComponent<Animator>().SetTrigger(clsDor);
					PlaySound (alllaudio[9]);
					doorDely = 1500;
				}
				else
				{
					cnvs.transform.GetChild(7).gameObject.SetActive(true);
					cnvs.transform.GetChild(7).gameObject.GetComponent<Animator>().SetTrigger(clsDor);
					PlaySound (alllaudio[8]);
					doorDely = 1000;
				}
                ChangeScene("Scene1");
			}
		}
		else
		{
			// Season entry only works after enterFsl has set state 4. The price uses the same rule
			// as the panel label: it is charged only when replaying the current season lastfsl.
			if (state == 4)
			{
				int sndPr = 30;
				if (slctedFslTmp == lastfsl)
				{
					if (lastfsl == 0)
					{
						sndPr = 20;
					}
					else if(lastfsl == 1)
					{
						sndPr = 25;
					}
					else
					{
						sndPr = 30;
					}
				}
				else
				{
					sndPr = 0;
				}
				// The 10-coin reserve is kept here too. For example, replaying season 1 costs 25
				// and needs 35 coins, leaving 10, which shows as 0.
				if (coins >= sndPr + 10)
				{

					coins -= sndPr;
					PlayerPrefs.SetString("lxRvCl", encode(coins.ToString()));
					PlayerPrefs.SetInt("lxRvClFk", coins - 10);
					if (openDr % 4 == 0)
					{
						cnvs.transform.GetChild(6).gameObject.SetActive(true);
						cnvs.transform.GetChild(6).gameObject.GetComponent<Animator>().SetTrigger(clsDor);
						PlaySound(alllaudio[9]);
						doorDely = 1500;
					}
					else
					{
						cnvs.transform.GetChild(7).gameObject.SetActive(true);
						cnvs.transform.GetChild(7).gameObject.GetComponent<Animator>().SetTrigger(clsDor);
						PlaySound(alllaudio[8]);
						doorDely = 1000;
					}
					// The entry button is turned off so it cannot be pressed again and charge a
					// second time before the scene change completes.
					cnvs.transform.GetChild(2).transform.GetChild(1).transform.GetChild(4).gameObject.GetComponent<Button>().interactable = false;
                    ChangeScene("Scene1");
				}
				else
				{
					// When the player cannot afford the entry, an error shows and the shop opens
					// with argument 4, the state this branch was reached from.
					txError.GetComponent<Text>().text = Fa.faConvert("سکه کافی ندارید!");
					txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
					enterShop(4);
				}
			}
		}
	}

	/// <summary>
	/// Reached from enterFsl when the chosen season is past maxFsl. It shows a notice and opens the
	/// store page through the NativeShareScript on the same GameObject.
	/// </summary>
	public void CheckNewVersion()
	{
        PlaySound(alllaudio[0]);
		txError.GetComponent<Text>().text = Fa.faConvert("مشاهده نسخه جدید...");
        txError.gameObject.GetComponent<Animator>().SetTrigger("RunScaleFade");
        var nativeShare = GetComponent<NativeShareScript>();
        nativeShare.OpenBrowser("https://cafebazaar.ir/app/com.example.app/?l=fa");
    }


    /// <summary>
    /// Opens the challenge panel from the main menu and sets state 15, which enter needs for a
    /// challenge. For each of two challenges it computes a countdown to the next change between
    /// closed and open.
    /// </summary>
    public void ChlOpnnn()
    {
        if (state == 0)
        {
            cnvs.transform.GetChild(3).gameObject.SetActive(true);
            // The shown balance is coins minus 10, consistent with the 10-coin reserve kept by
            // enter.
            cnvs.transform.GetChild(3).transform.GetChild(5).gameObject.GetComponentInChildren<Text>().text = Fa.faConvert("" + (coins - 10));
            state = 15;
            long now = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;

            long start1 = now;
            // On the first call the current time is stored as the start, so both challenges'
            // cycles are anchored to the first time this panel was opened.
            if (PlayerPrefs.HasKey("QyZtmCh1"))
            {
                start1 = Convert.ToInt64(PlayerPrefs.GetString("QyZtmCh1", now.ToString()));
            }
            else
            {
                PlayerPrefs.SetString("QyZtmCh1", now.ToString());
            }
            timeDiff = now - start1;
            // Challenge 1 repeats every 30 hours (108000000 ms). The first 24 hours of each cycle
            // are closed and the last 6 are open. This line reduces the elapsed time to its
            // position inside the current cycle.
            timeDiff = timeDiff - (timeDiff / 108000000) * 108000000;
            checkAvl = 1;
            // In the open part, timeDiff becomes time since the window opened, and end1 is 6 hours
            // after that. For example, 25 h into the cycle gives timeDiff 1 h, so end1 is now plus
            // 5 h.
            if (timeDiff > 86400000)
            {
                timeDiff -= 86400000;
                checkAvl = 2;
                Debug.Log("1****************baze  " + checkAvl);
                start1 = now - timeDiff;
                end1 = start1 + 21600000;
                
                Ch1.transform.GetChild(1).gameObject.SetActive(true);
                
                Ch1.transform.GetChild(3).gameObject.GetComponent<Text>().text = Fa.faConvert("پایان تا");
            
            }
            if (checkAvl == 2 && timeDiff > 21600000)
            {
                timeDiff -= 21600000;
                checkAvl = 1;
                Debug.Log("2****************baze  " + checkAvl);
                start1 = now - timeDiff;
                end1 = start1 + 86400000;
                
                Ch1.transform.GetChild(1).gameObject.SetActive(false);
                
                Ch1.transform.GetChild(3).gameObject.GetComponent<Text>().text = Fa.faConvert("شروع تا");
            }
            else if (checkAvl == 1)
            {
                checkAvl = 1;
                Debug.Log("3****************baze  " + checkAvl);
                start1 = now - timeDiff;
                end1 = start1 + 86400000;
                
                Ch1.transform.GetChild(1).gameObject.SetActive(false);
                
                Ch1.transform.GetChild(3).gameObject.GetComponent<Text>().text = Fa.faConvert("شروع تا");
            }
            // The remaining milliseconds are split by successive division and remainder. For
            // example, 5 h 30 m 15 s gives 0 days, 5 hours, 30 minutes and 15 seconds. These
            // fields are shared with Ch2 below and are overwritten there.
            timeDiff = end1 - now;
            elapsedDays = timeDiff / 86400000;
            timeDiff = timeDiff % 86400000;
            elapsedHours = timeDiff / 3600000;
            timeDiff = timeDiff % 3600000;
            elapsedMinutes = timeDiff / 60000;
            timeDiff = timeDiff % 60000;
            elapsedSeconds = timeDiff / 1000;
            Debug.Log("Ch1 :              d" + elapsedDays + "  h" + elapsedHours + "  m" + elapsedMinutes + "  s" + elapsedSeconds);



            long start2 = now;
            if (PlayerPrefs.HasKey("QyZtmCh2"))
            {
                start2 = Convert.ToInt64(PlayerPrefs.GetString("QyZtmCh2", now.ToString()));
            }
            else
            {
                PlayerPrefs.SetString("QyZtmCh2", now.ToString());
            }
            // Challenge 2 uses the same scheme on a 3-hour cycle: 2 hours closed followed by a
            // 1-hour open window. For example, 2.5 h into the cycle leaves 30 minutes open, and
            // 0.5 h leaves 1.5 hours to wait.
            timeDiff = now - start2;
                timeDiff = timeDiff - (timeDiff / 10800000) * 10800000;
                checkDo = 1;
                if (timeDiff > 7200000)
                {
                    timeDiff -= 7200000;
                    checkDo = 2;

                    Debug.Log("1****************baze  " + checkDo);
                    start2 = now - timeDiff;
                    end2 = start2 + 3600000;
                    
                    Ch2.transform.GetChild(1).gameObject.SetActive(true);
                    
                    Ch2.transform.GetChild(3).gameObject.GetComponent<Text>().text = Fa.faConvert("پایان تا");
                

                }
                if (checkDo == 2 && timeDiff > 3600000)
                {
                    timeDiff -= 3600000;
                    checkDo = 1;
                    Debug.Log("2****************baze  " + checkDo);
                    start2 = now - timeDiff;
                    end2 = start2 + 7200000;
                    
                    Ch2.transform.GetChild(1).gameObject.SetActive(false);
                    
                    Ch2.transform.GetChild(3).gameObject.GetComponent<Text>().text = Fa.faConvert("شروع تا");
                }
                else if (checkDo == 1)
                {
                    checkDo = 1;
                    Debug.Log("3****************baze  " + checkDo);
                    start2 = now - timeDiff;
                    end2 = start2 + 7200000;
                    
                    Ch2.transform.GetChild(1).gameObject.SetActive(false);
                    
                    Ch2.transform.GetChild(3).gameObject.GetComponent<Text>().text = Fa.faConvert("شروع تا");
                }
            // This overwrites the day, hour, minute and second fields set for Ch1, so after the
            // call they hold Ch2's countdown.
            timeDiff = end2 - now;
            elapsedDays = timeDiff / 86400000;
            timeDiff = timeDiff % 86400000;
            elapsedHours = timeDiff / 3600000;
            timeDiff = timeDiff % 3600000;
            elapsedMinutes = timeDiff / 60000;
            timeDiff = timeDiff % 60000;
            elapsedSeconds = timeDiff / 1000;
            Debug.Log("Ch2 :              d" + elapsedDays + "  h" + elapsedHours + "  m" + elapsedMinutes + "  s" + elapsedSeconds);
        }
    }
}
