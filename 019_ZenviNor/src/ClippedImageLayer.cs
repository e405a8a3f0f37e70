/*
 * Passes image blocks on to a target filler after shifting each rectangle by the offset between
 * the canvas rectangle and the requested one. When padRows is set, bands must arrive top-down at
 * one width. Gaps above a band and narrow bands are filled out with zero blocks so the target
 * receives full-width rows of bounds, and FlushPending fills whatever rows remain. The target is a
 * BoundedRenderer created here when RasterCheck accepts the canvas; otherwise it is the filler
 * passed in.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions;

internal sealed class ClippedImageLayer : DisposableObject, IRegionFiller, ILongConverter
{
    private readonly Rectangle bounds;

    private readonly Point offset;

    /// <summary>
    /// Set only when the canvas rectangle differs from the requested one and needsTransform is
    /// true.
    /// </summary>
    private readonly bool padRows;

    private IRegionFiller target;

    /// <summary>
    /// Rows of bounds already sent to the target, counting blank padding; the next band must start
    /// at this row.
    /// </summary>
    private int rowsWritten;

    /// <summary>
    /// Stays -1 until the first padded band fixes the width that every later band must match.
    /// </summary>
    private int rowWidth = -1;

    public ClippedImageLayer(RasterCanvas canvas, Rectangle rectangle, IRegionFiller gridImageBlock, IColorPalette palette, bool needsTransform)
    {
        Rectangle rectangle2 = canvas.__n18bb25ccec122b23cebc0db1();
        // Example: a canvas rectangle at (10, 5) and a rectangle at (4, 5) give offset (6, 0),
        // which is added to every incoming rectangle.
        int x = rectangle2.X - rectangle.X;
        int y = rectangle2.Y - rectangle.Y;
        offset = new Point(x, y);

        bounds = rectangle;
        this.padRows = rectangle2.Equals(rectangle) ? false : needsTransform;
        CreateTarget(canvas, rectangle, gridImageBlock, palette);
    }

    public void FillRegion(Rectangle rectangle, int[] imageBlocks, Point pointFrom, Point pointTo)
    {
        Point point = offset;
        rectangle.X += point.X;
        rectangle.Y += point.Y;
        if (padRows)
        {
            PadToRow(rectangle);
            WriteRows(rectangle, imageBlocks, pointFrom, pointTo);
        }
        else
        {
            target.FillRegion(rectangle, imageBlocks, pointFrom, pointTo);
        }
    }

    public void FlushPending()
    {
        // Acts only in padding mode, and zero-fills the rows from rowsWritten to bounds.Height.
        if (padRows && rowsWritten < bounds.Height)
        {
            int left = 0;
            int top = rowsWritten;
            int width = bounds.Width;
            int height = bounds.Height;
            Rectangle rectangle = new Rectangle(left, top, width, height - rowsWritten);
            FillBlank(rectangle);
        }
    }

    /// <summary>
    /// Returns 0 when the target does not implement ILongConverter.
    /// </summary>
    public long __n8d1eceb33eda5d99babace0e(long value)
    {
        long result = 0L;
        ILongConverter converter = target as ILongConverter;
        if (converter != null)
        {
            result = converter.__n8d1eceb33eda5d99babace0e(value);
        }
        return result;
    }

    protected override void ReleaseManagedResources()
    {
        // Only a BoundedRenderer created by CreateTarget is unhooked; a fallback filler passed in
        // is left untouched.
        if (target is BoundedRenderer)
        {
            ((BoundedRenderer)target).Unhook();
            target = null;
        }
        base.ReleaseManagedResources();
    }

    private void CreateTarget(RasterCanvas canvas, Rectangle region, IRegionFiller fallback, IColorPalette palette)
    {
        if (RasterCheck.IsSupported(canvas))
        {
            target = new BoundedRenderer(canvas, region, fallback, palette);
        }
        else
        {
            target = fallback;
        }
    }

    private void PadToRow(Rectangle region)
    {
        if (rowWidth < 0)
        {
            rowWidth = region.Width;
        }
        else if (rowWidth != region.Width)
        {
            // A band whose width differs from the first band's width is rejected.
            throw new FrameworkException(ResourceStrings2.GetString(-923417383));
        }
        // Rows skipped between the last band and this one are sent as zero blocks, and FillBlank
        // advances rowsWritten to region.Y.
        if (rowsWritten < region.Y)
        {
            int x = 0;
            int y = rowsWritten;
            Rectangle rectangle = bounds;
            Rectangle gap = new Rectangle(x, y, rectangle.Width, region.Y - rowsWritten);
            FillBlank(gap);
        }
    }

    private void WriteRows(Rectangle region, int[] blocks, Point pointFrom, Point pointTo)
    {
        // Bands that overlap rows already written, or go back above them, are rejected here.
        if (rowsWritten != region.Y)
        {
            throw new FrameworkException(ResourceStrings2.GetString(-923417457));
        }
        int width = region.Width;
        Rectangle rectangle = bounds;
        // Each row of a narrow band is copied between zero padding. With offset 0, bounds 0..10
        // and a band at X 2 of width 6, leftPad is 2 and rightPad is 10 - 8 = 2, so every row
        // spans 10 entries.
        if (width < rectangle.Width)
        {
            int x = 0;
            int y = rowsWritten;
            Rectangle rectangle2 = bounds;
            Rectangle fullRows = new Rectangle(x, y, rectangle2.Width, region.Height);
            int[] rowData = new int[fullRows.Width * fullRows.Height];
            int leftPad = region.X;
            int copyWidth = region.Width;
            Rectangle rectangle4 = bounds;
            int rightPad = rectangle4.Right - (region.Right - offset.X);
            int sourceIndex = 0;
            int destinationIndex = 0;
            for (int i = 0; i < region.Height; i++)
            {
                destinationIndex += leftPad;
                System.Array.Copy(blocks, sourceIndex, rowData, destinationIndex, copyWidth);
                destinationIndex += copyWidth + rightPad;
                sourceIndex += copyWidth;
            }
            target.FillRegion(fullRows, rowData, fullRows.Location, new Point(fullRows.Right, fullRows.Bottom));
        }
        else
        {
            target.FillRegion(region, blocks, pointFrom, pointTo);
        }
        rowsWritten += region.Height;
    }

    private void FillBlank(Rectangle region)
    {
        int[] imageBlocks = new int[region.Width * region.Height];
        target.FillRegion(region, imageBlocks, region.Location, new Point(region.Right, region.Bottom));
        rowsWritten += region.Height;
    }
}
