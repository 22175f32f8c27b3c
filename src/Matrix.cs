/// <summary>
/// Wraps a jagged int array used both as a 0/1 exact-cover matrix and as a 9x9 board, with length
/// holding the row count. The one-argument constructor leaves every row null until a row set fills
/// it. The two-argument constructor zero-fills equal-width rows, and the array constructor copies
/// each input row at its own width. Setting a row copies the given array, but get and toArray
/// return the stored arrays themselves, so writes through them change the matrix. print logs each
/// cell as its own Debug.Log entry and skips the cells of null rows.
/// </summary>
public class Matrix
{
    //矩阵的行数
    public int length;

    //原始矩阵
    private int[][] array;

    public Matrix(int row)
    {
        this.length = row;
        array = new int[row][];
    }

    public Matrix(int row, int col)
    {
        this.length = row;
        array = new int[row][];
        for (int i = 0; i < array.Length; i++)
            array[i] = new int[col];
    }

    public Matrix(int[][] array)
    {
        this.length = array.Length;
        this.array = new int[this.length][];
        // Every row gets the width of its own input row.
        for (int i = 0; i < array.Length; i++)
            this.array[i] = new int[array[i].Length];
        for (int i = 0; i < length; i++)
            //拷贝数组
            // 参数1：被拷贝的数组 
            // 参数2：拷贝起点 
            // 参数3：复制到，被复制的地方 
            // 参数4：复制到，从哪里开始
            // 参数5：从被复制的地方开始，往后要被复制多长
            System.Array.Copy(array[i], 0, this.array[i], 0, array[i].Length);
    }


    public void put(int row, int col, int value)
    {
        set(row, col, value);
    }

    //设置某一行
    public void set(int row, int[] array)
    {
        this.array[row] = new int[array.Length];
        System.Array.Copy(array, 0, this.array[row], 0, array.Length);
    }

    //重置某个点的值
    public void set(int row, int col, int value)
    {
        this.array[row][col] = value;
    }

    //返回某行的数据
    public int[] get(int row)
    {
        return this.array[row];
    }

    //返回某个点的值
    public int get(int row, int col)
    {
        return this.array[row][col];
    }

    public int[][] toArray()
    {
        return this.array;
    }

    public void print()
    {
        print(" ");
    }

    public void print(string seprator)
    {
        for (int i = 0; i < length; i++)
        {
            for (int j = 0; array[i] != null && j < array[i].Length; j++)
            {
                UnityEngine.Debug.Log(array[i][j] + seprator);
            }
            UnityEngine.Debug.Log("");
        }
    }

}
