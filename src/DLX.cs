/*
 * Solves exact cover with dancing links. It builds circular four-way linked lists from a 0/1
 * Matrix, then searches depth-first, each time covering the column with the fewest remaining
 * nodes. Each solution is stored as a Matrix of the chosen input rows. solve clears earlier
 * answers and rebuilds the links on every call, and the search stops once maxAnsNumber answers are
 * collected, so asking for 2 tells a unique solution from several.
 */
using System.Collections.Generic;

public class DLX
{
    /// <summary>
    /// The default of 2 is the smallest limit that still reveals more than one solution.
    /// </summary>
    public int maxAnsNumber = 2;
    public Matrix sparseMatrix;
    Node root;
    /// <summary>
    /// Index k holds the row node chosen at search depth k.
    /// </summary>
    List<Node> nodes = null;
    List<Matrix> ans = null;

    public DLX()
    {
        nodes = new List<Node>();
        ans = new List<Matrix>();
    }

    public DLX(Matrix sparseMatrix)
    {
        nodes = new List<Node>();
        ans = new List<Matrix>();
        this.sparseMatrix = sparseMatrix;
    }

    public void solve(int maxAnsNumber)
    {
        this.maxAnsNumber = maxAnsNumber;
        solve();
    }

    public void solve()
    {
        ans.Clear();
        createDancingLinks(sparseMatrix);
        //从0开始找解，避免两次查找到的nodes集合中的Node对象，其前后指向引用产生覆盖
        search(0);
    }

    //创建链表,遍历到1时创建Node对象,并连接上下左右节点
    private void createDancingLinks(Matrix sparseMatrix)
    {
        // Matrix rows and columns are numbered from 1 in the nodes, so row 0 marks the root and
        // the column headers. The width is taken from row 0, so the matrix needs at least one row.
        root = new Node(0, 0);
        Node left = root;
        //创建头列
        for (int j = 0; j < sparseMatrix.get(0).Length; j++)
        {
            left.right = new Node(0, j + 1);
            left.right.left = left;
            left.header = left;
            left = left.right;
        }
        // This closes the header ring back onto root.
        left.right = root;
        left.right.left = left;

        //根据稀疏矩阵循环创建节点
        for (int i = 0; i < sparseMatrix.length; i++)
        {
            left = root.right;
            Node firstInRow = null;
            Node currentInRow = null;
            for (int j = 0; j < sparseMatrix.get(0).Length; j++)//列循环
            {

                if (sparseMatrix.get(i, j) == 1) //为1时检查上侧是否已创建,创建的话连接
                {
                    Node p = left;
                    // Columns are not yet circular while being built, so a null down marks the
                    // current bottom.
                    while (p.down != null)//创建新的向下节点
                    {
                        p = p.down;
                    }
                    // The new node's header is the current column header, and this node becomes
                    // the column's new bottom.
                    p.down = new Node(left, i + 1, j + 1);
                    p.down.up = p;

                    if (firstInRow == null)
                    {
                        firstInRow = p.down;
                    }

                    // The first 1 in a row gets a null left until the row is closed below.
                    p.down.left = currentInRow;
                    if (currentInRow != null)
                    {
                        p.down.left.right = p.down;
                    }

                    currentInRow = p.down;

                    //构建节点的时候，增加其列的size
                    left.size++;

                }
                // left advances on every column, whether or not it holds a 1, so it stays aligned
                // with column j.
                left = left.right;//每列结束后left右移
            }
            // 链接行中第一个,最后一个
            if (currentInRow != null)
            {
                firstInRow.left = currentInRow;
                firstInRow.left.right = firstInRow;
            }

        }
        // 从头向下建连接
        left = root.right;
        // Each column is closed into a vertical ring through its header; an empty column ends up
        // with header.down equal to the header itself.
        for (int i = 0; i < sparseMatrix.get(0).Length; i++)
        {
            Node p = left;
            while (p.down != null)
            {
                p = p.down;
            }
            p.down = left;
            p.down.up = p;
            left = left.right;
        }
    }

    private void search(int k)
    {
        // An empty header ring means every column is covered exactly once by the chosen rows.
        if (root.right == root)  //根right为自身时找到一个解
        {
            ans.Add(nodesToMatrix(sparseMatrix, nodes));
            return;
        }

        Node c = choose();          // 选择节点最少的列
        cover(c);
        //nodes集合用以保存，最终解集的矩阵行
        for (Node n = c.down; n != c; n = n.down)
        {
            //下标k处已有旧的行时先移除再替换
            if (nodes.Count > k)
            {
                nodes.RemoveAt(k);
            }
            nodes.Insert(k, n);      // 加入搜索结果集，行备份
            for (Node rightNode = n.right; rightNode != n; rightNode = rightNode.right)
            {
                cover(rightNode.header);
            }
            search(k + 1);
            // This returns without uncovering, so the links stay modified until the next solve
            // rebuilds them.
            if (ans.Count >= maxAnsNumber)
            {
                return;
            }
            Node nn = nodes[k];
            // Columns are uncovered leftwards, in the reverse of the order they were covered,
            // which restores the links exactly.
            for (Node leftNode = nn.left; leftNode != nn; leftNode = leftNode.left)     // 把搜索中被弄乱的“十字链表”还原
            {
                uncover(leftNode.header);
            }
        }
        uncover(c);
    }

    //选择节点最少的列
    private Node choose()
    {
        // Only a strictly smaller size replaces c, so ties keep the leftmost column.
        Node c = root.right;
        for (Node p = c.right; p != root; p = p.right)
        {
            if (c.size > p.size)
            {
                c = p;
            }
        }

        return c;
    }

    // 遮盖全列删行,这也是cover，列遮盖了，索引指向的行也应该遮盖
    private void cover(Node c)
    {
        // The header leaves the header ring, but its own vertical links stay intact so uncover can
        // find its rows again.
        c.left.right = c.right;
        c.right.left = c.left;
        for (Node i = c.down; i != c; i = i.down)                    //i 向下遍历该列的行
        {
            for (Node j = i.right; j != i; j = j.right)               // j 向右遍历该行的节点
            {
                // Every other node of each row in this column is unlinked from its own column, and
                // that column's size drops by one; node i itself stays in c.
                j.up.down = j.down;
                j.down.up = j.up;
                j.header.size--;
            }
        }
    }

    // 恢复全列
    private void uncover(Node c)
    {
        // Up and left traversal mirrors cover's down and right order.
        c.left.right = c;
        c.right.left = c;
        for (Node i = c.up; i != c; i = i.up)
        {
            for (Node j = i.left; j != i; j = j.left)
            {
                j.up.down = j;
                j.down.up = j;
                j.header.size++;
            }
        }
    }

    private Matrix nodesToMatrix(Matrix sparseMatrix, List<Node> nodes)
    {
        // There is one output row per chosen node, copied from the input matrix; row - 1 converts
        // from the 1-based node numbering.
        Matrix m = new Matrix(nodes.Count);
        for (int i = 0; i < nodes.Count; i++)
        {
            int row = nodes[i].row - 1;
            m.set(i, sparseMatrix.get(row));
        }
        return m;
    }

    public List<Matrix> getAns()
    {
        // This returns the live list, which the next solve clears.
        return ans;
    }

}
