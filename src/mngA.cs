/*
 * Runs a promo scene. On Start it picks one entry of pkSlct to show, rotating through the entries
 * across launches. back() plays a door animation and then loads the Mp scene, and the switch waits
 * for both the load and the door delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

public class mngA : MonoBehaviour {
	AsyncOperation sceneAO;

	/// <summary>
	/// Unity's async load stops at 0.9 progress while allowSceneActivation is false, so reaching
	/// this value means the scene is loaded.
	/// </summary>
	private const float LOAD_READY_PERCENTAGE = 0.9f;
	private int[] firstSte;
	int nmShow;
	private int openDr;

	GameObject AdL,uiB;

	/// <summary>
	/// Hash of the CloseDoor trigger, computed once for SetTrigger.
	/// </summary>
	private readonly int clsDor = Animator.StringToHash("CloseDoor");

	string[] pkSlct = { "ir.bririvan.khastegari" ,"ir.bririvan.Morshed","ir.bririvan.soltaneGhalbha", "ir.bririvan.choopan" ,"ir.bririvan.majoon","ir.bririvan.puzzleword2","https://www.instagram.com/bririvan_app/"};

	public List<AudioClip> alllaudio = new List<AudioClip>();

    string urlBzr = "https://cafebazaar.ir/app/";
    string urlEnd = "/?l=fa";
    AudioSource audSource;
    /// <summary>
    /// Milliseconds the loader waits before activating the next scene; back() sets it to match the
    /// chosen door.
    /// </summary>
    int doorDely = 1000;

    void Start () {
		audSource = GetComponent<AudioSource>();
        PlaySound(alllaudio[2]);
		AdL = GameObject.Find("Adlist");
		uiB = GameObject.Find("uiBt");
		// UXnmAsh is where the rotation resumes. The loop checks each entry at most once, starting
		// there, and stops at the first whose ZappinsFt flag is 0. If none is 0, it ends on the
		// entry before the start, e.g. a start of 3 with all flags set picks 2. The saved index is
		// the one after the pick.
		nmShow = PlayerPrefs.GetInt("UXnmAsh");
		int nmSlct=0;
		for ( int i=0 ;i< pkSlct.Length ;i++)
		{
			if ( PlayerPrefs.GetInt( "ZappinsFt" + nmShow) == 0)
			{
				nmSlct = nmShow;
				nmShow++;
				if ( nmShow >pkSlct.Length-1)
				{
					nmShow = 0;
				}
				break;
			}else
			{
				nmSlct = nmShow;
				nmShow++;
				if ( nmShow >pkSlct.Length-1)
				{
					nmShow = 0;
				}
			}
		}

		PlayerPrefs.SetInt("UXnmAsh", nmShow);
		AdL.transform.GetChild(nmSlct).gameObject.SetActive(true);

		string InstType = "";
		// Entries 0 to 5 are app packages whose store page opens on click, and each click is
		// counted in SrvBnr; entry 6 is opened directly as a link. A flag of 0 also shows uiB
		// child 4.
		if (nmSlct < 6)
		{
			if (PlayerPrefs.GetInt("ZappinsFt" + nmSlct) == 0)
			{
				InstType = "  download for coin";
				uiB.transform.GetChild(4).gameObject.SetActive(true);
			}
			else if (PlayerPrefs.GetInt("ZappinsFt" + nmSlct) == 1)
			{
				InstType = "was installed at Start";
			}
			else if(PlayerPrefs.GetInt("ZappinsFt" + nmSlct) == 2)
			{
				InstType = "install gift recieved";
			}
			uiB.transform.GetChild(2).gameObject.SetActive(true);
			uiB.transform.GetChild(2).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
			{
				GetComponent<NativeShareScript>().OpenBrowser(urlBzr+ pkSlct[nmSlct] + urlEnd);
				PlayerPrefs.SetInt("SrvBnr", PlayerPrefs.GetInt("SrvBnr", 0) + 1);
			});
		}
		else
		{
			uiB.transform.GetChild(3).gameObject.SetActive(true);
			uiB.transform.GetChild(3).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
			{
				GetComponent<NativeShareScript>().OpenBrowser(pkSlct[nmSlct]);
			});
		}

        

    }

	public void back()
	{
		openDr = PlayerPrefs.GetInt("WwOpnD");
		// Every fourth value of WwOpnD (0, 4, 8...) uses the first door with a 1500 ms delay; all
		// other values use the second door with 1000 ms.
		if (openDr % 4 == 0)
		{
			GameObject.Find("Canvas").transform.GetChild(1).gameObject.SetActive(true);
			GameObject.Find("Canvas").transform.GetChild(1).gameObject.GetComponent<Animator>().SetTrigger(clsDor);
			PlaySound(alllaudio[1]);
			doorDely = 1500;
		}
		else
		{
			GameObject.Find("Canvas").transform.GetChild(2).gameObject.SetActive(true);
			GameObject.Find("Canvas").transform.GetChild(2).gameObject.GetComponent<Animator>().SetTrigger(clsDor);
			PlaySound(alllaudio[0]);
			doorDely = 1000;
		}

		ChangeScene("Mp");
	}

    public void ChangeScene(string sceneName)
    {
        StartCoroutine(LoadingSceneRealProgress(sceneName));
    }

    IEnumerator LoadingSceneRealProgress(string sceneName)
    {
        long strtLoad = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;

        sceneAO = SceneManager.LoadSceneAsync(sceneName);
        sceneAO.allowSceneActivation = false;

        // Activation is allowed once the scene has reached 0.9 and more than doorDely ms have
        // passed since the load began. E.g. a scene ready at 300 ms with doorDely 1500 switches on
        // the first frame after 1500 ms.
        while (!sceneAO.isDone)
        {

            if (sceneAO.progress >= LOAD_READY_PERCENTAGE)
            {
                long differ = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - strtLoad;
                if (differ > doorDely)
                {
                    // WAIT THE ANIM FINISHED AND THEN CHANGE THE SCENE
                    sceneAO.allowSceneActivation = true;
                }

            }

            yield return null;
        }
    }

    void PlaySound(AudioClip soundClip)
    {
        // Sound plays only when the sound setting is 0, which is also its value when it was never
        // set.
        if (PlayerPrefs.GetInt("sound") == 0)
       
            audSource.PlayOneShot(soundClip);
       
    }
}
