/*
 * Runs one Sudoku game session. Awake either loads a saved game or generates a new one through
 * SudokuCore, saves answer, givens and the drawn board, and has SudokuGrid display them. NumChange
 * handles player input: it ignores given cells, stores and saves the value, and once no cell is 0
 * compares the board with the answer to win or show an error text. StartNewGame reloads the scene
 * with a new level, and RestartGame wipes the player's entries. The static gameNum outlives scene
 * reloads and decides whether the black fade-in mask is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// A value of 0 means the first game since launch; StartNewGame increments it before reloading.
    /// </summary>
    public static int gameNum = 0;

    public Image mask;
    public SudokuGrid sudokuGrid;
    Text showText;

    SudokuCore sudokuCore;
    int[,] AnswerArr;
    /// <summary>
    /// A nonzero value here marks a given cell that the player cannot change; 0 means blank.
    /// </summary>
    int[,] SudokuArr;
    //当前正在显示的SudokuArr
    int[,] DrawArr;

    public int[,] GetDrawArr { get { return DrawArr; } }

    public Text testText;


    void Awake()
    {
        // The grid needs this back reference before LoadData calls InitUI.
        sudokuGrid.game = this;
        if (gameNum == 0)
        {
            mask.color = Color.black;
        }
        else
        {
            mask.gameObject.SetActive(false);
        }

        sudokuCore = new SudokuCore();
        // The arrays are allocated first because CreateSudoku writes into them; the load branch
        // replaces them with the arrays returned by SaveLoad.
        AnswerArr = new int[9, 9];
        SudokuArr = new int[9, 9];
        DrawArr = new int[9, 9];
        LoadData();
    }

    void Start()
    {
        Init();
    }

    void DebugTest()
    {
        string ansText = DebugSudokuTest(AnswerArr, "答案数独");
        if (testText != null)
        {
            testText.text = ansText;
        }
        DebugSudokuTest(SudokuArr, "游戏数独");
        DebugSudokuTest(DrawArr, "显示数独");
    }

    string DebugSudokuTest(int[,] arr, string txt)
    {
        // Concatenating onto null acts like an empty string; the result is 81 digits with "--"
        // after each row of 9.
        string outStr = null;
        for (int r = 0; r < 9; r++)
        {
            for (int c = 0; c < 9; c++)
            {
                outStr = outStr + arr[r, c].ToString();
            }
            outStr = outStr + "--";
        }
        Debug.Log(txt + ":" + outStr);
        return outStr;
    }


    public void Init()
    {
        if (gameNum == 0)
        {
            // The mask fades out over 0.3 s and is then deactivated.
            mask.DOFade(0, 0.3f).OnComplete(() =>
            {
                mask.gameObject.SetActive(false);
            });

        }
        else
        {
            mask.gameObject.SetActive(false);
        }

    }


    void LoadData()
    {
        // The drawn-board key marks a game in progress; Win and StartNewGame delete it, so the
        // next load generates a fresh puzzle.
        if (PlayerPrefs.HasKey(SaveLoad.DrawSudokuKey))
        {
            AnswerArr = SaveLoad.LoadSudoku(SaveLoad.AnswerSudokuKey);
            SudokuArr = SaveLoad.LoadSudoku(SaveLoad.SudokuKey);
            DrawArr = SaveLoad.LoadSudoku(SaveLoad.DrawSudokuKey);

            sudokuGrid.InitUI();
            ShowDrawSudoku();
        }
        else
        {
            //生成一局题目
            int level = SaveLoad.LoadInt(SaveLoad.LevelKey, 2);
            // On the first game since launch, a saved level 4 is lowered to 3, and the lower level
            // is saved.
            if (level == 4 && gameNum == 0)
            {
                level = 3;
                SaveLoad.SaveInt(SaveLoad.LevelKey, 3);
            }
            CreateSudoku(level);
            SaveLoad.SaveSudoku(SaveLoad.AnswerSudokuKey, AnswerArr);
            SaveLoad.SaveSudoku(SaveLoad.SudokuKey, SudokuArr);
            SaveLoad.SaveSudoku(SaveLoad.DrawSudokuKey, DrawArr);

            //显示
            sudokuGrid.InitUI();
            ShowSudoku();
        }
    }

    public void NumChange(int num, int r, int c)
    {
        // Givens are rejected before anything is written or saved.
        if (SudokuArr[r, c] > 0)
        {
            Debug.Log("修改了默认数字");
            return;
        }

        DrawArr[r, c] = num;
        SaveDrawSodoku();
        
        //检查是否完成这个数独
        if (DetermineEnd())
        {
            //检查这个答案是否正确
            if (isWin())
            {
                Win();
            }
            else
            {
                Fail();
            }
        }
        else
        {
            SetShowText("");
        }
    }

    public void CreateSudoku(int difficulty)
    {
        // init generates the puzzle and answer, which getPuz and getAns then read back.
        sudokuCore.init(difficulty);
        for (int r = 0; r < 9; r++)
        {
            for (int c = 0; c < 9; c++)
            {
                SudokuArr[r, c] = sudokuCore.getPuz().toArray()[r][c];
            }
        }
        for (int r = 0; r < 9; r++)
        {
            for (int c = 0; c < 9; c++)
            {
                AnswerArr[r, c] = sudokuCore.getAns().toArray()[r][c];
            }
        }
        // The drawn board starts as a copy of the givens.
        for (int r = 0; r < 9; r++)
        {
            for (int c = 0; c < 9; c++)
            {
                DrawArr[r, c] = SudokuArr[r, c];
            }
        }
    }


    void ShowSudoku()
    {
        sudokuGrid.ShowSudoku(SudokuArr);
    }

    void ShowDrawSudoku()
    {
        sudokuGrid.ShowDrawSudoku(SudokuArr, DrawArr);
        // Invoke finds the method by its name string, so renaming ShowAllTag breaks this call
        // silently.
        Invoke("ShowAllTag", 0.1f);
    }

    void ShowAllTag()
    {
        sudokuGrid.ShowAllTag(DrawArr);
    }

    public bool DetermineEnd()
    {
        for (int r = 0; r < 9; r++)
        {
            for (int c = 0; c < 9; c++)
            {
                if (DrawArr[r, c] == 0)
                {
                    //没有显示完
                    return false;
                }
            }
        }

        return true;
    }

    bool isWin()
    {
        for (int r = 0; r < 9; r++)
        {
            for (int c = 0; c < 9; c++)
            {
                if (DrawArr[r, c] != AnswerArr[r, c])
                {
                    return false;
                }
            }
        }
        return true;
    }

    void Win()
    {
        sudokuGrid.ClearAllTagData();
        sudokuGrid.DisHighLights();
        Debug.Log("Cool");
        SetShowText("");
        // Removing the in-progress key makes the next scene load build a new puzzle.
        SaveLoad.DeleteKey(SaveLoad.DrawSudokuKey);

        transform.Find("SudokuPanel/Menu").GetComponent<Menu>().Win();

        // This relies on an object named AudioMaster existing in the scene.
        GameObject.Find("AudioMaster").GetComponent<AudioManager>().WinAudio();
        transform.Find("SudokuPanel/WinMask").gameObject.SetActive(true);
    }


    void Fail()
    {
        Debug.Log("Error");
        SetShowText("存在错误");
    }

    //开始一局新游戏
    public void StartNewGame(int level)
    {
        // Levels outside 1..4 are ignored and nothing is reset.
        if(level < 1 || level > 4)
        {
            return;
        }

        SaveLoad.DeleteKey(SaveLoad.DrawSudokuKey);
        sudokuGrid.ClearAllTagData();
        // The mask is activated fully transparent.
        mask.color = new Color(0, 0, 0, 0);
        mask.gameObject.SetActive(true);
        GameObject.Find("AudioMaster").GetComponent<AudioManager>().StopAudio();
        gameNum = gameNum + 1;
        SaveLoad.SaveInt(SaveLoad.LevelKey, level);
        sudokuGrid.ExitScene();
        // gameNum is already above 0 here, so the reloaded scene's Awake hides the mask instead of
        // fading it in.
        Invoke("ReloadScene", 1.51f);
    }

    public void RestartGame()
    {

        sudokuGrid.ClearAllTagData();
        // Copying the givens back erases every player entry, and the reset board is saved right
        // away.
        for (int r = 0; r < 9; r++)
        {
            for (int c = 0; c < 9; c++)
            {
                DrawArr[r, c] = SudokuArr[r, c];
            }
        }
        SaveDrawSodoku();
        sudokuGrid.RestartGrid(DrawArr);
        SetShowText("");
    }


    void ReloadScene()
    {
        SaveLoad.LoadScene();
    }

    public void SetShowText(string txt)
    {
        // The text is looked up once and then cached in showText.
        if (showText == null)
        {
            showText = transform.Find("SudokuPanel/ShowText").GetComponent<Text>();
        }
        showText.text = txt;
    }

    public void SaveDrawSodoku()
    {
        SaveLoad.SaveSudoku(SaveLoad.DrawSudokuKey, DrawArr);
    }
}
