/*
 * Builds the 10 by 14 tile board for the pairing game, sets sprite variety and time limit from the
 * stored level, and handles the board's buttons, pausing, audio toggles and result texts. Start
 * sets the difficulty, then CreateBoard places tiles in same-sprite pairs, Suffle_Card_Positions
 * scrambles their sprites, and GameController scans the board; the order matters because each step
 * reads lists the one before fills. Hint, reset, level and audio state live in PlayerPrefs and are
 * shared with HomeScene, SoundBase, MusicBase and Timer. Time.timeScale is the pause switch that
 * popups set to 0 and clear back to 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Serialization;

public class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds whichever GamePlay woke last.
    /// </summary>
    public static GamePlay Inst;
    /// <summary>
    /// Spacing used both across a row and down between rows.
    /// </summary>
    public float Difference = 30.5f;
    public GameObject Tiles;
    public Vector3 Start_Pos;
    public Transform Board;
    /// <summary>
    /// Sprite index drawn once per pair, so both tiles of a pair share it.
    /// </summary>
    int Butterfly_No;
    public List<Sprite> Butterfly_Sprites = new List<Sprite>();
    /// <summary>
    /// CardToSet and CardsOriginalSprite are parallel: entry a of the sprite list is shown on tile
    /// a, in creation order.
    /// </summary>
    public List<GameObject> CardToSet = new List<GameObject>();
    public List<Sprite> CardsOriginalSprite = new List<Sprite>();
    /// <summary>
    /// Indexed [row, column], matching the loops in CreateBoard.
    /// </summary>
    public GameObject[,] squares = new GameObject[10, 14];

    private int max = 140;
    public Text HintText, ResetText, Score_Text,Level_Text;
    /// <summary>
    /// Exclusive upper bound for the sprite index, so 10 means sprites 0 to 9 can appear.
    /// </summary>
    public int Random_Limit;
    public List<int> Random_Storage = new List<int>(){ };
    public List<GameObject> AvailabeCardOnBoard = new List<GameObject>();
    public List<Sprite> AvailabeCardOnBoard_Sprites = new List<Sprite>();

    private void Awake()
    {
        Inst = this;
    }
    void Start()
    {
        // timeScale survives scene loads, so a pause left at 0 by a popup would otherwise freeze
        // the Timer in the new scene.
        if (Time.timeScale == 0) {
            Time.timeScale = 1;
        }
        // A stored 1 means the sound is off, so the off icon is shown.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            SoundOff_icon.SetActive(true);
        }
        else
        {
            SoundOff_icon.SetActive(false);
        }
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            MusicOff_icon.SetActive(true);
        }
        else
        {
            MusicOff_icon.SetActive(false);
        }
        // Levels 1 to 3 give 10 sprites and 180 seconds, below 25 give 12 and 300, below 40 give
        // 16 and 390, and 40 or more use every sprite with 480.
        if (PlayerPrefs.GetInt("Current_Level") < 4)
        {
            Random_Limit = 10;
            // totalTime keeps the full duration so Timer can show the remaining fraction.
            Timer.Inst.timeLeft = 180;
            Timer.Inst.totalTime = 180;
        }
        else if (PlayerPrefs.GetInt("Current_Level") < 25)
        {
            Random_Limit = 12;
            Timer.Inst.timeLeft = 300;
            Timer.Inst.totalTime = 300;
        }
        else if (PlayerPrefs.GetInt("Current_Level") < 40)
        {
            Random_Limit = 16;
            Timer.Inst.timeLeft = 390;
            Timer.Inst.totalTime = 390;
        }
        else if (PlayerPrefs.GetInt("Current_Level") >= 40)
        {
            Random_Limit = Butterfly_Sprites.Count;
            Timer.Inst.timeLeft = 480;
            Timer.Inst.totalTime = 480;
        }
        // Shuffling only reorders sprites already on the board, so the pairing from CreateBoard is
        // kept.
        CreateBoard();
        Suffle_Card_Positions();
        GameController.instance.CheckAvailabeCardOnBoard();
        Level_Text.text = "" + PlayerPrefs.GetInt("Current_Level");
    }
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            GameController.instance.Quit.SetActive(true);
        }
        // Refreshed every frame so counts changed through PlayerPrefs elsewhere show at once.
        HintText.text = "" + PlayerPrefs.GetInt("Hint");
        ResetText.text = "" + PlayerPrefs.GetInt("Reset");
    }
    public void CreateBoard()
    {
        // Column advances by two per pass, so each row gets 7 passes of 2 tiles, 140 in all, and
        // every sprite appears an even number of times.
        for (int row = 0; row < 10; row++)
        {
            for (int column = 0; column < 14; column++)
            {
                Start_Pos.x = Start_Pos.x + Difference;
                Butterfly_No = UnityEngine.Random.Range(0, Random_Limit);
                InstantiateTile(row, column, Start_Pos);

                Start_Pos.x = Start_Pos.x + Difference;
                // The second tile of the pair takes the next column and reuses the same
                // Butterfly_No.
                column++;
                if(column != max)
                {
                    InstantiateTile(row, column, Start_Pos);
                }

                // After the last column the x position goes back to the row's left edge before the
                // next row drops by Difference.
                if (column == 13)
                {
                    Start_Pos.x = -273;
                }
            }
            Start_Pos.y = Start_Pos.y - Difference;
        }
    }
    void InstantiateTile(int row, int column, Vector3 pos)
    {
        GameObject tile = Instantiate(Tiles, pos, Quaternion.identity);
        // Row is a single digit, so the name (row 3, column 12 gives "312") is unique per tile;
        // Tile_Controller compares names to spot the same tile clicked twice.
        squares[row, column] = tile;
        tile.GetComponent<Image>().sprite = Butterfly_Sprites[Butterfly_No];
        CardToSet.Add(tile);
        CardsOriginalSprite.Add(Butterfly_Sprites[Butterfly_No]);
        // With worldPositionStays false, pos is read as a position inside Board.
        tile.transform.SetParent(Board, false);
        tile.name = "" + row + "" + column;
    }

    public void Suffle_Card_Positions()
    {
        // The outer loop runs a full swap pass once per card, so with 140 cards the pass repeats
        // 140 times.
        foreach (Sprite sprite in CardsOriginalSprite.ToArray())
        {
            for (int i = 0; i < CardsOriginalSprite.Count; i++)
            {
                int rnd = UnityEngine.Random.Range(0, CardsOriginalSprite.Count);
                Sprite tempSprite = CardsOriginalSprite[rnd];
                CardsOriginalSprite[rnd] = CardsOriginalSprite[i];
                CardsOriginalSprite[i] = tempSprite;
            }
        }
        Set_Random();
    }
    void Set_Random()
    {
        for (int a = 0; a < CardToSet.Count; a++)
        {
            // Assumes CardToSet and CardsOriginalSprite have equal length, which InstantiateTile
            // keeps by adding to both together.
            CardToSet[a].GetComponent<Image>().sprite = CardsOriginalSprite[a];
        }
    }
    #region BTN CLICK

    public void SuffleCardButton()
    {

        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.Btnclick);
        // Each press uses one stored reset.
        PlayerPrefs.SetInt("Reset", PlayerPrefs.GetInt("Reset") - 1);
        GameController.instance.HINT = false;
        // Shuffles only the sprites of cards listed as still in play, leaving matched or empty
        // tiles alone.
        for (int i = 0; i < AvailabeCardOnBoard_Sprites.Count; i++)
        {
            int rnd = UnityEngine.Random.Range(0, AvailabeCardOnBoard_Sprites.Count);
            Sprite tempSprite = AvailabeCardOnBoard_Sprites[rnd];
            AvailabeCardOnBoard_Sprites[rnd] = AvailabeCardOnBoard_Sprites[i];
            AvailabeCardOnBoard_Sprites[i] = tempSprite;
        }
        SuffleDone();
    }
    void SuffleDone()
    {
        for (int a = 0; a < AvailabeCardOnBoard.Count; a++)
        {
            // Sprite a goes to card a, so the sprite list needs at least as many entries as the
            // card list.
            AvailabeCardOnBoard[a].GetComponent<Image>().sprite = AvailabeCardOnBoard_Sprites[a];
        }
    }

    public void WatchAdsForHint()
    {
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.Btnclick);
        AdmobController.instance.ShowRewardBasedVideo();
    }
    public void CloseAnyThing(GameObject g)
    {
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.Btnclick);
        g.SetActive(false);
        // Closing a popup also resumes play if it had paused time.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
    }

    public void HomeBtnClk()
    {
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.Btnclick);
        // Loads the scene at build index 0.
        Application.LoadLevel(0);

    }


    public void NextBtnClk()
    {
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.Btnclick);
        SceneManager.LoadScene("main");
        Debug.Log("Next btn click code here...");
    }
    public void RetryCurrentLevel()
    {
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.Btnclick);
        Debug.Log("Retry current level here...");
        SceneManager.LoadScene("main");
    }
    public void RateUs()
    {
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.Btnclick);
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
    public void ContinueBtnClick(GameObject continuePopUp)
    {
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.Btnclick);
        continuePopUp.SetActive(true);
        // Stopping timeScale freezes Timer, since Time.deltaTime becomes 0.
        Time.timeScale = 0;
    }
    public void ContinueBtn_InSide_POPUP_Click(GameObject continuePopUp)
    {
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.Btnclick);
        continuePopUp.SetActive(false);
        Time.timeScale = 1;
    }
    public void OnQuitBtnClick()
    {
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.Btnclick);
        GameController.instance.Quit.SetActive(true);
    }

    #endregion

    #region Toggle Sound & Music

    public GameObject SoundOff_icon;
    public GameObject MusicOff_icon;
    public void SoundOff(GameObject Off)
    {
        if (!Off.activeSelf)
        {
            SoundBase.Instance.GetComponent<AudioSource>().volume = 0;
            Off.SetActive(true);
            Debug.Log("Sound OFF");
        }
        else
        {
            SoundBase.Instance.GetComponent<AudioSource>().volume = 1;
            Off.SetActive(false);
            Debug.Log("Sound ON");
        }
        // 1 while the off icon is shown, as Start reads it.
        PlayerPrefs.SetInt("Sound", Off.activeSelf ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void MusicOff(GameObject Off)
    {
        if (!Off.activeSelf)
        {
            MusicBase.Instance.GetComponent<AudioSource>().volume = 0;
            Off.SetActive(true);
            Debug.Log("Music OFF");
        }
        else
        {
            MusicBase.Instance.GetComponent<AudioSource>().volume = 1;
            Off.SetActive(false);
            Debug.Log("Music ON");
        }
        PlayerPrefs.SetInt("Music", Off.activeSelf ? 1 : 0);
        PlayerPrefs.Save();
    }

    #endregion

    public Text Stage, Score, Stage1, Score1;
    public void Set_Text_Cmplt(int score) {
        // Two text pairs are filled with the same values.
        Stage.text = "" + PlayerPrefs.GetInt("Current_Level");
        Score.text = "" + score;
        Stage1.text = "" + PlayerPrefs.GetInt("Current_Level");
        Score1.text = "" + score;
    }
    public GameObject IF_VIDEO_NOT_LOADED;
    public void CustomAds_CloseBtn(GameObject g)
    {
        // Closing the fallback ad still grants 3 hints and resumes time.
        PlayerPrefs.SetInt("Hint", PlayerPrefs.GetInt("Hint") + 3);
        g.SetActive(false);
        IF_VIDEO_NOT_LOADED.SetActive(false);
        Time.timeScale = 1;
    }
    public void CustomAds_DownloadBtn() {
        Time.timeScale = 1;
        IF_VIDEO_NOT_LOADED.SetActive(false);
        // Grants the same 3 hints as closing.
        PlayerPrefs.SetInt("Hint", PlayerPrefs.GetInt("Hint") + 3);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.puzzlegame");
    }
}
