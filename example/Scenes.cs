// The game's two scenes, which Unity would load from its scene files: each builder creates the scene's
// objects and sets the fields that the scripts get from the inspector. Art is a blank placeholder:
// sprites and clips are named objects, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>The main scene's popups, for the screen and the close command.</summary>
    public static readonly List<GameObject> Popups = new List<GameObject>();
    /// <summary>The popup that the pause and resume buttons open and close.</summary>
    public static GameObject Pause;

    /// <summary>Sets the app id and registers the scenes in build order: 0 home, 1 main.</summary>
    public static void Register()
    {
        Application.identifier = "com.example.butterflymatch";
        Engine.AddScene("home", BuildHome);
        Engine.AddScene("main", BuildMain);
    }

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // Because worldPositionStays is false, the new object keeps its default local transform
        // and sits at its parent's origin. With a null parent it goes to the scene root.
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        // The active flag is set before AddComponent runs. On an active object, the component's
        // Awake runs inside AddComponent; on an inactive one, Awake waits until the object is
        // activated.
        return Make(name, parent, active).AddComponent<T>();
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>The camera first: SoundBase and MusicBase look it up in Awake.</summary>
    static void BuildCommon()
    {
        Make<Camera>("Main Camera");
        SoundBase sound = Make<SoundBase>("SoundBase");
        // The clips are assigned after AddComponent returns, so SoundBase's Awake has already run
        // while these fields were unset. The same holds for Bgmusic on MusicBase.
        sound.Btnclick = Clip("Btnclick");
        sound.popup_Open = Clip("popup_Open");
        sound.Butterfly_Flying = Clip("Butterfly_Flying");
        sound.wrongMatch = Clip("wrongMatch");
        GameObject music = Make("MusicBase");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicBase>().Bgmusic = Clip("Bgmusic");
    }

    static void BuildHome()
    {
        BuildCommon();
        Make<HomeScene>("HomeScene");
    }

    static GameObject Popup(string name)
    {
        // Each popup starts inactive and stays hidden until something calls SetActive(true). It is
        // also added to Popups so the list covers it.
        GameObject popup = Make(name, null, false);
        Popups.Add(popup);
        return popup;
    }

    static void BuildMain()
    {
        // Popups is emptied before each main build, so rebuilding main does not keep the previous
        // build's popups or list them twice. BuildHome leaves both Popups and Pause as they were.
        Popups.Clear();
        BuildCommon();
        Transform canvas = Make("Canvas").transform;
        Transform board = Make("Board", canvas).transform;
        // The tile is made at the scene root, not under Board. GamePlay gets it through its Tiles
        // field.
        GameObject tile = Make("Tile");
        tile.AddComponent<Image>();
        tile.AddComponent<Tile_Controller>();

        GamePlay play = Make<GamePlay>("GamePlay");
        play.Tiles = tile;
        play.Board = board;
        play.Start_Pos = new Vector3(-273, 137, 0);
        // The loop adds 20 sprites named "1" through "20" in order, so list index 0 holds "1" and
        // index 19 holds "20".
        for (int i = 1; i <= 20; i++)
        {
            play.Butterfly_Sprites.Add(new Sprite { name = "" + i });
        }
        play.HintText = Make<Text>("HintText", canvas);
        play.ResetText = Make<Text>("ResetText", canvas);
        play.Score_Text = Make<Text>("Score_Text", canvas);
        play.Level_Text = Make<Text>("Level_Text", canvas);
        play.SoundOff_icon = Make("SoundOff_icon", canvas, false);
        play.MusicOff_icon = Make("MusicOff_icon", canvas, false);
        play.IF_VIDEO_NOT_LOADED = Popup("IF_VIDEO_NOT_LOADED");

        GameController game = Make<GameController>("GameController");
        game.LevelComplete = Popup("LevelComplete");
        // Stage and Score are children of the inactive LevelComplete popup, so they show only when
        // that popup is opened. Stage1 and Score1 work the same way under GameOver.
        play.Stage = Make<Text>("Stage", game.LevelComplete.transform);
        play.Score = Make<Text>("Score", game.LevelComplete.transform);
        game.GameOver = Popup("GameOver");
        play.Stage1 = Make<Text>("Stage1", game.GameOver.transform);
        play.Score1 = Make<Text>("Score1", game.GameOver.transform);
        game.Quit = Popup("Quit");
        game.WatchAdsForHint = Popup("WatchAdsForHint");
        Pause = Popup("Pause");
        game.ForAnim1 = Make<Image>("ForAnim1", board, false).gameObject;
        game.ForAnim2 = Make<Image>("ForAnim2", board, false).gameObject;
        game.Hint1 = Make("Hint1", board, false);
        game.Hint2 = Make("Hint2", board, false);
        game.Blue1 = Make("Blue1", board, false);
        game.Blue2 = Make("Blue2", board, false);
        Make<LineRenderer>("Line", board);
        game.Parent = Make("Parent", board).transform;
        // The array has three slots, filled with Path1, Path2 and Path3 because each name uses i +
        // 1.
        game.All_Path = new GameObject[3];
        for (int i = 0; i < game.All_Path.Length; i++)
        {
            game.All_Path[i] = Make<SWS.PathManager>("Path" + (i + 1), board).gameObject;
        }
        for (int i = 1; i <= 20; i++)
        {
            // The twenty butterfly movers are made at the scene root rather than under Board.
            game.anim_Butter.Add(Make<SWS.splineMove>("Butterfly" + i).gameObject);
        }
        // The slider is set only after Timer's AddComponent has returned.
        Make<Timer>("Timer", canvas).slider = Make<Slider>("Slider", canvas);
        // The loop makes four border objects under Board: BorderTop, BorderBottom, BorderLeft and
        // BorderRight.
        foreach (string side in new[] { "Top", "Bottom", "Left", "Right" })
        {
            Make<IsTouchBorder>("Border" + side, board);
        }
    }
}
