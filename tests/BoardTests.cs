using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>What the board does, played through the scene as the Player plays it.</summary>
public class BoardTests
{
    /// <summary>
    /// Counts cells whose DefaultTxt text is enabled; index i maps to row i / 9 and column i % 9,
    /// so i = 40 is the centre cell (4, 4).
    /// </summary>
    static int Givens() => Enumerable.Range(0, 81).Count(i => Cell(i / 9, i % 9).Find("DefaultTxt").GetComponent<Text>().enabled);

    [Fact]
    public void StartShowsASavedLevelTwoPuzzleWithMusic()
    {
        Launch();

        int[,] puzzle = Saved(SaveLoad.SudokuKey);
        Assert.Equal(36, Givens());
        Assert.Equal(puzzle, Saved(SaveLoad.DrawSudokuKey));
        // A 0 in the saved puzzle must show as "." and any other value as its digit.
        Assert.All(Enumerable.Range(0, 81), i => Assert.Equal(puzzle[i / 9, i % 9] == 0 ? "." : puzzle[i / 9, i % 9].ToString(), Shown(i / 9, i % 9)));
        Assert.False(Active("Game/Mask"));
        Assert.True(Audio.isPlaying);
        Assert.StartsWith("Music", Audio.clip.name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SavedLevelFourIsLoweredToThreeOnTheFirstGame()
    {
        PlayerPrefs.DeleteAll();
        SaveLoad.SaveInt(SaveLoad.LevelKey, 4);
        Relaunch();

        Assert.Equal(3, SaveLoad.LoadInt(SaveLoad.LevelKey, 0));
        Assert.Equal(30, Givens());
    }

    [Fact]
    public void ResumeBringsBackDigitsAndMarks()
    {
        Launch();
        var (r, c) = Empty();
        var (mr, mc) = Empty(1);
        Enter(r, c, 7);
        Click(Pad + "TagBtn");
        Tap(mr, mc);
        Key(2);
        Key(9);

        Relaunch();

        Assert.Equal("7", Shown(r, c));
        // Mark texts under Tags are matched by child name in order, so only the children named 2
        // and 9 may be enabled, and the digit text stays hidden while marks show.
        Assert.Equal(new[] { "2", "9" }, Cell(mr, mc).Find("Tags").Cast<Transform>().Where(t => t.GetComponent<Text>().enabled).Select(t => t.name));
        Assert.False(Cell(mr, mc).Find("NumTxt").GetComponent<Text>().enabled);
    }

    [Fact]
    public void SelectingACellLightsItsRowColumnAndBoxButGivenCellsTakeNoInput()
    {
        Launch();
        int given = Enumerable.Range(0, 81).First(i => Saved(SaveLoad.SudokuKey)[i / 9, i % 9] != 0);
        Tap(given / 9, given % 9);
        Key(given % 9 == 0 ? 2 : 1);
        Assert.False(Cell(given / 9, given % 9).Find("SelectTag").gameObject.activeSelf);
        // The drawn grid still equals the puzzle, so the key pressed on the given cell changed
        // nothing.
        Assert.Equal(Saved(SaveLoad.SudokuKey), Saved(SaveLoad.DrawSudokuKey));
        var (r, c) = Empty();

        Tap(r, c);

        Assert.True(Cell(r, c).Find("SelectTag").gameObject.activeSelf);
        for (int i = 0; i < 81; i++)
        {
            // Lit must hold exactly for the same row, column or 3×3 box: i / 27 is the box's row
            // band and i % 9 / 3 its column band, so i = 50 (row 5, column 5) is in bands 1 and 1,
            // the same box as cell (4, 3).
            Assert.Equal(i / 9 == r || i % 9 == c || (i / 27 == r / 3 && i % 9 / 3 == c / 3), Lit(i / 9, i % 9));
        }
    }

    [Fact]
    public void PadDigitIsSavedAndLightsTheSameDigitsAndTheClearKeyClears()
    {
        Launch();
        var (r, c) = Empty();

        Enter(r, c, 5);

        Assert.Equal("5", Shown(r, c));
        Assert.Equal(5, Saved(SaveLoad.DrawSudokuKey)[r, c]);
        int[,] draw = Saved(SaveLoad.DrawSudokuKey);
        // Every cell whose drawn value is 5, the new entry included, must be lit, and no other.
        Assert.All(Enumerable.Range(0, 81), i => Assert.Equal(draw[i / 9, i % 9] == 5, Lit(i / 9, i % 9)));
        Assert.True(Active(Pad + "NumBtn/5/HighLight"));

        // Entering 0 acts as the clear key: the cell shows "." and saves 0.
        Enter(r, c, 0);
        Assert.Equal(".", Shown(r, c));
        Assert.Equal(0, Saved(SaveLoad.DrawSudokuKey)[r, c]);
    }

    [Fact]
    public void PadKeyWithNoCellSelectedLightsThatDigit()
    {
        Launch();
        int[,] puzzle = Saved(SaveLoad.SudokuKey);

        Key(3);

        Assert.All(Enumerable.Range(0, 81), i => Assert.Equal(puzzle[i / 9, i % 9] == 3, Lit(i / 9, i % 9)));
        Assert.True(Active(Pad + "NumBtn/3/HighLight"));
    }

    [Fact]
    public void ClashingDigitShowsTheErrorMarkUntilChanged()
    {
        Launch();
        var (r, c) = Empty();
        int[,] puzzle = Saved(SaveLoad.SudokuKey);
        // Takes the first nonzero value already in row r, so entering it at (r, c) clashes within
        // the row; First throws if the row holds no digit.
        int clash = Enumerable.Range(0, 9).Select(j => puzzle[r, j]).First(n => n != 0);

        Enter(r, c, clash);

        Assert.True(Cell(r, c).Find("ErrorTxt").gameObject.activeSelf);
        Assert.Equal("有冲突", Text("Game/SudokuPanel/ShowText"));
        Enter(r, c, 0);
        Assert.False(Cell(r, c).Find("ErrorTxt").gameObject.activeSelf);
    }

    [Fact]
    public void PencilMarksToggleAreSavedAndADigitClearsThem()
    {
        Launch();
        var (r, c) = Empty();
        Click(Pad + "TagBtn");
        // In mark mode the pad's digit labels gain a trailing *.
        Assert.Equal("1*", Text(Pad + "NumBtn/1/Text"));
        Tap(r, c);

        Key(1);
        Key(5);
        Key(1);

        // Marks are saved per cell as nine 0/1 flags for digits 1 to 9: 1 toggled on then off and
        // 5 on leaves only the fifth flag set, 000010000.
        Assert.Equal("000010000", PlayerPrefs.GetString(SaveLoad.TagKey + r + c));
        Assert.True(Cell(r, c).Find("Tags/5").GetComponent<Text>().enabled);
        Assert.False(Cell(r, c).Find("Tags/1").GetComponent<Text>().enabled);

        Click(Pad + "TagBtn");
        Enter(r, c, 4);
        // A real digit entered after leaving mark mode removes the cell's mark key and hides its
        // marks.
        Assert.False(PlayerPrefs.HasKey(SaveLoad.TagKey + r + c));
        Assert.False(Cell(r, c).Find("Tags/5").GetComponent<Text>().enabled);
        Assert.Equal("4", Shown(r, c));
    }

    static void Hold(int r, int c)
    {
        Host.Pointer(Cell(r, c).gameObject, (t, e) => t.OnPointerDown(e));
        // Host.Run steps 18 frames of 1/60 s here, since the loop stops before t reaches 0.3 -
        // 1e-4; the test expects the picker to be open after this hold.
        Host.Run(0.3f);
    }

    static void Release(int r, int c) => Host.Pointer(Cell(r, c).gameObject, (t, e) => t.OnPointerUp(e));

    [Fact]
    public void LongPressPickerEntersClearsOrCancels()
    {
        Launch();
        var (r, c) = Empty();
        const string picker = "Game/SudokuPanel/LPParent/LPGrid";

        Hold(r, c);
        // The picker counts as open when its x scale is 1, compared to three decimals.
        Assert.Equal(1, GameObject.Find(picker).transform.localScale.x, 3);
        Assert.True(Active(Pad + "ClearNumField"));
        Pointer(picker + "/6", (t, e) => t.OnPointerEnter(e));
        Release(r, c);
        // These frames let the picker shrink back to the scale 0 checked below.
        Host.Run(0.25f);
        Assert.Equal("6", Shown(r, c));
        Assert.False(Active(Pad + "ClearNumField"));
        Assert.Equal(0, GameObject.Find(picker).transform.localScale.x, 3);

        Hold(r, c);
        Pointer(picker + "/8", (t, e) => t.OnPointerEnter(e));
        // Leaving the picker after hovering 8 cancels, so the release keeps the 6.
        Pointer(picker, (t, e) => t.OnPointerExit(e));
        Release(r, c);
        Assert.Equal("6", Shown(r, c));

        Hold(r, c);
        Pointer(Pad + "ClearNumField", (t, e) => t.OnPointerEnter(e));
        Release(r, c);
        Assert.Equal(".", Shown(r, c));
    }

    /// <summary>Enters the answer in every empty cell but last, then digit in last.</summary>
    static void Fill((int r, int c) last, int digit, (int r, int c) wrong = default, int wrongDigit = 0)
    {
        int[,] answer = Saved(SaveLoad.AnswerSudokuKey), puzzle = Saved(SaveLoad.SudokuKey);
        // Givens and last are skipped here; the cell wrong gets wrongDigit instead of its answer.
        foreach (int i in Enumerable.Range(0, 81).Where(i => puzzle[i / 9, i % 9] == 0 && (i / 9, i % 9) != last))
        {
            Enter(i / 9, i % 9, (i / 9, i % 9) == wrong ? wrongDigit : answer[i / 9, i % 9]);
        }
        Enter(last.r, last.c, digit);
    }

    [Fact]
    public void CorrectFullBoardWins()
    {
        Launch();
        var last = Empty();
        Fill(last, Saved(SaveLoad.AnswerSudokuKey)[last.r, last.c]);

        Assert.True(Active(Screens + "WinMenu"));
        Assert.False(Active(Pad.TrimEnd('/')));
        Assert.True(Active("Game/SudokuPanel/WinMask"));
        Assert.Equal("Win", Audio.clip.name);
        Assert.True(Audio.isPlaying);
        // A win removes the saved drawn grid, while a wrong full board keeps it.
        Assert.False(PlayerPrefs.HasKey(SaveLoad.DrawSudokuKey));
        Click(Screens + "WinMenu/NewGameBtn");
        Assert.True(Active(Screens + "LevelMenu"));
    }

    [Fact]
    public void WrongFullBoardShowsThereIsAnError()
    {
        Launch();
        int[,] answer = Saved(SaveLoad.AnswerSudokuKey);
        var wrong = Empty();
        // The last cell shares no row, column or box with the wrong one, so it clashes with nothing.
        var last = Enumerable.Range(1, 80).Select(k => Empty(k)).First(e => e.r != wrong.r && e.c != wrong.c && (e.r / 3 != wrong.r / 3 || e.c / 3 != wrong.c / 3));

        // answer % 9 + 1 always differs from the answer: 9 becomes 1 and 4 becomes 5.
        Fill(last, answer[last.r, last.c], wrong, answer[wrong.r, wrong.c] % 9 + 1);

        Assert.Equal("存在错误", Text("Game/SudokuPanel/ShowText"));
        Assert.False(Active(Screens + "WinMenu"));
        Assert.True(PlayerPrefs.HasKey(SaveLoad.DrawSudokuKey));
    }

    [Fact]
    public void MusicPlaysAnotherClipWhenIdle()
    {
        Launch();
        // Steps single 1/60 s frames while Audio.isPlaying equals playing, at most frames of them:
        // 600 frames are 10 s and 360 are 6 s.
        void StepWhile(bool playing, int frames)
        {
            for (int frame = 0; frame < frames && Audio.isPlaying == playing; frame++)
            {
                Host.Step(1 / 60f);
            }
        }

        StepWhile(true, 600);
        Assert.False(Audio.isPlaying);
        StepWhile(false, 360);
        Assert.True(Audio.isPlaying);
        Assert.StartsWith("Music", Audio.clip.name);
    }
}
