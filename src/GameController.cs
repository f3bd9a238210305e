/*
 * Runs the tile-matching rules of a 10-row by 14-column board held in GamePlay.Inst.squares,
 * indexed [row, column]. The two selected tiles must be in First_Clicked_Object and
 * Second_Clicked_Object before MainLogic is called. MainLogic checks that their sprite names match
 * and then looks for a route between them: a straight line, a route with one bend inside the
 * board, or a detour outside it when both tiles sit on the same edge row or column. A route that
 * is found is written into LinePos, and JoinPair then draws it, clears both tiles, raises the
 * score and spawns a butterfly; while HINT1 is set, JoinPair only records the pair in Possible.
 * After each join or recorded pair, CheckAvailabeCardOnBoard rebuilds GamePlay's lists of playable
 * tiles and ends the level when none remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene singleton that holds the two-slot selection, the route being built and the hint flags;
/// Update copies the selection, the hint flags and the score onto marker objects and text every
/// frame.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so a later GameController's Awake replaces it.
    /// </summary>
    public static GameController instance = null;
    /// <summary>
    /// Shown by JoinPair in place of the cleared tiles: ForAnim1 flies along the route and ForAnim2
    /// stays on the second tile, and both are hidden again when the join ends.
    /// </summary>
    public GameObject ForAnim1, ForAnim2;
    /// <summary>
    /// Markers that HintAnim places over the two hinted tiles; Update shows them only while HINT is
    /// true.
    /// </summary>
    public GameObject Hint1, Hint2;
    /// <summary>
    /// Selection markers that Update moves onto the selected tiles' local positions and hides
    /// during the hint search.
    /// </summary>
    public GameObject Blue1, Blue2;
    /// <summary>
    /// Current selection; MainLogic and every path check read both, and the hint search overwrites
    /// them for a time.
    /// </summary>
    public GameObject First_Clicked_Object, Second_Clicked_Object;
    /// <summary>
    /// Must hold a LineRenderer; Start looks it up by name and so replaces any value set in the
    /// Inspector.
    /// </summary>
    public GameObject Line;
    /// <summary>
    /// Parent of each spawned butterfly; SetParent with worldPositionStays false makes the LinePos
    /// point given to Instantiate become the butterfly's local position under Parent.
    /// </summary>
    public Transform Parent;
    /// <summary>
    /// Candidate paths for the butterflies; JoinPair picks one at random for each join and moves it
    /// next to the join's end point.
    /// </summary>
    public GameObject[] All_Path;
    

    /// <summary>
    /// Names of the two tiles, copied in MainLogic; the first character is parsed as the row and
    /// the rest as the column.
    /// </summary>
    string firstName, secondName;
    /// <summary>
    /// Raised by one for each real join; Update writes it to the score text every frame, and the
    /// level-complete text receives it.
    /// </summary>
    internal int Score;
    /// <summary>
    /// HINT shows the hint markers. HINT1 marks the full hint search, during which JoinPair records
    /// pairs instead of clearing them, SetOriginalPos does not vibrate and the selection markers
    /// stay hidden.
    /// </summary>
    public bool HINT, HINT1;
    #region PopUp Referance

    [Header("PopUp Referance")]
    public GameObject LevelComplete;
    public GameObject GameOver;
    public GameObject Quit;
    /// <summary>
    /// Shown by OnClkHintBtn when no stored hint is left.
    /// </summary>
    public GameObject WatchAdsForHint;

    #endregion
    
    private void Awake()
    {
        // Awake runs before any Start, so Start methods elsewhere can already use instance.
        instance = this;

    }

    // Use this for initialization
    void Start()
    {
        // GameObject.Find only returns active objects, so the object named "Line" must be active
        // when this Start runs.
        Line = GameObject.Find("Line");
        // Both flags start false, so the selection markers can show and the hint markers stay
        // hidden until a hint is requested.
        HINT = false;
        HINT1 = false;
    }
    // Update is called once per frame
    void Update()
    {
        // The marker copies the tile's localPosition, so it lines up with the tile only if both
        // share the same parent space.
        if (First_Clicked_Object != null & HINT1 == false)
        {
            Blue1.SetActive(true);
            Blue1.transform.localPosition = First_Clicked_Object.transform.localPosition;

        }
        else
        {
            Blue1.SetActive(false);

        }
        ///////////
        if (Second_Clicked_Object != null && HINT1 == false)
        {
            Blue2.SetActive(true);
            Blue2.transform.localPosition = Second_Clicked_Object.transform.localPosition;
        }
        else
        {
            Blue2.SetActive(false);

        }
        // HINT is set and cleared only by HintAnim, which keeps both markers visible for its whole
        // run.
        if (HINT)
        {
            Hint1.SetActive(true);
            Hint2.SetActive(true);

        }
        else
        {
            Hint1.SetActive(false);
            Hint2.SetActive(false);

        }
        // The score text is rewritten every frame, not only when Score changes.
        GamePlay.Inst.Score_Text.text = "" + Score;

    }
    /// <summary>
    /// Consumes the route that a path check left in LinePos. With HINT1 set, this branch has no
    /// yield, so StartCoroutine runs it to the end at once and the caller sees the pair in Possible
    /// right after starting it.
    /// </summary>
    public IEnumerator JoinPair()
    {

        // The pair stays on the board; only the selection and the route are reset, so the next
        // candidate check starts with an empty LinePos.
        if (HINT1)
        {
            Possible.Add(First_Clicked_Object);
            Possible.Add(Second_Clicked_Object);
            First_Clicked_Object = null;
            Second_Clicked_Object = null;
            LinePos.Clear();
            // Both GamePlay lists are emptied first because CheckAvailabeCardOnBoard only appends
            // to them.
            GamePlay.Inst.AvailabeCardOnBoard_Sprites.Clear();
            GamePlay.Inst.AvailabeCardOnBoard.Clear();
            CheckAvailabeCardOnBoard();
        }
        else
        {
            #region SOUND PLAY
            SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.Butterfly_Flying);

            #endregion

            Score++;
            // The flight waits animTime once per route point: 2 points wait 0.1 s each (0.2 s in
            // all), 3 points wait 0.05 s each (0.15 s), and 4 points wait about 0.033 s each
            // (about 0.133 s). Longer routes therefore fly faster.
            float animTime = 0.1f;
            if (LinePos.Count == 4)
            {
                animTime = animTime / 3;
            }
            else if (LinePos.Count == 3)
            {
                animTime = animTime / 2;
            }
            // The ForAnim objects take the tiles' place on screen before the tiles themselves are
            // hidden below.
            ForAnim1.SetActive(true);
            ForAnim2.SetActive(true);
            // ForAnim1 is flipped for the flight and set back to Quaternion.identity at the end.
            ForAnim1.transform.rotation = Quaternion.Euler(180, 0, 180);
            ForAnim1.transform.position = First_Clicked_Object.transform.position;
            ForAnim2.transform.position = Second_Clicked_Object.transform.position;
            // The sprite is copied here, before the tiles' sprites are cleared, because the
            // butterfly number is read from ForAnim1's copy later.
            ForAnim1.GetComponent<Image>().sprite = First_Clicked_Object.GetComponent<Image>().sprite;
            ForAnim2.GetComponent<Image>().sprite = First_Clicked_Object.GetComponent<Image>().sprite;
            // The line is drawn through every route point in order and stays visible until the
            // flight is over.
            Line.GetComponent<LineRenderer>().positionCount = LinePos.Count;
            for (int b = 0; b < LinePos.Count; b++)
            {
                Line.GetComponent<LineRenderer>().SetPosition(b, LinePos[b]);

            }
            // A null sprite with isAvailabeforPlayOnBoard false is what the L-route checks treat
            // as a free cell, so from here on both tiles count as empty; alpha 0 hides their
            // Images.
            First_Clicked_Object.GetComponent<Image>().sprite = null;
            Second_Clicked_Object.GetComponent<Image>().sprite = null;
            First_Clicked_Object.GetComponent<Tile_Controller>().isAvailabeforPlayOnBoard = false;
            Second_Clicked_Object.GetComponent<Tile_Controller>().isAvailabeforPlayOnBoard = false;
            // The transparent colour is taken from the first tile and applied to both, so the
            // second tile also takes the first tile's RGB.
            Color tempColor = First_Clicked_Object.GetComponent<Image>().color;
            tempColor.a = 0f;
            First_Clicked_Object.GetComponent<Image>().color = tempColor;
            Second_Clicked_Object.GetComponent<Image>().color = tempColor;
            
            // Each point gets a local-space MoveTo for ForAnim1, and the wait after it lets that
            // tween finish before the next one starts.
            for (int a = 0; a < LinePos.Count; a++)
            {
                if (a == LinePos.Count - 1)
                {
                    // The last leg stops 15 units to the right of the end point instead of on it.
                    iTween.MoveTo(ForAnim1, iTween.Hash("x", LinePos[a].x + 15, "y", LinePos[a].y, "islocal", true, "time", animTime));
                }
                else
                {
                    iTween.MoveTo(ForAnim1, iTween.Hash("position", LinePos[a], "islocal", true, "time", animTime));

                }
                yield return new WaitForSeconds(animTime);

            }
            // A short pause after the flight, before the butterfly appears.
            yield return new WaitForSeconds(0.1f);

            // The sprite name must parse as a positive integer; it selects
            // anim_Butter[butterflyNo - 1], so a sprite named "1" uses the first butterfly prefab.
            int butterflyNo = int.Parse(ForAnim1.GetComponent<Image>().sprite.name);

            // The butterfly spawns at the last route point, which is the second tile; anim_Butter
            // needs at least as many entries as the highest sprite number.
            GameObject butterfly = Instantiate(anim_Butter[butterflyNo - 1], LinePos[LinePos.Count - 1], Quaternion.identity);
            butterfly.transform.SetParent(Parent, false);
            // Random.Range with ints excludes the upper bound, so any entry of All_Path can be chosen.
            int pathIndex = UnityEngine.Random.Range(0, All_Path.Length);
            // Moves the chosen path so that it sits 78 units to the right of the end point before
            // the butterfly's splineMove is given that path.
            All_Path[pathIndex].GetComponent<SWS.PathManager>().transform.localPosition = new Vector3(LinePos[LinePos.Count - 1].x + 78f, LinePos[LinePos.Count - 1].y, LinePos[LinePos.Count - 1].z);
            butterfly.GetComponent<SWS.splineMove>().pathContainer = All_Path[pathIndex].GetComponent<SWS.PathManager>();
            // The line is hidden and the route cleared so that the next join starts from an empty
            // LinePos.
            Line.GetComponent<LineRenderer>().positionCount = 0;
            LinePos.Clear();
            ForAnim1.transform.rotation = Quaternion.identity;
            ForAnim1.SetActive(false);
            ForAnim2.SetActive(false);
            // Both lists are cleared before the rebuild, which only appends.
            GamePlay.Inst.AvailabeCardOnBoard_Sprites.Clear();
            GamePlay.Inst.AvailabeCardOnBoard.Clear();
            CheckAvailabeCardOnBoard();

        }
    }
    /// <summary>
    /// Pulses the first tile's x scale between 0.5 and 1, and each 0.09 s tween ends as the next
    /// starts. The loop never exits, so it runs until its coroutine is stopped;
    /// StopAnim_OriginalPos then returns the x scale to 1.
    /// </summary>
    public IEnumerator FirstAnim()
    {
        while (true)
        {
            iTween.ScaleTo(First_Clicked_Object, iTween.Hash("x", 0.5f, "time", 0.09f, "easetype", iTween.EaseType.linear));
            yield return new WaitForSeconds(0.09f);
            iTween.ScaleTo(First_Clicked_Object, iTween.Hash("x", 1f, "time", 0.09f, "easetype", iTween.EaseType.linear));
            yield return new WaitForSeconds(0.09f);

        }
    }
    public void StopAnim_OriginalPos()
    {
        // Only x is tweened, back to 1 in 0.01 s; y and z are left as they are.
        iTween.ScaleTo(First_Clicked_Object, iTween.Hash("x", 1f, "time", 0.01f, "easetype", iTween.EaseType.linear));

    }
    /// <summary>
    /// Called when a pair cannot be joined: it resets the scale of the first tile and, outside the
    /// hint search, vibrates the device.
    /// </summary>
    public void SetOriginalPos()
    {
        // Sets the full scale at once, including y and z, unlike the tween in
        // StopAnim_OriginalPos.
        First_Clicked_Object.transform.localScale = Vector3.one;
        if (!HINT1)
        {
            // Skipped during the hint search, which runs MainLogic for many candidate pairs and
            // would otherwise vibrate for every one that fails.
            Handheld.Vibrate();
        }

    }
    /// <summary>
    /// Builds a four-point detour for two tiles on the same edge row: out from the first tile to
    /// height f, across at that height, and back into the second tile. Example: a first tile at
    /// (-100, 180), a second at (60, 180) and f = 195 give (-100,180), (-100,195), (60,195),
    /// (60,180). Both corners take the first tile's z.
    /// </summary>
    public void UpDown(float f)
    {
        Vector3 firstCorner = new Vector3(First_Clicked_Object.transform.localPosition.x, f, First_Clicked_Object.transform.localPosition.z);
        LinePos.Add(First_Clicked_Object.transform.localPosition);
        LinePos.Add(firstCorner);
        Vector3 secondCorner = new Vector3(Second_Clicked_Object.transform.localPosition.x, f, First_Clicked_Object.transform.localPosition.z);
        LinePos.Add(secondCorner);
        LinePos.Add(Second_Clicked_Object.transform.localPosition);
        StartCoroutine(JoinPair());
    }
    /// <summary>
    /// The same detour turned on its side: out to x = f, along that line, then into the second
    /// tile; DirectConnect uses it for tiles in the same edge column.
    /// </summary>
    public void LeftRight(float f)
    {
        Vector3 firstCorner = new Vector3(f, First_Clicked_Object.transform.localPosition.y, First_Clicked_Object.transform.localPosition.z);
        LinePos.Add(First_Clicked_Object.transform.localPosition);
        LinePos.Add(firstCorner);
        Vector3 secondCorner = new Vector3(f, Second_Clicked_Object.transform.localPosition.y, First_Clicked_Object.transform.localPosition.z);
        LinePos.Add(secondCorner);
        LinePos.Add(Second_Clicked_Object.transform.localPosition);
        StartCoroutine(JoinPair());
    }
    #region DIrect connect
    /// <summary>
    /// Route points in the tiles' local space. A path check fills this list and JoinPair consumes
    /// and clears it; anything left in it would be drawn as part of the next line.
    /// </summary>
    public List<Vector3> LinePos = new List<Vector3>();
    /// <summary>
    /// One entry per cell strictly between two tiles that share a row or column, true when that
    /// cell holds a sprite; DirectConnect compares its length with the count of empty cells.
    /// </summary>
    public List<bool> ForDirectConnect = new List<bool>();

    /// <summary>
    /// Handles two tiles in the same row or column. The loops walk only the cells between them, and
    /// a cell counts as empty when its sprite is null. If every cell between is empty, including
    /// the case with none, the tiles join with a straight two-point line. Otherwise a blocked pair
    /// on row 0 or 9, or on column 0 or 13, goes round the outside of the board, and any other
    /// blocked pair fails.
    /// </summary>
    internal void DirectConnect(int firstRow, int firstColumn, int secondRow, int secondColumn)
    {
        int count = 0;
        // MainLogic calls this only when the row or the column matches, so differing rows mean a
        // shared column, walked by row index.
        if (firstRow < secondRow)
        {
            for (int i = firstRow + 1; i < secondRow; i++)
            {

                if (GamePlay.Inst.squares[i, firstColumn].GetComponent<Image>().sprite == null)
                {
                    ForDirectConnect.Add(false);
                    count++;
                }
                else
                {
                    ForDirectConnect.Add(true);
                }
            }
        }
        else if (firstRow > secondRow)
        {
            for (int i = firstRow - 1; i > secondRow; i--)
            {

                if (GamePlay.Inst.squares[i, firstColumn].GetComponent<Image>().sprite == null)
                {
                    ForDirectConnect.Add(false);
                    count++;
                }
                else
                {
                    ForDirectConnect.Add(true);

                }
            }
        }
        else if (firstColumn < secondColumn)
        {
            for (int i = firstColumn + 1; i < secondColumn; i++)
            {

                if (GamePlay.Inst.squares[firstRow, i].GetComponent<Image>().sprite == null)
                {
                    ForDirectConnect.Add(false);
                    count++;
                }
                else
                {
                    ForDirectConnect.Add(true);

                }
            }
        }
        else if (firstColumn > secondColumn)
        {
            for (int i = firstColumn - 1; i > secondColumn; i--)
            {

                if (GamePlay.Inst.squares[firstRow, i].GetComponent<Image>().sprite == null)
                {
                    ForDirectConnect.Add(false);
                    count++;
                }
                else
                {
                    ForDirectConnect.Add(true);

                }
            }
        }
        // Example: tiles in row 4 at columns 2 and 6 check columns 3, 4 and 5; with column 4
        // occupied, count is 2 against 3 entries, so no straight line is drawn, and since row 4 is
        // not an edge row the pair fails.
        if (count == ForDirectConnect.Count)
        {
            LinePos.Add(First_Clicked_Object.transform.localPosition);
            LinePos.Add(Second_Clicked_Object.transform.localPosition);
            StartCoroutine(JoinPair());
        }
        else if (firstRow == secondRow && firstRow == 0)
        {
            // A pair on row 0 is routed along y = 195 and a pair on row 9 along y = -195, in the
            // same local space as the tile positions.
            UpDown(195);
        }
        else if (firstRow == secondRow && firstRow == 9)
        {
            UpDown(-195);
        }
        else if (firstColumn == secondColumn && firstColumn == 0)
        {
            // A pair in column 0 is routed along x = -270 and a pair in column 13 along x = 270.
            LeftRight(-270);
        }
        else if (firstColumn == secondColumn && firstColumn == 13)
        {
            LeftRight(270);
        }
        else
        {
            SetOriginalPos();
        }
    }

    #endregion
    #region MainLogic
    /// <summary>
    /// Entry point for checking a pair. Both selected tiles must be set and must hold sprites,
    /// because sprite names are read without null checks; tiles match on equal sprite names, not on
    /// the same sprite object. Tile names must be a row digit followed by the column digits, such
    /// as "312" for row 3, column 12, or int.Parse throws.
    /// </summary>
    public void MainLogic()
    {
        if (First_Clicked_Object.GetComponent<Image>().sprite.name == Second_Clicked_Object.GetComponent<Image>().sprite.name)
        {
            firstName = First_Clicked_Object.name;
            secondName = Second_Clicked_Object.name;
            int firstRow = int.Parse(firstName.Substring(0, 1));
            int firstColumn = int.Parse(firstName.Substring(1));
            int secondRow = int.Parse(secondName.Substring(0, 1));
            int secondColumn = int.Parse(secondName.Substring(1));
            // Neighbours one row apart in the same column have no cell between them, so they join
            // directly.
            if ((firstRow - 1 == secondRow || firstRow + 1 == secondRow) && firstColumn == secondColumn)
            {
                if (firstName.Substring(1) == secondName.Substring(1))
                {
                    LinePos.Add(First_Clicked_Object.transform.localPosition);
                    LinePos.Add(Second_Clicked_Object.transform.localPosition);
                    StartCoroutine(JoinPair());
                }
                else
                {
                    SetOriginalPos();
                }
            }
            else if ((firstColumn - 1 == secondColumn || firstColumn + 1 == secondColumn) && firstRow == secondRow)
            {
                if (firstName.Substring(0, 1) == secondName.Substring(0, 1))
                {
                    LinePos.Add(First_Clicked_Object.transform.localPosition);
                    LinePos.Add(Second_Clicked_Object.transform.localPosition);
                    StartCoroutine(JoinPair());
                }
                else
                {
                    SetOriginalPos();
                }
            }
            else
            {
                // Tiles in the same row or column but not adjacent go to DirectConnect; for all
                // others, an L-shaped route is tried on the side where the second tile lies.
                if (firstName.Substring(0, 1) == secondName.Substring(0, 1) || firstName.Substring(1) == secondName.Substring(1))
                {
                    DirectConnect(firstRow, firstColumn, secondRow, secondColumn);
                }
                else if (firstColumn < secondColumn)
                {
                    Check_Selected____Left__to__Right____Positive(firstRow, firstColumn, secondRow, secondColumn);
                }
                else if (firstColumn > secondColumn)
                {
                    Check_Selected____Right__to__Left____Negative(firstRow, firstColumn, secondRow, secondColumn);
                }
                else { SetOriginalPos(); }
            }

        }
        else
        {
            // Different sprites never join.
            SetOriginalPos();

        }
        // Runs after every branch, including those that started JoinPair, so that DirectConnect's
        // count starts from an empty list next time.
        ForDirectConnect.Clear();


    }
    #region ACTUAL MAIN LOGIC
    /// <summary>
    /// L-route with the horizontal leg first. It walks the first tile's row from the next column up
    /// to and including the second tile's column; a cell is free only if its sprite is null and it
    /// is not playable. If all are free, the corner (first row, second column) is reached and the
    /// vertical leg toward the second tile is tested. At the first blocked cell, the L with the
    /// vertical leg first is tried instead. Example: first (2,3) and second (5,7) check (2,4) to
    /// (2,7), then column 7 from row 2 to row 5.
    /// </summary>
    void Check_Selected____Left__to__Right____Positive(int first_selected_row, int first_selected_column, int second_selected_row, int second_selected_column)
    {
        for (int i = first_selected_column + 1; i <= second_selected_column; i++)
        {
            if (GamePlay.Inst.squares[first_selected_row, i].GetComponent<Image>().sprite == null && !(GamePlay.Inst.squares[first_selected_row, i].GetComponent<Tile_Controller>().isAvailabeforPlayOnBoard))
            {
                if (i == second_selected_column)
                {
                    if (first_selected_row < second_selected_row)
                    {
                        Check_Selected___to__Down____Positive(first_selected_row, first_selected_column, second_selected_row, second_selected_column);
                    }
                    else if (first_selected_row > second_selected_row)
                    {
                        Check_Selected___to__UP____Negative(first_selected_row, first_selected_column, second_selected_row, second_selected_column);
                    }
                    else
                    {
                        SetOriginalPos();
                    }
                }
            }
            else
            {
                if (first_selected_row < second_selected_row)
                {
                    Check_Selected____Up__to__Down____Positive(first_selected_row, first_selected_column, second_selected_row, second_selected_column);
                }
                else if (first_selected_row > second_selected_row)
                {
                    Check_Selected____Down__to__Up____Negative(first_selected_row, first_selected_column, second_selected_row, second_selected_column);
                }
                // The break makes sure the fallback route is tried only once.
                break;
            }
        }
    }
    /// <summary>
    /// Mirror of the left-to-right check: walks the first tile's row leftward down to the second
    /// tile's column.
    /// </summary>
    void Check_Selected____Right__to__Left____Negative(int first_selected_row, int first_selected_column, int second_selected_row, int second_selected_column)
    {
        for (int i = first_selected_column - 1; i >= second_selected_column; i--)
        {
            if (GamePlay.Inst.squares[first_selected_row, i].GetComponent<Image>().sprite == null && !(GamePlay.Inst.squares[first_selected_row, i].GetComponent<Tile_Controller>().isAvailabeforPlayOnBoard))
            {
                if (i == second_selected_column)
                {
                    if (first_selected_row < second_selected_row)
                    {
                        Check_Selected___to__Down____Positive(first_selected_row, first_selected_column, second_selected_row, second_selected_column);
                    }
                    else if (first_selected_row > second_selected_row)
                    {
                        Check_Selected___to__UP____Negative(first_selected_row, first_selected_column, second_selected_row, second_selected_column);
                    }
                    else
                    {
                        SetOriginalPos();
                    }
                }
            }
            else
            {
                if (first_selected_row < second_selected_row)
                {
                    Check_Selected____Up__to__Down____Positive(first_selected_row, first_selected_column, second_selected_row, second_selected_column);
                }
                else if (first_selected_row > second_selected_row)
                {
                    Check_Selected____Down__to__Up____Negative(first_selected_row, first_selected_column, second_selected_row, second_selected_column);
                }
                break;
            }
        }
    }
    /// <summary>
    /// Vertical leg after a free corner, walking the second tile's column from the corner row
    /// downward. Empty cells are skipped, and the first occupied cell decides: if it is the second
    /// tile, a three-point route through the corner is joined; if it is another tile, the L with
    /// the vertical leg first is tried.
    /// </summary>
    void Check_Selected___to__Down____Positive(int first_selected_row, int first_selected_column, int second_selected_row, int second_selected_column)
    {
        for (int i = first_selected_row; i <= second_selected_row; i++)
        {
            if (GamePlay.Inst.squares[i, second_selected_column].GetComponent<Image>().sprite == null && !(GamePlay.Inst.squares[i, second_selected_column].GetComponent<Tile_Controller>().isAvailabeforPlayOnBoard))
            {
                continue;
            }
            else
            {
                // Tiles are compared by name, so each name must be unique on the board.
                if (GamePlay.Inst.squares[i, second_selected_column].name == Second_Clicked_Object.name)
                {
                    // The corner's name is built from row and column, so row 2 and column 7 give
                    // "27" and row 2 and column 12 give "212"; GameObject.Find needs an active
                    // object with that name.
                    string cornerName = "" + first_selected_row + second_selected_column;
                    LinePos.Add(First_Clicked_Object.transform.localPosition);
                    LinePos.Add(GameObject.Find(cornerName).transform.localPosition);
                    LinePos.Add(Second_Clicked_Object.transform.localPosition);
                    StartCoroutine(JoinPair());
                }
                else
                {
                    Check_Selected____Up__to__Down____Positive(first_selected_row, first_selected_column, second_selected_row, second_selected_column);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Upward mirror of the downward leg; the fallback is the L that goes up first.
    /// </summary>
    void Check_Selected___to__UP____Negative(int first_selected_row, int first_selected_column, int second_selected_row, int second_selected_column)
    {
        for (int i = first_selected_row; i >= second_selected_row; i--)
        {
            if (GamePlay.Inst.squares[i, second_selected_column].GetComponent<Image>().sprite == null && !(GamePlay.Inst.squares[i, second_selected_column].GetComponent<Tile_Controller>().isAvailabeforPlayOnBoard))
            {
                continue;
            }
            else
            {


                if (GamePlay.Inst.squares[i, second_selected_column].name == Second_Clicked_Object.name)
                {
                    string cornerName = "" + first_selected_row + second_selected_column;
                    LinePos.Add(First_Clicked_Object.transform.localPosition);
                    LinePos.Add(GameObject.Find(cornerName).transform.localPosition);
                    LinePos.Add(Second_Clicked_Object.transform.localPosition);
                    StartCoroutine(JoinPair());
                }
                else
                {
                    Check_Selected____Down__to__Up____Negative(first_selected_row, first_selected_column, second_selected_row, second_selected_column);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// L-route with the vertical leg first. It walks the first tile's column from the row below it
    /// down to the second tile's row, and every cell must be free. Reaching the second row means
    /// the corner (second row, first column) is free, and the horizontal leg toward the second tile
    /// is tested next. A blocked cell ends the check without starting JoinPair or calling
    /// SetOriginalPos.
    /// </summary>
    void Check_Selected____Up__to__Down____Positive(int first_selected_row, int first_selected_column, int second_selected_row, int second_selected_column)
    {
        for (int i = first_selected_row + 1; i <= second_selected_row; i++)
        {
            if (GamePlay.Inst.squares[i, first_selected_column].GetComponent<Image>().sprite == null && !(GamePlay.Inst.squares[i, first_selected_column].GetComponent<Tile_Controller>().isAvailabeforPlayOnBoard))
            {
                if (i == second_selected_row)
                {
                    if (first_selected_column < second_selected_column)
                    {
                        Debug.Log("Right");
                        Check_Selected___to__RIGHT____Positive(first_selected_row, first_selected_column, second_selected_row, second_selected_column);
                    }
                    else if (first_selected_column > second_selected_column)
                    {
                        Debug.Log("Left");
                        Check_Selected___to__LEFT____Negative(first_selected_row, first_selected_column, second_selected_row, second_selected_column);
                    }
                    else
                    {
                        SetOriginalPos();
                    }
                }
            }
            else
            {
                break;
            }
        }
    }
    /// <summary>
    /// Upward mirror: walks the first tile's column from the row above it up to the second tile's
    /// row.
    /// </summary>
    void Check_Selected____Down__to__Up____Negative(int first_selected_row, int first_selected_column, int second_selected_row, int second_selected_column)
    {
        for (int i = first_selected_row - 1; i >= second_selected_row; i--)
        {
            if (GamePlay.Inst.squares[i, first_selected_column].GetComponent<Image>().sprite == null && !(GamePlay.Inst.squares[i, first_selected_column].GetComponent<Tile_Controller>().isAvailabeforPlayOnBoard))
            {
                if (i == second_selected_row)
                {
                    if (first_selected_column < second_selected_column)
                    {
                        Debug.Log("Right");
                        Check_Selected___to__RIGHT____Positive(first_selected_row, first_selected_column, second_selected_row, second_selected_column);
                    }
                    else if (first_selected_column > second_selected_column)
                    {
                        Debug.Log("Left");
                        Check_Selected___to__LEFT____Negative(first_selected_row, first_selected_column, second_selected_row, second_selected_column);
                    }
                    else
                    {
                        SetOriginalPos();
                    }
                }
            }
            else
            {
                break;
            }
        }
    }
    /// <summary>
    /// Horizontal final leg, walking the second tile's row rightward from the corner column. The
    /// first occupied cell must be the second tile, and the corner is named from the second row and
    /// the first column. Any other tile stops the check with no further fallback.
    /// </summary>
    void Check_Selected___to__RIGHT____Positive(int first_selected_row, int first_selected_column, int second_selected_row, int second_selected_column)
    {
        for (int i = first_selected_column; i <= second_selected_column; i++)
        {
            if (GamePlay.Inst.squares[second_selected_row, i].GetComponent<Image>().sprite == null && !(GamePlay.Inst.squares[second_selected_row, i].GetComponent<Tile_Controller>().isAvailabeforPlayOnBoard))
            {
                continue;
            }
            else
            {

                if (GamePlay.Inst.squares[second_selected_row, i].name == Second_Clicked_Object.name)
                {
                    string cornerName = "" + second_selected_row + first_selected_column;
                    LinePos.Add(First_Clicked_Object.transform.localPosition);
                    LinePos.Add(GameObject.Find(cornerName).transform.localPosition);
                    LinePos.Add(Second_Clicked_Object.transform.localPosition);
                    StartCoroutine(JoinPair());
                }
                else
                {
                    break;
                }
            }

        }
    }
    /// <summary>
    /// Leftward mirror of the rightward final leg, with the same corner name and the same stop on
    /// another tile.
    /// </summary>
    void Check_Selected___to__LEFT____Negative(int first_selected_row, int first_selected_column, int second_selected_row, int second_selected_column)
    {
        for (int i = first_selected_column; i >= second_selected_column; i--)
        {
            if (GamePlay.Inst.squares[second_selected_row, i].GetComponent<Image>().sprite == null && !(GamePlay.Inst.squares[second_selected_row, i].GetComponent<Tile_Controller>().isAvailabeforPlayOnBoard))
            {
                continue;
            }
            else
            {
                if (GamePlay.Inst.squares[second_selected_row, i].name == Second_Clicked_Object.name)
                {
                    string cornerName = "" + second_selected_row + first_selected_column;
                    LinePos.Add(First_Clicked_Object.transform.localPosition);
                    LinePos.Add(GameObject.Find(cornerName).transform.localPosition);
                    LinePos.Add(Second_Clicked_Object.transform.localPosition);

                    StartCoroutine(JoinPair());
                }
                else
                {
                    break;
                }
            }
        }
    }
    #endregion
    #endregion
    #region HINT
    /// <summary>
    /// Spends one stored hint from the PlayerPrefs key "Hint" and searches for a pair in stages,
    /// skipping later stages once count becomes 1. The stages are: equal sprites side by side in a
    /// row; then one above the other; then two matching tiles on the same edge row; then on the
    /// same edge column; and finally a full search that runs MainLogic on every matching pair. With
    /// no hints left, it opens WatchAdsForHint and pauses the game.
    /// </summary>
    public void OnClkHintBtn()
    {
        #region SOUND PLAY
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.Btnclick);
        #endregion
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run with no stored value goes
        // to the watch-ads branch.
        if (PlayerPrefs.GetInt("Hint") >= 1)
        {
            PlayerPrefs.SetInt("Hint", PlayerPrefs.GetInt("Hint") - 1);
            // The edge lists and Possible are rebuilt from scratch on every press.
            UP_LIST.Clear();
            Down_LIST.Clear();
            Left_LIST.Clear();
            Right_LIST.Clear();
            Possible.Clear();
            int count = 0;
            // j stops at 12 because column j + 1 is compared, which reaches column 13.
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 13; j++)
                {
                    // Sprites are compared by reference, and the null check skips two empty cells,
                    // which would otherwise be equal.
                    if (GamePlay.Inst.squares[i, j].GetComponent<Image>().sprite == GamePlay.Inst.squares[i, j + 1].GetComponent<Image>().sprite)
                    {
                        if (GamePlay.Inst.squares[i, j].GetComponent<Image>().sprite != null)
                        {
                            count = 1;
                            StartCoroutine(HintAnim(GamePlay.Inst.squares[i, j], GamePlay.Inst.squares[i, j + 1]));
                            break;
                        }

                    }

                    else if (count == 1)
                    {
                        break;
                    }


                }
                if (count == 1)
                {
                    break;
                }
            }
            if (count == 0)
            {
                // i stops at 8 because row i + 1 is compared, which reaches row 9.
                for (int i = 0; i < 9; i++)
                {
                    for (int j = 0; j < 14; j++)
                    {
                        if (GamePlay.Inst.squares[i, j].GetComponent<Image>().sprite == GamePlay.Inst.squares[i + 1, j].GetComponent<Image>().sprite)
                        {
                            if (GamePlay.Inst.squares[i, j].GetComponent<Image>().sprite != null)
                            {
                                count = 1;
                                StartCoroutine(HintAnim(GamePlay.Inst.squares[i, j], GamePlay.Inst.squares[i + 1, j]));
                                break;
                            }

                        }

                        else if (count == 1)
                        {
                            break;
                        }


                    }
                    if (count == 1)
                    {
                        break;
                    }
                }

            }
            if (count == 0)
            {
                // The edge lists keep only occupied tiles, in index order.
                for (int i = 0; i < 14; i++)
                {
                    if (GamePlay.Inst.squares[0, i].GetComponent<Image>().sprite != null)
                    {
                        UP_LIST.Add(GamePlay.Inst.squares[0, i]);
                    }
                    if (GamePlay.Inst.squares[9, i].GetComponent<Image>().sprite != null)
                    {
                        Down_LIST.Add(GamePlay.Inst.squares[9, i]);
                    }

                }
                for (int i = 0; i < 10; i++)
                {
                    if (GamePlay.Inst.squares[i, 0].GetComponent<Image>().sprite != null)
                    {
                        Left_LIST.Add(GamePlay.Inst.squares[i, 0]);
                    }
                    if (GamePlay.Inst.squares[i, 13].GetComponent<Image>().sprite != null)
                    {
                        Right_LIST.Add(GamePlay.Inst.squares[i, 13]);
                    }
                }
                // Any two matching tiles on the same edge row can be joined, straight or by the
                // outside detour in DirectConnect, so no path check is run here. When an UP_LIST
                // pair does not match, all of Down_LIST is searched for a matching pair, so
                // Down_LIST is reached only when UP_LIST holds at least two tiles.
                for (int i = 0; i < UP_LIST.Count - 1; i++)
                {
                    for (int j = i + 1; j < UP_LIST.Count; j++)
                    {
                        if (UP_LIST[j].GetComponent<Image>().sprite != null)
                        {
                            if (UP_LIST[i].GetComponent<Image>().sprite.name == UP_LIST[j].GetComponent<Image>().sprite.name)
                            {
                                count = 1;
                                StartCoroutine(HintAnim(UP_LIST[i], UP_LIST[j]));
                            }
                            else
                            {
                                for (int p = 0; p < Down_LIST.Count - 1; p++)
                                {
                                    for (int q = p + 1; q < Down_LIST.Count; q++)
                                    {
                                        if (Down_LIST[q].GetComponent<Image>().sprite != null)
                                        {
                                            if (Down_LIST[p].GetComponent<Image>().sprite.name == Down_LIST[q].GetComponent<Image>().sprite.name)
                                            {
                                                count = 1;
                                                StartCoroutine(HintAnim(Down_LIST[p], Down_LIST[q]));
                                            }
                                        }
                                        if (count == 1)
                                        {
                                            break;
                                        }
                                    }
                                    if (count == 1)
                                    {
                                        break;
                                    }
                                }
                            }

                            if (count == 1)
                            {
                                break;
                            }
                        }

                    }
                    if (count == 1)
                    {
                        break;
                    }
                }

            }
            if (count == 0)
            {
                // Same search for the edge columns: Left_LIST pairs first, and Right_LIST is
                // searched from the mismatch branch.
                for (int i = 0; i < Left_LIST.Count - 1; i++)
                {
                    for (int j = i + 1; j < Left_LIST.Count; j++)
                    {
                        if (Left_LIST[j].GetComponent<Image>().sprite != null)
                        {
                            if (Left_LIST[i].GetComponent<Image>().sprite.name == Left_LIST[j].GetComponent<Image>().sprite.name)
                            {
                                count = 1;
                                StartCoroutine(HintAnim(Left_LIST[i], Left_LIST[j]));
                            }
                            else
                            {
                                for (int p = 0; p < Right_LIST.Count - 1; p++)
                                {
                                    for (int q = p + 1; q < Right_LIST.Count; q++)
                                    {
                                        if (Right_LIST[q].GetComponent<Image>().sprite != null)
                                        {
                                            if (Right_LIST[p].GetComponent<Image>().sprite.name == Right_LIST[q].GetComponent<Image>().sprite.name)
                                            {
                                                count = 1;
                                                StartCoroutine(HintAnim(Right_LIST[p], Right_LIST[q]));
                                            }
                                        }
                                        if (count == 1)
                                        {
                                            break;
                                        }
                                    }
                                    if (count == 1)
                                    {
                                        break;
                                    }
                                }

                            }
                            if (count == 1)
                            {
                                break;
                            }
                        }

                    }
                    if (count == 1)
                    {
                        break;
                    }

                }
            }
            if (count == 0)
            {
                // Setting HINT1 makes MainLogic record connectable pairs in Possible instead of
                // removing them. The search uses the selection slots, so the player's first tile
                // is kept aside.
                GameObject selected = First_Clicked_Object;
                HINT1 = true;
                // Only rows 0 to 8 are used as starting cells; All_Possible pairs each start cell
                // with the cells after it.
                for (int i = 0; i < 9; i++)
                {
                    for (int j = 0; j < 14; j++)
                    {

                        if (GamePlay.Inst.squares[i, j].GetComponent<Image>().sprite != null)
                        {
                            All_Possible(i, j);
                        }
                    }
                    // True on the final pass, once every start cell has been tried.
                    if (i == 8)
                    {
                        Debug.Log("Possible COunt" + Possible.Count);
                        if (Possible.Count == 0)
                        {
                            // No joinable pair was found, so the board is shuffled and the whole
                            // method runs again, including the PlayerPrefs check and decrement.
                            GamePlay.Inst.SuffleCardButton();
                            OnClkHintBtn();
                        }
                        else
                        {

                            // Possible stores pairs back to back, so entries 0 and 1 are the first
                            // pair recorded.
                            StartCoroutine(HintAnim(Possible[0], Possible[1]));

                        }

                    }

                }
                // The player's first tile is selected again, and the next pair is a real one.
                First_Clicked_Object = selected;
                // The search may have left a candidate in this slot, so it is cleared.
                Second_Clicked_Object = null;
                HINT1 = false;

            }

        }
        else
        {
            Debug.Log("Watch video panel set active here");
           
            // A timeScale of 0 also stalls WaitForSeconds in running coroutines such as HintAnim
            // and JoinPair until the time scale is raised again.
            WatchAdsForHint.SetActive(true);
            Time.timeScale = 0;
        }
    }
    /// <summary>
    /// Tests tile (r,c) against every later tile in row-major order: the rest of its own row, then
    /// every cell of the rows after it. Each matching sprite name is loaded into the selection
    /// slots and run through MainLogic, which with HINT1 set records joinable pairs in Possible.
    /// The caller must ensure squares[r,c] has a sprite.
    /// </summary>
    void All_Possible(int r, int c)
    {


        // This loop runs once, with i = r, and covers the cells to the right of (r,c).
        for (int i = r; i <= r; i++)
        {

            for (int j = c + 1; j < 14; j++)
            {

                if (GamePlay.Inst.squares[i, j].GetComponent<Image>().sprite != null)
                {

                    if (GamePlay.Inst.squares[r, c].GetComponent<Image>().sprite.name == GamePlay.Inst.squares[i, j].GetComponent<Image>().sprite.name)
                    {
                        First_Clicked_Object = GamePlay.Inst.squares[r, c];
                        Second_Clicked_Object = GamePlay.Inst.squares[i, j];
                        MainLogic();
                    }

                }

            }
        }

        // Rows after r are scanned from column 0, so each unordered pair is tested only once.
        for (int i = r + 1; i < 10; i++)
        {

            for (int j = 0; j < 14; j++)
            {
                if (GamePlay.Inst.squares[i, j].GetComponent<Image>().sprite != null)
                {

                    if (GamePlay.Inst.squares[r, c].GetComponent<Image>().sprite.name == GamePlay.Inst.squares[i, j].GetComponent<Image>().sprite.name)
                    {
                        First_Clicked_Object = GamePlay.Inst.squares[r, c];
                        Second_Clicked_Object = GamePlay.Inst.squares[i, j];
                        MainLogic();
                    }



                }
            }
        }
    }
    /// <summary>
    /// Butterfly prefabs, indexed in JoinPair by the tile sprite's number minus one.
    /// </summary>
    public List<GameObject> anim_Butter = new List<GameObject>();
    /// <summary>
    /// Occupied tiles of row 0, row 9, column 0 and column 13, collected anew on each hint press.
    /// </summary>
    public List<GameObject> UP_LIST = new List<GameObject>();
    public List<GameObject> Down_LIST = new List<GameObject>();
    public List<GameObject> Left_LIST = new List<GameObject>();
    public List<GameObject> Right_LIST = new List<GameObject>();
    /// <summary>
    /// Flat list of joinable pairs from the full hint search, each pair as two consecutive entries;
    /// cleared at the start of every hint press.
    /// </summary>
    public List<GameObject> Possible = new List<GameObject>();
    /// <summary>
    /// Shows the hint markers, pulses both tiles twice, then clears HINT after 2 more seconds.
    /// </summary>
    IEnumerator HintAnim(GameObject one, GameObject two)
    {
        // The markers are placed before HINT is set, so Update never shows them at the previous
        // spot.
        Hint1.transform.localPosition = one.transform.localPosition;
        Hint2.transform.localPosition = two.transform.localPosition;
        HINT = true;
        iTween.ScaleTo(one, iTween.Hash("x", 0.8f, "y", 0.8f, "time", 0.2f, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(two, iTween.Hash("x", 0.8f, "y", 0.8f, "time", 0.2f, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.2f);
        iTween.ScaleTo(one, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(two, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.2f);
        iTween.ScaleTo(one, iTween.Hash("x", 0.8f, "y", 0.8f, "time", 0.2f, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(two, iTween.Hash("x", 0.8f, "y", 0.8f, "time", 0.2f, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.2f);
        iTween.ScaleTo(one, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(two, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(2f);
        // The run takes 2.6 s in all (three 0.2 s waits and one of 2 s); after this, Update hides
        // both markers.
        HINT = false;
    }
    #endregion
    #region Check
    /// <summary>
    /// Appends each tile in CardToSet still flagged playable to AvailabeCardOnBoard, and its sprite
    /// to AvailabeCardOnBoard_Sprites. It only appends, so callers clear both lists first, as
    /// JoinPair does. When nothing playable is left, the level ends.
    /// </summary>
    public void CheckAvailabeCardOnBoard()
    {
        for (int i = 0; i < GamePlay.Inst.CardToSet.Count; i++)
        {
            if (GamePlay.Inst.CardToSet[i].GetComponent<Tile_Controller>().isAvailabeforPlayOnBoard)
            {
                GamePlay.Inst.AvailabeCardOnBoard.Add(GamePlay.Inst.CardToSet[i]);
                GamePlay.Inst.AvailabeCardOnBoard_Sprites.Add(GamePlay.Inst.CardToSet[i].GetComponent<Image>().sprite);
            }
        }
        if (GamePlay.Inst.AvailabeCardOnBoard_Sprites.Count == 0)
        {
            // On completion, the score goes to the completion text, the panel and an interstitial
            // are shown, and the stored Current_Level rises by one; a missing key reads as 0, so
            // the first completion stores 1.
            GamePlay.Inst.Set_Text_Cmplt(Score);
            LevelComplete.SetActive(true);
            AdmobController.instance.ShowInterstitial();
            PlayerPrefs.SetInt("Current_Level", PlayerPrefs.GetInt("Current_Level") + 1);


        }
    }
    #endregion
}
