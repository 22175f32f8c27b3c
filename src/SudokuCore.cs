/*
 * Generates and solves 9x9 Sudoku by encoding boards as exact-cover rows for DLX. init puts a
 * shuffled 1-9 in the first row, shuffles the exact-cover rows, and takes DLX's first solution as
 * the answer. It then keeps a random subset of clue answer rows as the puzzle until one passes the
 * level's blank-count limits and has a unique solution. Each exact-cover row has 324 columns in
 * four blocks of 81: cell filled, row holds digit, column holds digit, box holds digit. The latest
 * puzzle and answer stay in fields read through getPuz and getAns.
 */
using System.Collections.Generic;
using System.Linq;

public class SudokuCore
{

    Matrix puzzle, ans;

    /// <summary>
    /// These are the numbers of givens kept per level; for example, level 4 keeps 26 of 81 cells
    /// and blanks 55.
    /// </summary>
    private const int Level1 = 42, Level2 = 36, Level3 = 30, Level4 = 26;
    
    //随机打乱list
    public static void Shuffle<T>(List<T> list)
    {
        // This is a Fisher–Yates shuffle: each step swaps index n with a random index k in 0..n,
        // using a new System.Random on every call.
        var rng = new System.Random();
        var n = list.Count;
        while (n > 1)
        {
            n--;
            var k = rng.Next(n + 1);
            var value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    public List<Matrix> init()
    {
        return init(2);
    }

    //创建谜面答案集合存List[puzzle,ans]下标0-谜面，1-答案
    public List<Matrix> init(int level)
    {
        // A level outside 1..4 falls back to 2.
        if(level < 1 || level > 4)
        {
            level = 2;
        }
        int clue = getClue(level);
        puzzle = new Matrix(9, 9);
        //随机保存1-9的数字，打乱puzzle第一行
        var numberList = new List<int>();
        for (int i = 1; i < 10; i++) { numberList.Add(i); }
        Shuffle(numberList);
        for (int i = 0; i < 9; i++)
        {
            // The other rows stay 0, so the sparse matrix gets one row for each given and nine
            // rows for each blank cell, 9 + 72*9 = 657 rows.
            puzzle.set(0, i, numberList[i]);
        }
        List<int[]> sparseMatrix = createSparseMatrix(puzzle).toArray().ToList();
        // Shuffling the rows changes which solution DLX reaches first, which gives a random full
        // grid.
        Shuffle(sparseMatrix);

        DLX dancingLinks = new DLX(new Matrix(sparseMatrix.ToArray()));
        dancingLinks.solve();
        // The first cover has 81 rows, one per cell.
        Matrix cover = dancingLinks.getAns()[0];
        ans = coverMatrixToSudoku(cover);

        //第一次生成答案计算，采用随机删数字生成谜题，判断谜面是否合格，若不合格，则再从答案中随机删数字生成谜题，直到合格后结束
        List<int[]> tempList = cover.toArray().ToList();
        do
        {
            Shuffle(tempList);
            //这里GetRange参数为开始下标和保留的元素个数
            Matrix tempMatrix = new Matrix(tempList.GetRange(0, clue).ToArray());
            puzzle = coverMatrixToSudoku(tempMatrix);

        } while (!testPuzzle(puzzle, level));

        List<Matrix> outList = new List<Matrix>();
        outList.Add(puzzle);
        outList.Add(ans);
        return outList;

    }

    public List<Matrix> solve(Matrix puzzle)
    {
        this.puzzle = puzzle;
        List<Matrix> ansList = new List<Matrix>();

        DLX dlx = new DLX(createSparseMatrix(puzzle));
        dlx.solve();
        foreach (var cover in dlx.getAns())
        {
            ansList.Add(coverMatrixToSudoku(cover));
        }
        // ans takes the first solution; with DLX's default limit, the returned list holds at most
        // two boards.
        ans = ansList[0];
        return ansList;
    }

    //根据谜面获得稀疏矩阵
    public Matrix createSparseMatrix(Matrix puzzle)
    {
        var sparseMatrix = new List<int[]>();
        for (int row = 0; row < 9; row++)
        {
            //遍历到有值时，按行、列、方块创建精确覆盖的数据集
            for (int col = 0; col < 9; col++)
            {
                //0-8行
                if (puzzle.get(row, col) != 0)
                {
                    // Worked example: a 7 at row 1, column 4 sets 9*1+4 = 13, 81+9+6 = 96,
                    // 162+36+6 = 204 and, with box 1, 243+9+6 = 258.
                    int[] tempArr = new int[324];
                    tempArr[9 * row + col] = 1;
                    tempArr[9 * row + puzzle.get(row, col) - 1 + 81] = 1;
                    tempArr[9 * col + puzzle.get(row, col) - 1 + 162] = 1;
                    tempArr[9 * getBlock(row, col) + puzzle.get(row, col) - 1 + 243] = 1;
                    sparseMatrix.Add(tempArr);
                }
                else
                {
                    // A blank cell offers nine candidate rows, one per digit, and the solver picks
                    // exactly one of them.
                    for (int num = 1; num <= 9; num++)
                    {
                        int[] tempArr = new int[324];
                        tempArr[9 * row + col] = 1;
                        tempArr[9 * row + num - 1 + 81] = 1;
                        tempArr[9 * col + num - 1 + 162] = 1;
                        tempArr[9 * getBlock(row, col) + num - 1 + 243] = 1;
                        //找精确覆盖
                        sparseMatrix.Add(tempArr);
                    }
                }
            }
        }
        return new Matrix(sparseMatrix.ToArray());
    }

    //将精确覆盖的解转换为数独布局，矩阵中值为1的地方即为坐标和数字

    public Matrix coverMatrixToSudoku(Matrix coverMatrix)
    {
        Matrix array = new Matrix(9, 9);
        for (int row = 0; row < coverMatrix.length; row++)
        {
            // Only the row-digit block (81..161) and the column-digit block (162..242) are
            // decoded. Because 81 is a multiple of 9, i % 9 is digit - 1; for example, 96 gives
            // row 1 and digit 7, and 204 gives column 4.
            int rowIndex = 0, colIndex = 0, num = 0;
            for (int i = 0; i < coverMatrix.get(0).Length; i++)
            {
                if (coverMatrix.get(row, i) == 1)
                {
                    if (i >= 81 && i < 162)
                    {
                        rowIndex = (i - 81) / 9;
                        num = (i % 9) + 1;
                    }
                    else if (i >= 162 && i < 243)
                    {
                        colIndex = (i - 162) / 9;
                    }
                }
            }
            // Cells not described by any cover row stay 0, which is how the puzzle's blanks
            // appear.
            array.set(rowIndex, colIndex, num);
        }
        return array;
    }

    private bool testPuzzle(Matrix puzzle, int level)
    {
        //测试内容：空白数，有唯一解
        if (!testBlankNumber(puzzle, level))
        {
            return false;
        }

        if (!testOnlyAns(puzzle))
        {
            return false;
        }
        return true;
    }

    //只生成符合难度的数独
    private bool testBlankNumber(Matrix puzzle, int level)
    {
        // These bounds limit the blanks in each row, column and box; for level 3, every row,
        // column and box must have 4 to 9 blanks.
        int lower = 0, upper = 9;
        if (level == 1)
        {
            lower = 3;
            upper = 7;


        }
        else if (level == 2)
        {
            lower = 4;
            upper = 8;
        }
        else if (level == 3)
        {
            lower = 4;
            upper = 9;
        }
        else if (level == 4)
        {
            lower = 5;
            upper = 9;
        }

        // Rows are checked first; columns and boxes are counted together in a single pass
        // afterwards.
        foreach (var row in puzzle.toArray())
        {
            int count = 0;
            foreach (var col in row)
            {
                if (col == 0)
                {
                    count++;
                }
            }
            if (count < lower || count > upper)
            {
                return false;
            }
        }

        int[] colArr = new int[9];
        int[] areaArr = new int[9];
        for (int row = 0; row < 9; row++)
        {
            for (int col = 0; col < 9; col++)
            {
                if (puzzle.get(row, col) == 0)
                {
                    colArr[col]++;
                    areaArr[getBlock(row, col)]++;
                }
            }
        }

        for (int i = 0; i < 9; i++)
        {
            if (colArr[i] < lower || colArr[i] > upper)
            {
                return false;
            }

            if (areaArr[i] < lower || areaArr[i] > upper)
            {
                return false;
            }
        }

        return true;
    }
    //只有唯一解
    private bool testOnlyAns(Matrix puzzle)
    {
        DLX dancingLinks = new DLX(new SudokuCore().createSparseMatrix(puzzle));
        // Two answers are enough to decide uniqueness, and the limit stops the search early.
        dancingLinks.solve(2);

        if (dancingLinks.getAns().Count > 1)
        {
            return false;
        }

        return true;
    }

    //根据难度获得提示数字个数
    //level, 难度等级：1,最简单;2,简单;3,中等;4难
    private int getClue(int level)
    {
        if (level == 1)
        {
            return Level1;
        }
        else if (level == 2)
        {
            return Level2;
        }
        else if (level == 3)
        {
            return Level3;
        }
        else if (level == 4)
        {
            return Level4;
        }
        // 0 is returned for any other level, a case init never reaches because it normalizes the
        // level first.
        return 0;
    }

    //根据行列获得3*3位置
    public int getBlock(int i, int j)
    {
        // The ranges 0-2, 3-5 and 6-8 map to boxes numbered 0..8 left to right, top to bottom, the
        // same as (i/3)*3 + j/3; for example, (4,7) gives 5.
        if (i < 3)
        {
            if (j < 3)
                return 0;
            else if (j < 6)
                return 1;
            else
                return 2;
        }
        else if (i < 6)
        {
            if (j < 3)
                return 3;
            else if (j < 6)
                return 4;
            else
                return 5;
        }
        else
        {
            if (j < 3)
                return 6;
            else if (j < 6)
                return 7;
            else
                return 8;
        }
    }

    public Matrix getAns()
    {
        // This returns the stored matrix itself, not a copy.
        return ans;
    }


    public Matrix getPuz()
    {
        return puzzle;
    }
}
