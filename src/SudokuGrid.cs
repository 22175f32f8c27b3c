/*
 * Owns the 9x9 board of NumButton cells and links them with the game controller and the menus.
 * Awake creates the array and links the number menu. InitUI must run next to fill the array, and
 * game must be assigned from outside before use. Cell entries arrive through SendNum, which
 * informs game, checks for conflicts and updates highlights, while selection goes through
 * TheSelectNum. A long press positions lpgrid over the cell, and LongPressUp lets it deliver the
 * chosen digit.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SudokuGrid : MonoBehaviour
{
    private float scaleTime = 1f;

    public NumButton[,] numBtn;
    public GameObject numBtnPrefab;

    public LPGrid lpgrid;
    public Image sudokuGridShadow;

    public Transform[] zones;
    [HideInInspector]
    public GameController game;
    private Menu menu;
    private NumMenu numMenu;
    private NumButton theSelectNum;
    public NumButton TheSelectNum
    {
        get
        {
            return theSelectNum;
        }
        set
        {
            // Clears the number menu selection on every assignment. Null clears all highlights and
            // deselects the current cell. Assigning the current cell does nothing more. Any other
            // cell deselects the old one first, then gets its row, column and box highlighted.
            numMenu.ClearSelect();
            if (value == null)
            {
                DisHighLights();
                if (theSelectNum != null)
                {
                    SelectExpress(theSelectNum, false);
                }
                theSelectNum = value;
                return;
            }
            if (theSelectNum == value)
            {
                return;
            }
            if (theSelectNum != null)
            {
                SelectExpress(theSelectNum, false);
            }
            theSelectNum = value;
            HighLights(theSelectNum.Row, theSelectNum.Column);
            SelectExpress(theSelectNum, true);
        }
    }

    public Image[] HighLight
    {
        get
        {
            // Builds a new 81-entry row-major array on every read, so cell (r, c) sits at r * 9 +
            // c, e.g. (1, 2) at 11; the next three array properties use the same layout.
            Image[] imgs = new Image[81];
            int index = 0;
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    imgs[index] = numBtn[i, j].HighLight;
                    index++;
                }
            }
            return imgs;
        }
    }

    public Image[] SelectTag
    {
        get
        {
            Image[] imgs = new Image[81];
            int index = 0;
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    imgs[index] = numBtn[i, j].SelectTag.GetComponent<Image>();
                    index++;
                }
            }
            return imgs;
        }
    }

    public Text[] NumText
    {
        get
        {
            Text[] texts = new Text[81];
            int index = 0;
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    texts[index] = numBtn[i, j].numText;
                    index++;
                }
            }
            return texts;
        }
    }

    public Text[] DefaultText
    {
        get
        {
            Text[] texts = new Text[81];
            int index = 0;
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    texts[index] = numBtn[i, j].defaultText;
                    index++;
                }
            }
            return texts;
        }
    }

    private void Awake()
    {
        numBtn = new NumButton[9, 9];
        // Relies on this exact scene path; the number menu gets a back-reference to this grid.
        menu = GameObject.Find("Game/SudokuPanel/Menu").GetComponent<Menu>();
        numMenu = menu.NumMenu.GetComponent<NumMenu>();
        numMenu.sudokuGrid = this;
    }

    void Start()
    {

    }

    public void InitUI()
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                NumButton nb = Instantiate(numBtnPrefab, zones[i]).GetComponent<NumButton>();
                // i is the zone and j the slot inside it, each counted row-major in threes.
                // Example: zone 5, slot 7 gives row 7 / 3 + 5 / 3 * 3 = 5 and column 7 % 3 + 5 % 3
                // * 3 = 7.
                numBtn[j / 3 + i / 3 * 3, j % 3 + i % 3 * 3] = nb;
                nb.Row = j / 3 + i / 3 * 3;
                nb.Column = j % 3 + i % 3 * 3;
                nb.sudokugrid = this;
            }
        }
        EnterScene();
    }

    public void EnterScene()
    {
        float delay = 0;
        foreach (Transform zone in zones)
        {
            // From() grows each zone from zero to its current scale; with delay at 0, starts are
            // spread randomly over 0 to 0.5 s.
            zone.DOScale(0, scaleTime).SetEase(Ease.OutExpo).From().SetDelay(Random.Range(0 + delay, 10 + delay) / 20f);
        }
        sudokuGridShadow.DOFade(0, 1).From().SetDelay(0.3f + delay);
        sudokuGridShadow.transform.DOScale(0.8f, 0.8f).SetEase(Ease.OutExpo).From().SetDelay(0.2f + delay);
    }
    public void ExitScene()
    {
        sudokuGridShadow.DOFade(0, 0.5f);
        foreach (Transform zone in zones)
        {
            // The int overload of Random.Range excludes 10, so delays run from 0 to 0.45 s in 0.05
            // s steps.
            zone.DOScale(0, scaleTime).SetEase(Ease.OutExpo).SetDelay(Random.Range(0, 10) / 20f);
        }
        sudokuGridShadow.transform.DOScale(0, 0.5f).SetEase(Ease.OutExpo).SetDelay(0.5f);
    }

    public void LongPress(NumButton nbt, int r, int c)
    {
        // The zone shrinks slightly until LongPressUp restores it to 1.
        PressZone(nbt.transform.parent);
        lpgrid.transform.position = numBtn[r, c].transform.position;
        menu.DrawMenu(menu.clearNumField);
        lpgrid.numBtn = nbt;
        // In column 0 or 8 the picker starts on the cell and slides one column inward. startPos is
        // stored so SetDestroy can slide it back; in other columns it stays on the cell.
        if (c == 0)
        {
            lpgrid.startPos = numBtn[r, c].transform.position;
            lpgrid.targetPos = numBtn[r, c + 1].transform.position;
            lpgrid.isEdge = true;
        }
        else if (c == 8)
        {
            lpgrid.startPos = numBtn[r, c].transform.position;
            lpgrid.targetPos = numBtn[r, c - 1].transform.position;
            lpgrid.isEdge = true;
        }
        else
        {
            lpgrid.isEdge = false;
        }
        lpgrid.InitData();
    }

    public void LongPressUp(Transform zone)
    {
        zone.DOScale(1, 0.2f);
        menu.DisDrawMenu(menu.clearNumField);
        // SetDestroy hands the hovered digit to the pressed cell before hiding the picker.
        lpgrid.SetDestroy();
    }

    public void ShowSudoku(int[,] sudoku)
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                numBtn[i, j].DrawNum(sudoku[i, j]);
            }
        }
    }

    public void ShowDrawSudoku(int[,] sudoku, int[,] drawSudoku)
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                numBtn[i, j].DrawNum(sudoku[i, j]);
                // Cells where the second grid differs from the puzzle get that grid's digit. A 0
                // there means a given is missing, and this is only logged.
                if (drawSudoku[i, j] != sudoku[i, j])
                {
                    numBtn[i, j].LoadNum(drawSudoku[i, j]);
                    if (drawSudoku[i, j] == 0)
                    {
                        Debug.LogError("存档错误");
                    }
                }
            }
        }
    }

    public void ShowAllTag(int[,] drawSudoku)
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                // Marks are loaded only for cells still empty in the player's grid.
                if (drawSudoku[i, j] == 0)
                {
                    numBtn[i, j].LoadTagData();
                }
            }
        }
    }

    public void RestartGrid(int[,] arr)
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                // Only cells empty in the puzzle are reset; givens keep their digit.
                if (arr[i, j] == 0)
                {
                    numBtn[i, j].RestartNum();
                }
            }
        }
    }

    public void SendNum(int num, int r, int c)
    {
        // The game is told first, and HighLights(num) below reads game.GetDrawArr. A clear (0)
        // skips the check and keeps the current selection and highlights.
        game.NumChange(num, r, c);
        CheckNum(num, r, c);
        if (num != 0)
        {
            // A digit entry deselects the cell, highlights every cell holding that digit and marks
            // the digit in the number menu at index num - 1.
            TheSelectNum = null;
            HighLights(num);
            numMenu.HighLight(num - 1);
        }
    }

    void HighLights(int r, int c)
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                // Row and column peers are tested first. The box spans r / 3 * 3 and the next two
                // rows, and likewise for columns, e.g. r = 4 covers rows 3 to 5.
                if (i == r || j == c)
                {
                    // State is compared first because each IsHighLight assignment starts a fade.
                    if (!numBtn[i, j].IsHighLight)
                    {
                        numBtn[i, j].IsHighLight = true;
                    }
                }
                else if (i >= (r / 3) * 3 && i < (r / 3 + 1) * 3 && j >= (c / 3) * 3 && j < (c / 3 + 1) * 3)
                {
                    if (!numBtn[i, j].IsHighLight)
                    {
                        numBtn[i, j].IsHighLight = true;
                    }
                }
                else
                {
                    if (numBtn[i, j].IsHighLight)
                    {
                        numBtn[i, j].IsHighLight = false;
                    }
                }
            }
        }
    }

    public void DisHighLights()
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                if (numBtn[i, j].IsHighLight)
                {
                    numBtn[i, j].IsHighLight = false;
                }
            }
        }
    }

    public void ClearSelect()
    {
        TheSelectNum = null;
    }

    public void PressZone(Transform zone)
    {
        zone.DOScale(0.955f, 0.2f);
    }

    public void HighLights(int num)
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                // Assigns every cell regardless of its state, so all 81 fades restart.
                if (game.GetDrawArr[i, j] == num)
                {
                    numBtn[i, j].IsHighLight = true;
                }
                else
                {
                    numBtn[i, j].IsHighLight = false;
                }
            }
        }
    }

    void SelectExpress(NumButton nbt, bool isSelect)
    {
        if (isSelect)
        {
            nbt.Select();
        }
        else
        {
            nbt.DisSelect();
        }
    }

    void CheckNum(int num, int r, int c)
    {
        if (num == 0)
        {
            return;
        }
        // Stops at the first peer holding num and marks only the entered cell. Example: entering 7
        // at (4, 4) while (4, 0) holds 7 hits the row test.
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                if (i == r && j == c)
                {
                    continue;
                }
                if (i == r || j == c)
                {
                    if (numBtn[i, j].Num == num)
                    {
                        numBtn[r, c].ShowError();
                        game.SetShowText("有冲突");
                        return;
                    }
                }
                else if (i >= (r / 3) * 3 && i < (r / 3 + 1) * 3 && j >= (c / 3) * 3 && j < (c / 3 + 1) * 3 && numBtn[i, j].Num == num)
                {
                    numBtn[r, c].ShowError();
                    game.SetShowText("有冲突");
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Deletes saved marks for all 81 cells.
    /// </summary>
    public void ClearAllTagData()
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                numBtn[i, j].ClearTagData();
            }
        }
    }

    /// <summary>
    /// Deletes saved marks only for cells empty in the given grid.
    /// </summary>
    public void ClearAllTagData(int[,] drawSudoku)
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                if (drawSudoku[i, j] == 0)
                {
                    numBtn[i, j].ClearTagData();
                }
            }
        }
    }
}
