// Stand-in for the game's Unity scene files: only the objects and fields that the scripts are
// wired to; art and sound are blank placeholders.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    public static void Build(string scene, bool drag)
    {
        if (scene == "Mp")
        {
            Mp();
        }
        else if (scene == "Scene1")
        {
            Scene1(drag);
        }
        else if (scene == "Ads")
        {
            GameObject ads = new GameObject("Manager");
            ads.AddComponent<AudioSource>();
            Clips(ads.AddComponent<mngA>().alllaudio, 3);
            ads.AddComponent<NativeShareScript>();
        }
    }

    static void Mp()
    {
        new GameObject("Canvas").transform.GetChild(5).gameObject.AddComponent<NativeShareScript>();
        GameObject mn = new GameObject("Manager");
        mn.AddComponent<AudioSource>();
        MenuButtonScript m = mn.AddComponent<MenuButtonScript>();
        mn.AddComponent<NativeShareScript>();
        ListenerScpt l = mn.AddComponent<ListenerScpt>();
        Set(l, "gmmngr", mn);
        l.page = 1;
        Clips(m.alllaudio, 27);
        m.Klbe = Sprites(3);
        m.fruit = Sprites(20);
        m.lg = Sprites(6);
        m.lgContain = new GameObject("lgContain");
        // Its six leagues and two more children.
        m.lgContain.transform.GetChild(7);
        m.Giyahan = new GameObject("Giyahan");
        m.SS = Hidden("SS");
        m.Dialog = Hidden("Dialog");
        m.ExitDialog = Hidden("ExitDialog");
        m.About = Hidden("About");
        m.EffStr = Hidden("EffStr");
        m.loading = Hidden("loading");
        m.scrPref = Hidden("scrPref");
        m.EffCon = Hidden("EffCon");
        m.slidr = new GameObject("Slider").AddComponent<Slider>();
        Set(m, "textlvl", new GameObject("TextLvl").AddComponent<Text>());
    }

    static void Scene1(bool drag)
    {
        GameObject gm = new GameObject("Manager");
        gm.AddComponent<AudioSource>();
        GameManagerScript g = gm.AddComponent<GameManagerScript>();
        InputWord iw = gm.AddComponent<InputWord>();
        Set(iw, "gmmaneder", g);
        ListenerScpt l = gm.AddComponent<ListenerScpt>();
        Set(l, "gmmngr", gm);
        l.page = 0;
        if (drag)
        {
            iw.enabled = false;
            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<GraphicRaycaster>();
            canvas.AddComponent<EventSystem>();
            GraphicRaycasterScript gr = canvas.AddComponent<GraphicRaycasterScript>();
            Set(gr, "gmmaneder", g);
            Set(gr, "line", new GameObject("Line").AddComponent<LineRenderer>());
        }
    }

    static GameObject Hidden(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static void Clips(List<AudioClip> clips, int count)
    {
        for (int i = 0; i < count; i++)
        {
            clips.Add(new AudioClip(i.ToString()));
        }
    }

    static Sprite[] Sprites(int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = new Sprite();
        }
        return sprites;
    }

    // A [SerializeField] field, set as the scene file sets it.
    static void Set(object script, string field, object value)
    {
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
