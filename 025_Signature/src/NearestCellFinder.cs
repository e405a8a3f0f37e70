/*
 * Callback given each drawn object during rendering; for objects that carry a cell, it keeps the
 * Column and Row of the one drawn closest to the origin set by SetOrigin.
 */
using Aspose.Cells.Rendering;

/// <summary>
/// Finds the drawn cell nearest to the origin point
/// </summary>
internal sealed class NearestCellFinder : DrawObjectEventHandler
{
    private int pivot_x;
    private int pivot_y;
    private int dist;
    private bool first = true;

    public NearestCellFinder()
    {
    }

    public int Column { get; set; }
    public int Row { get; set; }

    public void SetOrigin(int x, int y)
    {
        pivot_x = x;
        pivot_y = y;
    }

    public override void Draw(DrawObject obj, float x, float y, float width, float height)
    {
        var cell = obj.Cell;
        if (cell != null)
        {
            var deltaX = (int)x - pivot_x;
            var deltaY = (int)y - pivot_y;
            // Squared distance needs no square root: origin (0,0) and a cell at (3,4) give 25.
            // Ties keep the earlier cell.
            int length = deltaX * deltaX + deltaY * deltaY;
            if (this.first || length < this.dist)
            {
                this.dist = length;
                Column = cell.Column;
                Row = cell.Row;
                this.first = false;
            }
        }
    }
}
