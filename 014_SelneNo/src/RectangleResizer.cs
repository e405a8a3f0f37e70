/// <summary>
/// Computes a rectangle of a new size that keeps one corner, or the center, of the current
/// rectangle in place. The X and Y of the result are shifted by the size difference as each
/// ResizeType requires.
/// </summary>
internal static class RectangleResizer
{
    public static SelneNo.RectangleF ResizeRectangle(SelneNo.RectangleF currentRect,
        float newWidth, float newHeight,
        SelneNo.ResizeType resizeType)
    {
        // The differences are positive when shrinking and negative when growing.
        float diffX = currentRect.Width - newWidth;
        float diffY = currentRect.Height - newHeight;
        switch (resizeType)
        {
            // Keeps X and the Y + Height edge fixed, because Y + diffY + newHeight equals the old
            // Y + Height.
            case SelneNo.ResizeType.LeftTopToLeftTop:
                return new SelneNo.RectangleF(currentRect.X, currentRect.Y + diffY, newWidth,
                    newHeight);
            // Keeps both the X + Width edge and the Y + Height edge fixed.
            case SelneNo.ResizeType.RightTopToRightTop:
                return new SelneNo.RectangleF(currentRect.X + diffX, currentRect.Y + diffY, newWidth,
                    newHeight);
            case SelneNo.ResizeType.RightBottomToRightBottom:
                return new SelneNo.RectangleF(currentRect.X + diffX, currentRect.Y, newWidth, newHeight);
            case SelneNo.ResizeType.LeftBottomToLeftBottom:
                return new SelneNo.RectangleF(currentRect.X, currentRect.Y, newWidth, newHeight);
            // Keeps the center fixed. For example, resizing (0, 0, 10, 10) to 4 by 6 gives (3, 2,
            // 4, 6).
            case SelneNo.ResizeType.CenterToCenter:
                return new SelneNo.RectangleF((GetMiddle(currentRect) - newWidth / 2),
                    (GetCenter(currentRect) - newHeight / 2), newWidth, newHeight);
            // Any other value behaves like LeftBottomToLeftBottom and keeps X and Y.
            default:
                return new SelneNo.RectangleF(currentRect.X, currentRect.Y, newWidth, newHeight);
        }
    }

    static float GetMiddle(SelneNo.RectangleF rect)
    {
        return rect.X + rect.Width / 2;
    }

    static float GetCenter(SelneNo.RectangleF rect)
    {
        return rect.Y + rect.Height / 2;
    }
}
