/*
 * Walks the rows of a result rectangle, one row per ProcessNextRow call. Each row of longImageRef
 * is compared with the row rowOffset rows below it, and every pixel pair goes to
 * ColorDeltaHelper.AccumulateDelta together with longImage and the column index. currentRow is the
 * only field that changes. Once currentRow plus the offset reaches the rectangle height, further
 * calls do nothing.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class RowProcessor2 : ColorDeltaHelper
{
    private readonly int rowWidth;
    private readonly int rowOffset;
    private readonly long[] longImage;
    private readonly Rectangle resultRectangle;
    private readonly IList<long> longImageRef;
    private int currentRow;
    public RowProcessor2(long[] longImage, SelneNo.Rectangle resultRectangle, IList<long> longImageRef, int dy)
    {
        this.longImage = longImage;
        this.longImageRef = longImageRef;
        this.rowOffset = dy;
        this.resultRectangle = resultRectangle;
        this.currentRow = 0;
        this.rowWidth = resultRectangle.Width;
    }
    public void ProcessNextRow()
    {
        int num = this.currentRow + this.rowOffset;
        if (num >= this.resultRectangle.Height)
        {
            return;
        }
        int dy = this.currentRow * this.rowWidth;
        {
            Rectangle rect = this.resultRectangle;
            int num2 = rect.Width;
            for (int i = 0; i < num2; i++)
            {
                int num3 = i + dy;
                // With width w and offset d, row r compares index r * w + i with (r + d) * w + i.
                // For example, width 10, offset 2, row 0 and column 3 compare index 3 with index
                // 23.
                ColorDeltaHelper.AccumulateDelta(this.longImageRef[num3], this.longImageRef[num3 + this.rowOffset * this.rowWidth], this.longImage, i);
            }
        }
        this.currentRow++;
    }
    /// <summary>
    /// Adds to abTotals the four-slot difference between entries i2 and i1 of longImage, which
    /// stores four longs per entry. For example, i1 1 and i2 3 subtract slots 4 to 7 from slots 12
    /// to 15.
    /// </summary>
    public void AccumulateDifferences(int i1, int i2, long[] abTotals)
    {
        for (int i = 0; i < 4; i++)
        {
            long num = this.longImage[i + (i2 << 2)] - this.longImage[i + (i1 << 2)];
            if (num != 0L)
            {
                abTotals[i] += num;
            }
        }
    }
}
