using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the scenes with the example's own builders and drives the scripts through their
/// handlers and the stand-in's frames, from empty PlayerPrefs.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Runs once per test run: AddScene appends, so registering for each test would only pile up
    /// copies behind the first.
    /// </summary>
    static GameTests()
    {
        Scenes.Register();
    }

    public GameTests()
    {
        // Replaces the prefs in memory without reading or writing the file, and no test calls
        // Save.
        PlayerPrefs.DeleteAll();
        Launch();
    }

    /// <summary>Starts the app anew on the first scene, keeping PlayerPrefs.</summary>
    static void Launch()
    {
        Engine.Clear();
        // The singletons, Time and the ad flag are static and outlive Engine.Clear, so they are
        // reset by hand; a test may leave timeScale at 0 or the interstitial loaded.
        SoundBase.Instance = null;
        MusicBase.Instance = null;
        Time.timeScale = 1;
        AdmobController.instance.interstitial.loaded = false;
        Application.LoadLevel(0);
        Engine.Run(0.1f);
    }

    static GamePlay Play => GamePlay.Inst;
    static GameController Game => GameController.instance;

    static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // Restored in finally so that an action which throws doesn't leave later output
            // captured.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    static void LoadMain()
    {
        UnityEngine.Object.FindObjectOfType<HomeScene>().playBtn();
        Engine.Run(0.1f);
    }

    static GameObject Tile(int row, int column) => Play.squares[row, column];

    static string SpriteName(int row, int column) => Tile(row, column).GetComponent<Image>().sprite?.name;

    /// <summary>Sets a tile's sprite by name ("1" to "20"); level 1 deals only 1 to 10.</summary>
    static void Set(int row, int column, int sprite)
    {
        // The index is sprite - 1, so Set(r, c, 20) puts Butterfly_Sprites[19] on the tile. The
        // tests mostly place 17 to 20 so that a pair they set has no twin from a level-1 deal.
        Tile(row, column).GetComponent<Image>().sprite = Play.Butterfly_Sprites[sprite - 1];
    }

    /// <summary>Marks a cell cleared, as a removed pair leaves it.</summary>
    static void Clear(int row, int column)
    {
        Tile(row, column).GetComponent<Image>().sprite = null;
        Tile(row, column).GetComponent<Tile_Controller>().isAvailabeforPlayOnBoard = false;
    }

    static void ClearAll()
    {
        for (int row = 0; row < 10; row++)
        {
            for (int column = 0; column < 14; column++)
            {
                Clear(row, column);
            }
        }
    }

    static void Tap(int row, int column)
    {
        Tile(row, column).GetComponent<Tile_Controller>().Tile_Prefab_Click();
        // Each tap runs 25 frames so the click's effects settle before the next tap or assert.
        Engine.Run(0.5f);
    }

    static void TapPair(int r1, int c1, int r2, int c2)
    {
        Tap(r1, c1);
        Tap(r2, c2);
    }

    [Fact]
    public void FirstLaunchWritesDefaultsOnce()
    {
        // The defaults, in key order, are 3 hints, 3 resets, level 1, and sound and music 0.
        // Reloading home must not overwrite the 7.
        Assert.Equal(new[] { 3, 3, 1, 0, 0 }, new[] { "Hint", "Reset", "Current_Level", "Sound", "Music" }.Select(PlayerPrefs.GetInt));
        PlayerPrefs.SetInt("Hint", 7);
        Application.LoadLevel(0);
        Engine.Run(0.1f);
        Assert.Equal(7, PlayerPrefs.GetInt("Hint"));
    }

    [Fact]
    public void HomeShowsALoadedInterstitialOnce()
    {
        Assert.DoesNotContain("Interstitial", Printed(() => Engine.Run(1)));
        AdmobController.instance.interstitial.loaded = true;
        string printed = Printed(() => Engine.Run(2));
        Assert.Single(printed.Split('\n'), line => line.Contains("Interstitial ad shown"));
    }

    [Fact]
    public void PlayDealsTheBoardForTheLevel()
    {
        LoadMain();
        List<GameObject> tiles = Play.squares.Cast<GameObject>().ToList();
        // 140 is 10 rows by 14 columns, each a different tile; every sprite occurs an even number
        // of times so the board can be cleared in pairs.
        Assert.Equal(140, tiles.Distinct().Count(t => t != null));
        Assert.All(tiles.GroupBy(t => t.GetComponent<Image>().sprite), g => Assert.True(g.Count() % 2 == 0, "sprite " + g.Key.name));
        Assert.Equal("1", Play.Level_Text.text);
        Assert.Equal(180, Timer.Inst.totalTime);

        // Level 30 deals only sprites 1 to 16 and gives 390 seconds, against 180 for level 1.
        PlayerPrefs.SetInt("Current_Level", 30);
        Play.RetryCurrentLevel();
        Engine.Run(0.1f);
        Assert.Equal("30", Play.Level_Text.text);
        Assert.All(Play.squares.Cast<GameObject>(), t => Assert.InRange(int.Parse(t.GetComponent<Image>().sprite.name), 1, 16));
        Assert.Equal(390, Timer.Inst.totalTime);
    }

    [Fact]
    public void TappingAPair()
    {
        LoadMain();
        Set(4, 0, 20);
        Set(4, 1, 20);
        TapPair(4, 0, 4, 1);
        Assert.Null(SpriteName(4, 0));
        Assert.Null(SpriteName(4, 1));
        Assert.Equal("1", Play.Score_Text.text);

        // Tapping the same tile twice drops the selection without scoring.
        TapPair(5, 0, 5, 0);
        Assert.Null(Game.First_Clicked_Object);
        Assert.Equal("1", Play.Score_Text.text);

        Set(6, 0, 19);
        Set(6, 1, 20);
        TapPair(6, 0, 6, 1);
        Assert.Equal("19", SpriteName(6, 0));
        Assert.Equal("20", SpriteName(6, 1));
        Assert.Equal("1", Play.Score_Text.text);
    }

    [Fact]
    public void RoutesJoinOnlyWhenClear()
    {
        LoadMain();
        Set(3, 2, 20);
        Clear(3, 3);
        Clear(3, 4);
        Set(3, 5, 20);
        TapPair(3, 2, 3, 5);
        Assert.Null(SpriteName(3, 5));

        // Same row, but sprite 1 fills the cell between them, so the pair stays.
        Set(5, 2, 19);
        Set(5, 3, 1);
        Set(5, 4, 19);
        TapPair(5, 2, 5, 4);
        Assert.Equal("19", SpriteName(5, 4));

        // Top row with tiles between them: the test expects a route around the board's edge to
        // join them.
        Set(0, 3, 18);
        Set(0, 9, 18);
        TapPair(0, 3, 0, 9);
        Assert.Null(SpriteName(0, 9));

        // A route with one turn: right along row 6 through cleared cells to column 5, then down
        // through (7,5) to (8,5). Score 3 counts the three joined pairs.
        Set(6, 2, 17);
        Clear(6, 3);
        Clear(6, 4);
        Clear(6, 5);
        Clear(7, 5);
        Set(8, 5, 17);
        TapPair(6, 2, 8, 5);
        Assert.Null(SpriteName(8, 5));
        Assert.Equal("3", Play.Score_Text.text);
    }

    [Fact]
    public void ClearingTheLastPairCompletesTheLevel()
    {
        LoadMain();
        // An emptied board holds one pair, so joining it ends the level: stage 1, score 1, and
        // Current_Level moves to 2.
        ClearAll();
        Set(9, 12, 20);
        Set(9, 13, 20);
        Assert.False(Game.LevelComplete.activeSelf);
        TapPair(9, 12, 9, 13);
        Assert.True(Game.LevelComplete.activeSelf);
        Assert.Equal(new[] { "1", "1" }, new[] { Play.Stage.text, Play.Score.text });
        Assert.Equal(2, PlayerPrefs.GetInt("Current_Level"));
    }

    [Fact]
    public void HintMarksAJoinablePairThenLetsGo()
    {
        LoadMain();
        ClearAll();
        // Nothing adjacent or on an edge: the full search finds (3,3)-(5,6) and then tries the
        // blocked (7,2)-(7,4); the player's selected (3,3) stays selected.
        Set(3, 3, 20);
        Set(5, 6, 20);
        Set(7, 2, 19);
        Set(7, 3, 1);
        Set(7, 4, 19);
        Tap(3, 3);
        // A hint with a joinable pair prints no vibration and spends one of the 3 hints.
        Assert.DoesNotContain("Vibrate", Printed(Game.OnClkHintBtn));
        Engine.Run(0.1f);
        Assert.Equal(2, PlayerPrefs.GetInt("Hint"));
        Assert.True(Game.Hint1.activeSelf);
        Assert.Equal(Tile(3, 3).transform.localPosition, Game.Hint1.transform.localPosition);
        Assert.Equal(Tile(5, 6).transform.localPosition, Game.Hint2.transform.localPosition);
        // Within 3 seconds the hint marks go away; because the selection on (3,3) is kept, the
        // single tap on (5,6) joins the pair.
        Engine.Run(3);
        Assert.False(Game.Hint1.activeSelf);
        Tap(5, 6);
        Assert.Equal("1", Play.Score.text);

        // With no hints left, the button opens the ad offer and stops game time.
        PlayerPrefs.SetInt("Hint", 0);
        Game.OnClkHintBtn();
        Assert.True(Game.WatchAdsForHint.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void WatchingAnAdWithNoVideoGrantsHints()
    {
        LoadMain();
        // Recreates what the hint button leaves with no hints: the offer open and time stopped.
        // The stub has no video, so the fallback popup opens; closing it leaves 6 hints against
        // the default 3, with time running again.
        Game.WatchAdsForHint.SetActive(true);
        Time.timeScale = 0;
        Play.WatchAdsForHint();
        Assert.True(Play.IF_VIDEO_NOT_LOADED.activeSelf);
        Play.CustomAds_CloseBtn(Game.WatchAdsForHint);
        Assert.False(Play.IF_VIDEO_NOT_LOADED.activeSelf || Game.WatchAdsForHint.activeSelf);
        Assert.Equal(6, PlayerPrefs.GetInt("Hint"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ShuffleKeepsTheSpritesInPlay()
    {
        LoadMain();
        Set(0, 0, 20);
        Set(0, 1, 20);
        TapPair(0, 0, 0, 1);
        // Sorted sprite names, with . for cleared cells: the shuffle must keep this multiset,
        // leave (0,0) cleared and spend one of the 3 resets.
        Func<string> inPlay = () => string.Join(",", Play.squares.Cast<GameObject>().Select(t => t.GetComponent<Image>().sprite?.name ?? ".").OrderBy(n => n));
        string before = inPlay();
        Play.SuffleCardButton();
        Assert.Equal(2, PlayerPrefs.GetInt("Reset"));
        Assert.Equal(before, inPlay());
        Assert.Null(SpriteName(0, 0));
    }

    [Fact]
    public void CountdownEndsInGameOverUnlessPaused()
    {
        LoadMain();
        // With 2 seconds left, 5 paused seconds don't end the countdown; after resuming, 2.5
        // seconds do, with score 0 since nothing was joined.
        Timer.Inst.timeLeft = 2;
        Play.ContinueBtnClick(Scenes.Pause);
        Engine.Run(5);
        Assert.False(Game.GameOver.activeSelf);
        Play.ContinueBtn_InSide_POPUP_Click(Scenes.Pause);
        Engine.Run(2.5f);
        Assert.True(Game.GameOver.activeSelf);
        Assert.Equal(new[] { "1", "0" }, new[] { Play.Stage1.text, Play.Score1.text });
    }

    [Fact]
    public void SoundAndMusicTogglesLastIntoTheNextLevel()
    {
        LoadMain();
        Play.SoundOff(Play.SoundOff_icon);
        Play.MusicOff(Play.MusicOff_icon);
        Assert.Equal(0, SoundBase.Instance.GetComponent<AudioSource>().volume);
        Assert.Equal(0, MusicBase.Instance.GetComponent<AudioSource>().volume);
        Play.NextBtnClk();
        Engine.Run(0.1f);
        Assert.True(Play.SoundOff_icon.activeSelf && Play.MusicOff_icon.activeSelf);
        Assert.DoesNotContain("Btnclick", Printed(Play.RateUs));
        // Relaunching keeps the prefs, so sound and music stay off in a new session.
        Launch();
        Assert.DoesNotContain("Btnclick", Printed(LoadMain));
        Assert.Equal(0, MusicBase.Instance.GetComponent<AudioSource>().volume);

        Play.SoundOff(Play.SoundOff_icon);
        Play.MusicOff(Play.MusicOff_icon);
        Assert.Equal(1, MusicBase.Instance.GetComponent<AudioSource>().volume);
        Assert.Contains("Btnclick", Printed(Play.RateUs));
        Play.NextBtnClk();
        Engine.Run(0.1f);
        Assert.False(Play.SoundOff_icon.activeSelf || Play.MusicOff_icon.activeSelf);
    }

    [Fact]
    public void ButtonsLoadScenesAndOpenPopups()
    {
        // The store address ends with Application.identifier; More on home and Rate in main both
        // open it.
        string store = "Open URL: https://play.google.com/store/apps/details?id=" + Application.identifier;
        Assert.Contains(store, Printed(UnityEngine.Object.FindObjectOfType<HomeScene>().MoreBtn));
        LoadMain();
        GamePlay first = Play;
        Play.NextBtnClk();
        Assert.NotSame(first, Play);
        first = Play;
        Play.RetryCurrentLevel();
        Assert.NotSame(first, Play);
        Engine.Run(0.1f);
        Assert.Contains(store, Printed(Play.RateUs));

        // Escape held for one frame opens the quit popup; closing it and then pressing quit opens
        // it again.
        Engine.HoldKey(KeyCode.Escape);
        Engine.Run(0.1f);
        Assert.True(Game.Quit.activeSelf);
        Play.CloseAnyThing(Game.Quit);
        Play.OnQuitBtnClick();
        Assert.True(Game.Quit.activeSelf);

        Play.HomeBtnClk();
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<HomeScene>());
        Assert.Null(UnityEngine.Object.FindObjectOfType<GamePlay>());
    }

    [Fact]
    public void MultiKeyDictionaryIndexerAddsButContainsKeyDoesNot()
    {
        MultiKeyDictionary<string, int, string> d = new MultiKeyDictionary<string, int, string>();
        // The indexer creates the inner entry for a missing first key; ContainsKey on a missing
        // key adds nothing, so one entry remains.
        d["a"][1] = "x";
        Assert.Equal("x", d["a"][1]);
        Assert.True(d.ContainsKey("a", 1));
        Assert.False(d.ContainsKey("b", 1));
        Assert.Single(d);
    }

    [Fact]
    public void BorderPrintsTheColliderItTouches()
    {
        LoadMain();
        Collision2D hit = new Collision2D { collider = new GameObject("Butterfly3(Clone)").AddComponent<Collider2D>() };
        // SendMessage calls OnCollisionEnter2D on each component of BorderTop, and the printed
        // line carries the name of the collider's object.
        Assert.Contains("Col ==== >>> Butterfly3(Clone)", Printed(() => GameObject.Find("BorderTop").SendMessage("OnCollisionEnter2D", hit)));
    }
}
