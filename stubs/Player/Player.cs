// The player: the program that starts the game here. It does Unity's part on the engine
// stand-in: it loads the scenes, runs the frames and turns the commands typed at its prompt (or
// piped in) into taps, keys and button clicks.
using System;
using System.Globalization;
using System.Reflection;
using StandIns;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
    public readonly GameServer server = new GameServer();
    readonly bool drag;

    public Player(bool drag = false)
    {
        this.drag = drag;
        Engine.Reset();
        Engine.SceneSetup = scene => Scenes.Build(scene, drag);
        Network.Register("games.example", server.Handle);
    }

    // Loads the first scene and runs its first frame.
    public void Start(string scene)
    {
        Engine.LoadScene(scene);
        Engine.Step();
    }

    // Carries out one command; false once the run is over.
    public bool Run(string line)
    {
        string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string cmd = w.Length > 0 ? w[0] : "";
        string a1 = w.Length > 1 ? w[1] : null;
        string rest = w.Length > 2 ? w[2] : null;
        if (cmd == "click" && a1 != null)
        {
            Click(a1, rest);
        }
        else if (cmd == "type" && a1 != null)
        {
            GameObject go = Engine.Find(a1);
            if (go == null)
            {
                Say("no object " + a1);
            }
            else
            {
                go.GetComponent<InputField>().text = rest ?? "";
            }
        }
        else if ((cmd == "tap" || cmd == "drag") && a1 != null)
        {
            Drag(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)[1..]);
        }
        else if (cmd == "key" && Enum.TryParse(a1, out KeyCode key))
        {
            Input.KeyDown(key);
            Engine.Step();
        }
        else if (cmd == "wait" && float.TryParse(a1, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            Engine.RunFor(seconds);
        }
        else if (cmd == "pause" || cmd == "resume")
        {
            Engine.SendPause(cmd == "pause");
        }
        else if (cmd == "install" && a1 != null)
        {
            Phone.Install(a1);
        }
        else if (cmd == "remove" && a1 != null)
        {
            Phone.Remove(a1);
        }
        else if (cmd == "prefs")
        {
            foreach (string pref in PlayerPrefs.List())
            {
                Engine.Print(pref);
            }
        }
        else if (cmd == "quit")
        {
            return false;
        }
        else if (cmd != "")
        {
            Say("unknown command: " + line.Trim());
        }
        return !Engine.Quit;
    }

    // A button's OnClick: a public method of the scene's script, or the listeners of the Button at
    // a path.
    void Click(string target, string arg)
    {
        int dot = target.LastIndexOf('.');
        string script = dot > 0 ? target.Substring(0, dot) : null;
        string method = target.Substring(dot + 1);
        foreach (MonoBehaviour mb in Engine.Scripts())
        {
            string type = mb.GetType().Name;
            if (script == null ? type != "MenuButtonScript" && type != "GameManagerScript" && type != "mngA" : type != script)
            {
                continue;
            }
            foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                if (m.Name == method && m.GetParameters().Length <= 1)
                {
                    object[] args = m.GetParameters().Length == 0 ? new object[0] : Arg(m.GetParameters()[0].ParameterType, arg);
                    if (args == null)
                    {
                        Say("bad argument for " + method + ": " + arg);
                        return;
                    }
                    Engine.Guard(() => m.Invoke(mb, args));
                    Engine.Step();
                    return;
                }
            }
        }
        GameObject go = target.Contains(".") ? null : Engine.Find(target);
        Button button = go == null ? null : Engine.Has<Button>(go);
        if (button == null)
        {
            Say("no method or button " + target);
            return;
        }
        Engine.Guard(() => button.onClick.Invoke());
        Engine.Step();
    }

    static object[] Arg(Type type, string arg)
    {
        if (arg == null)
        {
            return null;
        }
        if (type == typeof(int))
        {
            return int.TryParse(arg, out int i) ? new object[] { i } : null;
        }
        if (type == typeof(bool))
        {
            return bool.TryParse(arg, out bool b) ? new object[] { b } : null;
        }
        if (type == typeof(Text))
        {
            GameObject go = Engine.Find(arg);
            return go == null ? null : new object[] { go.GetComponent<Text>() };
        }
        return type == typeof(string) ? new object[] { arg } : null;
    }

    // Presses the pointer on the first object, moves across the rest a frame each, and lets go.
    void Drag(string[] paths)
    {
        foreach (string path in paths)
        {
            if (Engine.Find(path) == null)
            {
                Say("no object " + path);
                return;
            }
        }
        foreach (string path in paths)
        {
            Input.Press(Engine.Find(path).transform.position);
            Engine.Step();
        }
        Input.Release();
        Engine.Step();
    }

    static void Say(string problem)
    {
        Engine.Print("cannot: " + problem);
    }

    static void Main(string[] args)
    {
        string scene = "Mp", prefs = "prefs.txt", server = "server.txt", phone = null;
        bool drag = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--scene" && i + 1 < args.Length)
            {
                scene = args[++i];
            }
            else if (args[i] == "--prefs" && i + 1 < args.Length)
            {
                prefs = args[++i];
            }
            else if (args[i] == "--server" && i + 1 < args.Length)
            {
                server = args[++i];
            }
            else if (args[i] == "--phone" && i + 1 < args.Length)
            {
                phone = args[++i];
            }
            else if (args[i] == "--drag")
            {
                drag = true;
            }
        }
        Player player = new Player(drag);
        PlayerPrefs.Open(prefs);
        player.server.Open(server);
        if (phone != null)
        {
            Phone.androidId = phone;
        }
        player.Start(scene);
        bool prompt = !Console.IsInputRedirected;
        string line = "";
        while (line != null && !Engine.Quit)
        {
            if (prompt)
            {
                Console.Write("> ");
            }
            line = Console.ReadLine();
            if (line != null && !player.Run(line))
            {
                break;
            }
        }
    }
}
