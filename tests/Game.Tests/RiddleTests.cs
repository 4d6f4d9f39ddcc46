/*
 * Tests the riddle scene. Level sets the season, progress and challenge kind prefs and starts
 * Scene1; answers are then typed by tapping or dragging tiles. The tests check the saved progress,
 * the typed tiles under Javab, the level markers and the scene changes. The tests treat
 * lvlChanger(0) as 1: level 0 of season 0 uses Answer(1) and level 4 uses Answer(5).
 */
using System.Collections.Generic;
using StandIns;
using UnityEngine;
using Xunit;

public class RiddleTests
{
    /// <summary>
    /// The prefs are set after the Play is built and before Start, so the scene reads these values
    /// when it starts.
    /// </summary>
    static Play Level(int season, int lastfsl, int lastlvl, int kind = 0, bool drag = false)
    {
        Play p = new Play(drag);
        PlayerPrefs.SetInt("aKaslfl", season);
        PlayerPrefs.SetInt("qWhfs", lastfsl);
        PlayerPrefs.SetInt("yWhlv", lastlvl);
        PlayerPrefs.SetInt("HwLLch", kind);
        return p.Start("Scene1");
    }

    /// <summary>
    /// Letters are tapped in word order, each on its own tile. A letter with no free tile is
    /// skipped, because Tiles adds no path for it.
    /// </summary>
    static void Spell(Play p, string word)
    {
        foreach (string tile in Play.Tiles(word))
        {
            p.Do("tap " + tile);
        }
    }

    [Fact]
    public void RightAnswerSavesProgressAndLoadsAds()
    {
        Play p = Level(0, 0, 2);
        // The riddle index is lvlChanger(season) plus the level, so level 2 of season 0 uses
        // Answer(3).
        Spell(p, Play.Answer(MenuButtonScript.lvlChanger(0) + 2));
        // Progress moves from level 2 to 3 and the season stays 0.
        Assert.Equal(3, PlayerPrefs.GetInt("yWhlv"));
        Assert.Equal(0, PlayerPrefs.GetInt("qWhfs"));
        Assert.Equal("20", MenuButtonScript.decode(PlayerPrefs.GetString("uHnScll")));
        Assert.Equal(10, PlayerPrefs.GetInt("tGvScFk"));
        Assert.Equal(1, PlayerPrefs.GetInt("OpnMp"));
        Assert.True(p.Saw("scene Ads"));
    }

    [Fact]
    public void LastLevelMovesTheSeasonOnAndFlagsADecorationOnAnEvenSeason()
    {
        Play p = Level(0, 0, 4);
        // Level 4 is the last level of season 0, so Answer(5) finishes the season.
        Spell(p, Play.Answer(5));
        Assert.Equal(1, PlayerPrefs.GetInt("qWhfs"));
        // The season moves from 0 to 1, the level resets to 0, and ItFrGl0 is not written for
        // season 1.
        Assert.Equal(0, PlayerPrefs.GetInt("yWhlv"));
        Assert.False(PlayerPrefs.HasKey("ItFrGl0"));

        // Level 9 is the last level of season 1; the season moves to 2, which is even, so ItFrGl0
        // becomes 1.
        p = Level(1, 1, 9);
        Spell(p, Play.Answer(MenuButtonScript.lvlChanger(1) + 9));
        Assert.Equal(2, PlayerPrefs.GetInt("qWhfs"));
        Assert.Equal(1, PlayerPrefs.GetInt("ItFrGl0"));
    }

    [Fact]
    public void AnEarlierSeasonOrAChallengeLeavesTheProgress()
    {
        // The saved progress is season 2, and season 0 is replayed from its first riddle,
        // Answer(1). The ads scene still loads, but yWhlv stays at 3.
        Play p = Level(0, 2, 3);
        Spell(p, Play.Answer(1));
        Assert.True(p.Saw("scene Ads"));
        Assert.Equal(3, PlayerPrefs.GetInt("yWhlv"));

        // Kind 1 is a challenge in the current season, so level 3 stays at 3 after a right answer.
        p = Level(2, 2, 3, 1);
        Spell(p, Play.Answer(MenuButtonScript.lvlChanger(2) + 3));
        Assert.True(p.Saw("scene Ads"));
        Assert.Equal(3, PlayerPrefs.GetInt("yWhlv"));
        Assert.Equal("20", MenuButtonScript.decode(PlayerPrefs.GetString("uHnScll")));
    }

