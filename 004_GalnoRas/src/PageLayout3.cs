/*
 * Pairs a rectangle on a page with that page's size and can mirror the rectangle vertically within
 * the page height.
 */
using System.Drawing;

internal sealed class PageLayout3
{
    private readonly RectangleF _partialRect;
    private readonly SizeF _pageSize;

    public PageLayout3(RectangleF partialRect, SizeF pageSize)
    {
        this._partialRect = partialRect;
        this._pageSize = pageSize;
    }

    public RectangleF GetBounds()
    {
        return _partialRect;
    }

    public RectangleF GetFlippedBounds()
    {
        var convertedPartialRect = GetBounds();
        // E.g. a page height of 800 and a rectangle at Y 100 with height 50 (bottom 150) give a
        // flipped Y of 650; X, width and height are kept.
        float tmpY = _pageSize.Height - convertedPartialRect.Bottom;

        return new RectangleF(_partialRect.X, tmpY, _partialRect.Width, _partialRect.Height);
    }


    public SizeF GetSize()
    {
        return _pageSize;
    }

    public bool IsEmpty()
    {
        return _partialRect.IsEmpty;
    }
}
