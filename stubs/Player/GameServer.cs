// Stand-in for the game's web server at games.example ("http://games.example/GamePr/<file>.php").
// It keeps every device in memory, and in a file once Open has named one (one device a line, its
// fields escaped and tab-separated), and answers each .php file from what it has been sent.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

public class GameServer
{
    public List<string> hashes = new List<string>();

    private class Device
    {
        public string Hash;
        public string Id;
        public string Name = "";
        public int? Score;
        public bool Redeemed;
        public int Owed;
        public string Data = "";
    }

    // Registration order; used as the tie-break when scores are equal.
    private readonly List<Device> devices = new List<Device>();
    private readonly Dictionary<string, Device> byHash = new Dictionary<string, Device>();
    private readonly Dictionary<string, Device> byId = new Dictionary<string, Device>();
    private readonly Random random = new Random();
    private string file;

    // No '0' or '1' in ids, so an id can never be read as the game's "0" / "1" status values.
    private const string IdChars = "abcdefghijklmnopqrstuvwxyz23456789";

    public string Handle(string path, Dictionary<string, string> form)
    {
        string reply;
        switch (path.Substring(path.LastIndexOf('/') + 1))
        {
            case "InsVsGvdv.php": reply = InsVsGvdv(form); break;
            case "InsDv.php": reply = InsDv(form); break;
            case "gvdv.php": reply = Gvdv(form); break;
            case "slt.php": reply = Slt(form); break;
            default: return "0";
        }
        Save();
        return reply;
    }

    // Loads the devices that an earlier run saved in path; every later request saves them there.
    public void Open(string path)
    {
        file = path;
        if (!File.Exists(path))
        {
            return;
        }
        foreach (string line in File.ReadAllLines(path))
        {
            string[] f = line.Split('\t').Select(Uri.UnescapeDataString).ToArray();
            Add(new Device
            {
                Hash = f[0], Id = f[1], Name = f[2], Score = f[3] == "" ? (int?)null : int.Parse(f[3]),
                Redeemed = f[4] == "1", Owed = int.Parse(f[5]), Data = f[6]
            });
        }
    }

    private void Save()
    {
        if (file == null)
        {
            return;
        }
        List<string> lines = new List<string>();
        foreach (Device d in devices)
        {
            string[] f = { d.Hash, d.Id, d.Name, d.Score.ToString(), d.Redeemed ? "1" : "0", d.Owed.ToString(), d.Data };
            lines.Add(string.Join("\t", f.Select(Uri.EscapeDataString)));
        }
        File.WriteAllLines(file, lines);
    }

    private string InsVsGvdv(Dictionary<string, string> form)
    {
        string hash = Field(form, "CdMy");
        hashes.Add(hash);
        bool known = byHash.ContainsKey(hash);
        Device me = FindOrRegister(hash);
        string name = Field(form, "NmMr");
        if (name != "")
        {
            me.Name = name;
        }

        if (Field(form, "upRn") != "1")
        {
            return "id:" + me.Id + "_st:0_" + (known ? "23000" : "0");
        }
        if (me.Redeemed)
        {
            return "id:" + me.Id + "_st:0_23000";
        }
        return "id:" + me.Id + "_st:" + Redeem(me, Field(form, "CdUr")) + "_0";
    }

    private string InsDv(Dictionary<string, string> form)
    {
        string hash = Field(form, "CdMy");
        hashes.Add(hash);
        Device me = FindOrRegister(hash);
        int status = me.Redeemed ? 1 : Redeem(me, Field(form, "CdUr"));
        return "st:" + status + "_id:" + me.Id + "_0";
    }

    private string Gvdv(Dictionary<string, string> form)
    {
        Device me;
        if (!byId.TryGetValue(Field(form, "dvmy"), out me))
        {
            return "st:0_up:0";
        }
        int score;
        if (int.TryParse(Field(form, "MSr"), out score))
        {
            me.Score = score;
        }
        me.Data = Field(form, "DatMy");
        if (me.Owed > 0)
        {
            me.Owed--;
            return "st:2_up:0";
        }
        return "st:0_up:0";
    }

    private string Slt(Dictionary<string, string> form)
    {
        Device me;
        byId.TryGetValue(Field(form, "myDv"), out me);
        if (me != null)
        {
            string name = Field(form, "NmMr");
            if (name != "updated")
            {
                me.Name = name;
            }
            int score;
            if (int.TryParse(Field(form, "MSr"), out score))
            {
                me.Score = score;
            }
        }

        // An unreadable bound leaves that side of the band open.
        int min, max;
        if (!int.TryParse(Field(form, "mnScr"), out min))
        {
            min = int.MinValue;
        }
        if (!int.TryParse(Field(form, "mxScr"), out max))
        {
            max = int.MaxValue;
        }
        List<Device> global = devices
            .Where(d => d.Score.HasValue && min <= d.Score.Value && d.Score.Value < max)
            .OrderByDescending(d => d.Score.Value)
            .Take(50)
            .ToList();

        bool withFriends = Field(form, "frGt") == "1";
        List<Device> friends = new List<Device>();
        if (withFriends)
        {
            foreach (string id in Field(form, "frArr").Split('@'))
            {
                Device friend;
                if (byId.TryGetValue(id, out friend) && friend.Score.HasValue && !friends.Contains(friend))
                {
                    friends.Add(friend);
                }
            }
            friends = friends.OrderByDescending(d => d.Score.Value).ToList();
        }

        if (global.Count == 0 && friends.Count == 0)
        {
            return "0";
        }
        string reply = Board(global, me);
        if (withFriends)
        {
            reply += "@" + Board(friends, me);
        }
        return reply;
    }

    // The invite check shared by InsVsGvdv and InsDv: 2 when code is another device's id, else 1.
    private int Redeem(Device me, string code)
    {
        Device friend;
        if (!byId.TryGetValue(code, out friend) || friend == me)
        {
            return 1;
        }
        me.Redeemed = true;
        friend.Owed++;
        return 2;
    }

    private string Board(List<Device> list, Device me)
    {
        StringBuilder text = new StringBuilder();
        foreach (Device d in list)
        {
            text.Append("Name:" + d.Name + "-Scr:" + (d == me ? "My" : "") + d.Score.Value + "-,");
        }
        return text.ToString();
    }

    private Device FindOrRegister(string hash)
    {
        Device device;
        if (byHash.TryGetValue(hash, out device))
        {
            return device;
        }
        device = new Device { Hash = hash, Id = NewId() };
        Add(device);
        return device;
    }

    private void Add(Device device)
    {
        devices.Add(device);
        byHash[device.Hash] = device;
        byId[device.Id] = device;
    }

    private string NewId()
    {
        string id;
        do
        {
            char[] chars = new char[12];
            for (int i = 0; i < chars.Length; i++)
            {
                chars[i] = IdChars[random.Next(IdChars.Length)];
            }
            id = new string(chars);
        }
        while (byId.ContainsKey(id));
        return id;
    }

    private static string Field(Dictionary<string, string> form, string key)
    {
        string value;
        return form.TryGetValue(key, out value) ? value : "";
    }
}
