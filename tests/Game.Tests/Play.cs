using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using StandIns;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the player program does, on fresh prefs, and keeps what it printed.
public class Play
{
    public readonly List<string> lines = new List<string>();
    public readonly Player player;

    public Play(bool drag = false)
    {
        player = new Player(drag);
        Engine.Output = lines.Add;
    }

    public Play Start(string scene)
    {
        player.Start(scene);
        return this;
    }

    public void Do(params string[] commands)
    {
        foreach (string c in commands)
        {
            player.Run(c);
        }
    }

    public bool Saw(string line)
    {
        return lines.Contains(line);
    }

    public static string Fa(string text)
    {
        return text.faConvert().Replace("\n", "\\n");
    }

    // The game's clock: milliseconds, as it stores times in prefs.
    public static long Now()
    {
        return DateTime.Now.Ticks / 10000;
    }

    public static int Coins()
    {
        return int.Parse(MenuButtonScript.decode(PlayerPrefs.GetString("lxRvCl", "NzA=")));
    }

    public static void SetCoins(int stored)
    {
        PlayerPrefs.SetString("lxRvCl", MenuButtonScript.encode(stored.ToString()));
    }

    // The answer of a level, from the riddles the game ships.
    public static string Answer(int level)
    {
        string[] riddles = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "riddles.txt"));
        return riddles[level % riddles.Length].Split('|')[1];
    }

    // The tiles that spell the word, in order, each used once.
    public static List<string> Tiles(string word)
    {
        List<string> paths = new List<string>();
        Transform tiles = Engine.Find("Harfha").transform;
        foreach (char c in word)
        {
            for (int i = 0; i < tiles.childCount; i++)
            {
                string path = "Harfha/" + i;
                if (tiles.GetChild(i).gameObject.GetComponent<WordScript>().getHarf() == c.ToString() && !paths.Contains(path))
                {
                    paths.Add(path);
                    break;
                }
            }
        }
        return paths;
    }
}
