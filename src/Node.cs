/// <summary>
/// Dancing-links cell, either a matrix 1 or a column header, linked four ways in circular lists.
/// size counts a header's remaining nodes, and row and col are 1-based, with headers on row 0.
/// </summary>
public class Node
{
    //列中1的个数
    public int size;

    //行
    public int row;

    //列
    public int col;

    //上下左右的索引，指向的节点
    public Node up;
    public Node down;
    public Node left;
    public Node right;

    //指向头节点
    public Node header;

    public Node(int row, int col)
    {
        this.row = row;
        this.col = col;
    }

    public Node(Node header, int row, int col)
    {
        this.row = row;
        this.col = col;
        this.header = header;
    }
}
