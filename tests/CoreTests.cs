/*
 * Tests SudokuCore and SaveLoad directly, without the scene. Generated puzzles are checked against
 * their answers and the solver, the solver is given a grid with two answers, and each SaveLoad
 * pair is written and read back through PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreTests
{
    /// <summary>
    /// Yields the nine values of unit i: row i when kind is 0, column i when kind is 1, else box i
    /// read row by row; for box 4, j = 5 maps to cell (3 + 1, 3 + 2) = (4, 5).
    /// </summary>
    static IEnumerable<int> Unit(int[][] grid, int kind, int i)
    {
        return Enumerable.Range(0, 9).Select(j => kind == 0 ? grid[i][j] : kind == 1 ? grid[j][i] : grid[i / 3 * 3 + j / 3][i % 3 * 3 + j % 3]);
    }

    /// <summary>
    /// Each row gives a level, its clue count and the allowed blanks per row, column and box; level
    /// 1 keeps 42 clues, so 39 cells are blank, 3 to 7 in each unit.
    /// </summary>
    [Theory]
    [InlineData(1, 42, 3, 7)]
    [InlineData(2, 36, 4, 8)]
    [InlineData(3, 30, 4, 9)]
    public void InitKeepsCluesBoundsAndAUniqueAnswer(int level, int clues, int lower, int upper)
    {
        SudokuCore core = new SudokuCore();
        List<Matrix> result = core.init(level);
        int[][] puzzle = result[0].toArray(), answer = result[1].toArray();

        Assert.Equal(clues, puzzle.Sum(row => row.Count(n => n != 0)));
        for (int kind = 0; kind < 3; kind++)
        {
            for (int i = 0; i < 9; i++)
            {
                // Every unit of the answer must be a permutation of 1 to 9.
                Assert.Equal(Enumerable.Range(1, 9), Unit(answer, kind, i).OrderBy(n => n));
                Assert.InRange(Unit(puzzle, kind, i).Count(n => n == 0), lower, upper);
            }
        }
        for (int r = 0; r < 9; r++)
        {
            for (int c = 0; c < 9; c++)
            {
                Assert.True(puzzle[r][c] == 0 || puzzle[r][c] == answer[r][c]);
            }
        }
        // A fresh core must find exactly one solution, equal to the answer init returned.
        List<Matrix> solved = new SudokuCore().solve(result[0]);
        Assert.Single(solved);
        Assert.Equal(answer, solved[0].toArray());
    }

    [Fact]
    public void SolveReturnsBothAnswersOfAnAmbiguousPuzzle()
    {
        string[] rows = { "534678912", "672195348", "198342567", "859761423", "426853791", "713924856", "961537284", "287419635", "345286179" };
        Matrix puzzle = new Matrix(rows.Select(r => r.Select(ch => ch - '0').ToArray()).ToArray());
        // Rows 3 and 4 hold 1 and 3 crosswise in columns 5 and 8, so the blanked pair can swap.
        foreach (int r in new[] { 3, 4 })
        {
            puzzle.set(r, 5, 0);
            puzzle.set(r, 8, 0);
        }

        List<Matrix> answers = new SudokuCore().solve(puzzle);

        Assert.Equal(2, answers.Count);
        // One answer holds 1 at (3, 5) and the other holds 3.
        Assert.Equal(new[] { 1, 3 }, answers.Select(m => m.get(3, 5)).OrderBy(n => n));
    }

    [Fact]
    public void SaveLoadRoundTripsGridTagsColoursAndBools()
    {
        int[,] grid = new int[9, 9];
        grid[0, 0] = 5;
        grid[8, 7] = 9;
        SaveLoad.SaveSudoku("TestGrid", grid);
        Assert.Equal(grid, SaveLoad.LoadSudoku("TestGrid"));
        Assert.Null(SaveLoad.LoadSudoku("NoGrid"));

        SaveLoad.SaveTag("TestTag", new[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }, 3, 7);
        Assert.Equal(new[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }, SaveLoad.LoadTag("TestTag", 3, 7));
        // Swapping the two numbers the tag was saved under gives null.
        Assert.Null(SaveLoad.LoadTag("TestTag", 7, 3));

        SaveLoad.SaveColor("TestColor", 0.5f, 0.25f, 0.75f);
        SaveLoad.LoadColor("TestColor", out float h, out float s, out float v);
        Assert.Equal((0.5f, 0.25f, 0.75f), (h, s, v));
        // A colour never saved loads as pure red.
        Assert.Equal(new Color(1, 0, 0), SaveLoad.LoadColor("NoColor"));

        SaveLoad.SaveBool("TestBool", true);
        Assert.True(SaveLoad.LoadBool("TestBool"));
        PlayerPrefs.SetInt("TestBool", 2);
        // A stored 2 reads as false, not as the default true passed here.
        Assert.False(SaveLoad.LoadBool("TestBool", true));
        // The first delete reports true and the repeat, with the key gone, false.
        Assert.True(SaveLoad.DeleteKey("TestBool"));
        Assert.False(SaveLoad.DeleteKey("TestBool"));
    }
}
