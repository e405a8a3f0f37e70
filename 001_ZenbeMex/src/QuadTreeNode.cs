/// <summary>
/// Rectangular node of a four-way subdivision, where FindLeaf walks down from this node to the
/// undivided cell that contains a point.
/// </summary>
internal abstract class QuadTreeNode
{
    public QuadTreeNode(int x, int y, int width, int height)
    {
        X = x;
        Y = y;
        Width = width;
        Height = height;
    }

    public virtual QuadTreeNode FindLeaf(int x, int y)
    {
        // Bounds are half-open, so x equal to X + Width is outside, and only this starting node is
        // checked.
        if ((x < X) || (y < Y) || (x >= X + Width) || (y >= Y + Height))
            throw new System.ArgumentException();

        QuadTreeNode node = this;
        while (node.IsDivided)
        {
            // The SouthEast child's corner is the split point: for a root at 0,0 with size 100
            // split at 50,50, point (30,70) goes to NorthEast and (70,30) goes to SouthWest.
            QuadTreeNode center = node.SouthEast;
            if (x < center.X)
            {
                if (y < center.Y)
                    node = node.NorthWest;
                else
                    node = node.NorthEast;
            }
            else
            {
                if (y < center.Y)
                    node = node.SouthWest;
                else
                    node = node.SouthEast;
            }
        }

        return node;
    }

    protected internal QuadTreeNode NorthWest;
    protected internal QuadTreeNode NorthEast;
    protected internal QuadTreeNode SouthWest;
    protected internal QuadTreeNode SouthEast;
    protected internal bool IsDivided;
    public int X;
    public int Y;
    public int Width;
    public int Height;
}