    [Fact]
    public void WrongAnswerClearsTheTypedTiles()
    {
        Play p = Level(0, 0, 0);
        string answer = Play.Answer(1);
        List<string> right = Play.Tiles(answer);
        // Builds a wrong word of the right length by putting one tile that is not in the answer in
        // front of the right tiles. For example, with answer tiles [a, b, c] the first unused tile
        // x gives [x, a, b, c], the loop stops at four entries, and the taps are x, a, b. Only
        // Harfha/0 to Harfha/7 are searched.
        for (int i = 0; i < 8 && right.Count < answer.Length + 1; i++)
        {
            if (!right.Contains("Harfha/" + i))
            {
                right.Insert(0, "Harfha/" + i);
            }
        }
        for (int i = 0; i < answer.Length; i++)
        {
            p.Do("tap " + right[i]);
        }
        // The full wrong word is cleared at once and each typed tile is destroyed.
        Assert.Equal(0, Engine.Find("Javab").transform.childCount);
        Assert.Contains("destroy Javab/0", p.lines);
        Assert.False(p.Saw("scene Ads"));
        Assert.Equal(0, PlayerPrefs.GetInt("yWhlv"));
        // The answer can still be spelled after the clear, and it is accepted.
        Spell(p, answer);
        Assert.True(p.Saw("scene Ads"));
    }

    [Fact]
    public void TappingTheLastTypedTileRemovesIt()
    {
        Play p = Level(0, 0, 0);
        // Tapping Javab/0 while two tiles are typed removes nothing, because only the last typed
        // tile can be taken back.
        p.Do("tap Harfha/0", "tap Harfha/1", "tap Javab/0");
        Assert.Equal(2, Engine.Find("Javab").transform.childCount);
        p.Do("tap Javab/1");
        Assert.Equal(1, Engine.Find("Javab").transform.childCount);
        // After removing Javab/1, the remaining typed tile is still named 0.
        Assert.Equal("0", Engine.Find("Javab").transform.GetChild(0).gameObject.name);
    }

    [Fact]
    public void InAChallengeOfKindTwoAUsedTileIsGreyedUntilItsTypedTileGoes()
    {
        Play p = Level(0, 0, 0, 2);
        GameObject tile = Engine.Find("Harfha/3");
        // In kind 2, a used tile turns grey and loses its "word" tag, so a second tap on it types
        // nothing.
        p.Do("tap Harfha/3");
        Assert.Equal(Color.gray, tile.GetComponentInChildren<SpriteRenderer>().color);
        Assert.Equal("Untagged", tile.tag);
        p.Do("tap Harfha/3");
        Assert.Equal(1, Engine.Find("Javab").transform.childCount);
        p.Do("tap Javab/0");
        // Removing the typed tile restores the source tile's white colour and its "word" tag.
        Assert.Equal(Color.white, tile.GetComponentInChildren<SpriteRenderer>().color);
        Assert.Equal("word", tile.tag);
    }

    [Fact]
    public void DraggingAcrossTilesSpellsTheAnswerAndJudgesItOnRelease()
    {
        Play p = Level(0, 0, 0, 0, true);
        List<string> tiles = Play.Tiles(Play.Answer(1));
        // A drag over only the first two tiles is judged on release, and it leaves no typed tiles.
        p.Do("drag " + string.Join(" ", tiles.GetRange(0, 2)));
        Assert.Equal(0, Engine.Find("Javab").transform.childCount);
        p.Do("drag " + string.Join(" ", tiles));
        Assert.True(p.Saw("scene Ads"));
        Assert.Equal(1, PlayerPrefs.GetInt("yWhlv"));
    }

    [Fact]
    public void TheMarkersOfAFiveLevelSeasonStandAtMpScriptsPositions()
    {
        // Level is called only to build Scene1; season 0 has five levels, with two already done.
        Level(0, 0, 2);
        MpScript mp = new MpScript(5, 0);
        Transform markers = Engine.Find("Marahel").transform;
        Assert.Equal(5, markers.childCount);
        for (int i = 0; i < 5; i++)
        {
            Transform m = markers.GetChild(i);
            Assert.Equal(new Vector3(mp.getX(i), mp.getY(i), 0), m.localPosition);
            // Markers below the saved level (2) are green and the rest are white.
            Assert.Equal(i < 2 ? Color.green : Color.white, m.gameObject.GetComponent<SpriteRenderer>().color);
        }
    }

    [Fact]
    public void BackKeyReturnsToTheMap()
    {
        Play p = Level(0, 0, 0);
        // The 0.1 wait gives the Escape handling time to load Mp and hide Khane.
        p.Do("key Escape", "wait 0.1");
        Assert.True(p.Saw("scene Mp"));
        Assert.True(p.Saw("hide Khane"));
    }
}
