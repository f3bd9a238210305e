// Does the engine's part for the game's scripts: loads scene 0, then reads one command a line, calls the
// handler that the scene's button would call, runs half a second of frames and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Printed for any command that Command rejects; the tap bounds match the 10 by 14 board that
    /// Command checks and PrintScreen draws.
    /// </summary>
    const string Usage = "usage: in home: play | more; in main: tap ROW COLUMN (0-9, 0-13) | hint | shuffle | watch | adclose | download | pause | resume | close POPUP | home | next | retry | rate | quit | esc | sound | music; anywhere: wait SECONDS | exit";

    public static void Main()
    {
        // Must come before LoadLevel(0): the engine loads scenes by registration order, so with
        // nothing registered index 0 is out of range.
        Scenes.Register();
        Application.LoadLevel(0);
        // Half a second is 25 frames of 0.02 seconds, so the first scene's Start and Update run
        // before the first print.
        Engine.Run(0.5f);
        PrintScreen();
        string line;
        // Ends at end of input or at a line that trims to exit; either way Save then writes the
        // prefs to their file.
        while ((line = Console.ReadLine()) != null && line.Trim() != "exit")
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Reset on each line, so only a wait command changes how long the frames after it run.
            float seconds = 0.5f;
            if (words.Length == 0)
            {
                continue;
            }
            if (!Command(words, ref seconds))
            {
                Console.WriteLine(Usage);
                continue;
            }
            // Every accepted command, wait included, runs its frames and then prints; a rejected
            // one prints only the usage.
            Engine.Run(seconds);
            PrintScreen();
        }
        PlayerPrefs.Save();
    }

    /// <summary>Calls the handler of the open scene's button; false, with nothing changed, for a command it doesn't have.</summary>
    static bool Command(string[] words, ref float seconds)
    {
        // Whether a HomeScene is active decides which commands apply: apart from wait, home takes
        // only play and more, and everything else needs the main scene.
        HomeScene home = UnityEngine.Object.FindObjectOfType<HomeScene>();
        GamePlay play = GamePlay.Inst;
        GameController game = GameController.instance;
        if (words[0] == "wait")
        {
            // seconds is written through ref, so wait 2 runs 100 frames. A failed parse or a
            // negative value returns false, and the caller then drops seconds.
            return words.Length == 2 && float.TryParse(words[1], out seconds) && seconds >= 0;
        }
        if (home != null)
        {
            Action button = words.Length != 1 ? null : words[0] == "play" ? home.playBtn : words[0] == "more" ? home.MoreBtn : (Action)null;
            button?.Invoke();
            return button != null;
        }
        if (words[0] == "tap" && words.Length == 3)
        {
            int row, column;
            // Checked before indexing squares: tap 9 13 is the last cell, and tap 10 0 is
            // rejected.
            if (!int.TryParse(words[1], out row) || !int.TryParse(words[2], out column) || row < 0 || row >= 10 || column < 0 || column >= 14)
            {
                return false;
            }
            play.squares[row, column].GetComponent<Tile_Controller>().Tile_Prefab_Click();
            return true;
        }
        if (words[0] == "close" && words.Length == 2)
        {
            // Only a shown popup matches, so closing a hidden one or an unknown name is rejected
            // like a bad command.
            GameObject popup = Scenes.Popups.FirstOrDefault(p => p.name == words[1] && p.activeSelf);
            if (popup != null)
            {
                play.CloseAnyThing(popup);
            }
            return popup != null;
        }
        // Rebuilt on each call; the lambdas supply the argument a handler needs. esc only holds
        // Escape for the next frame, so its effect shows during the Engine.Run that follows.
        Dictionary<string, Action> buttons = new Dictionary<string, Action>
        {
            { "hint", game.OnClkHintBtn },
            { "shuffle", play.SuffleCardButton },
            { "watch", play.WatchAdsForHint },
            { "adclose", () => play.CustomAds_CloseBtn(game.WatchAdsForHint) },
            { "download", play.CustomAds_DownloadBtn },
            { "pause", () => play.ContinueBtnClick(Scenes.Pause) },
            { "resume", () => play.ContinueBtn_InSide_POPUP_Click(Scenes.Pause) },
            { "home", play.HomeBtnClk },
            { "next", play.NextBtnClk },
            { "retry", play.RetryCurrentLevel },
            { "rate", play.RateUs },
            { "quit", play.OnQuitBtnClick },
            { "esc", () => Engine.HoldKey(KeyCode.Escape) },
            { "sound", () => play.SoundOff(play.SoundOff_icon) },
            { "music", () => play.MusicOff(play.MusicOff_icon) },
        };
        Action handler;
        // A tap or close with the wrong word count also ends here, since neither is a key.
        if (words.Length != 1 || !buttons.TryGetValue(words[0], out handler))
        {
            return false;
        }
        handler();
        return true;
    }

    /// <summary>The renderer's stand-in: home's buttons, or the board, the counters and the open popups.</summary>
    static void PrintScreen()
    {
        if (UnityEngine.Object.FindObjectOfType<HomeScene>() != null)
        {
            Console.WriteLine("== home ==  [play]  [more]");
            return;
        }
        GamePlay play = GamePlay.Inst;
        GameController game = GameController.instance;
        Console.WriteLine("== main ==  [selected]  <hint>  . cleared");
        // Column numbers are right-aligned in 5 characters after a 3-character gap that matches
        // the width of the row labels.
        Console.WriteLine("   " + string.Concat(Enumerable.Range(0, 14).Select(c => ("" + c).PadLeft(5))));
        for (int r = 0; r < 10; r++)
        {
            string line = ("" + r).PadLeft(3);
            for (int c = 0; c < 14; c++)
            {
                GameObject tile = play.squares[r, c];
                Sprite sprite = tile.GetComponent<Image>().sprite;
                string cell = sprite == null ? "." : sprite.name;
                // A mark covers a tile when it is active at the same local position; selection
                // wins over hint, so sprite 7 under Blue1 prints as [7], padded to five
                // characters.
                Func<GameObject, bool> on = mark => mark.activeSelf && mark.transform.localPosition.Equals(tile.transform.localPosition);
                cell = on(game.Blue1) || on(game.Blue2) ? "[" + cell + "]" : on(game.Hint1) || on(game.Hint2) ? "<" + cell + ">" : cell;
                line += cell.PadLeft(5);
            }
            Console.WriteLine(line);
        }
        Console.WriteLine("level " + play.Level_Text.text + "  score " + play.Score_Text.text + "  hints " + play.HintText.text
            + "  resets " + play.ResetText.text + "  timer " + Timer.Inst.slider.value.ToString("0.00")
            + "  sound " + (play.SoundOff_icon.activeSelf ? "off" : "on") + "  music " + (play.MusicOff_icon.activeSelf ? "off" : "on"));
        foreach (GameObject popup in Scenes.Popups.Where(p => p.activeSelf))
        {
            // Only the level-complete and game-over popups add their stage and score.
            string texts = popup == game.LevelComplete ? ": stage " + play.Stage.text + ", score " + play.Score.text
                : popup == game.GameOver ? ": stage " + play.Stage1.text + ", score " + play.Score1.text : "";
            Console.WriteLine("popup " + popup.name + texts);
        }
    }
}
