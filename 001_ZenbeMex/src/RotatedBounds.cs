using System;
using ZenbeMex.Drawing;

/// <summary>
/// Holds left, top, width and height in the frame shown on the page, with dimensions swapped for
/// shapes turned near a quarter.
/// </summary>
internal sealed class RotatedBounds
{
    internal double PosX;
    internal double PosY;
    internal double SpanX;
    internal double SpanY;

    /// <summary>
    /// Initializes a new instance of the RotatedBounds class.
    /// </summary>
    internal RotatedBounds(double left, double top, double width, double height)
    {
        PosX = left;
        PosY = top;
        SpanX = width;
        SpanY = height;
    }

    /// <summary>
    /// Moves the position so that the center stays in place and swaps width and height.
    /// </summary>
    internal void SwapDimensions()
    {
        // Keeps the centre fixed: a 100 by 40 box at (0, 0) becomes 40 by 100 at (30, -30).
        PosX += (SpanX - SpanY) / 2;
        PosY += (SpanY - SpanX) / 2;
        double temp = SpanX;
        SpanX = SpanY;
        SpanY = temp;
    }

    /// <summary>
    /// Determines whether the rotation is closer to a quarter turn than to an upright position.
    /// </summary>
    /// <returns>True if width and height must be swapped; otherwise, false.</returns>
    internal static bool IsQuarterTurn(double rotation)
    {
        // Normalises to [0, 360); -30 becomes 330 and 450 becomes 90.
        rotation %= 360;
        if (rotation < 0)
            rotation += 360;

        // Bands are centred on multiples of 90; 45 and 225 count as quarter turns, 135 and 315 do
        // not.
        if (rotation >= 0 && rotation < 45)
            return false;

        if (rotation >= 45 && rotation < 135)
            return true;

        if (rotation >= 135 && rotation < 225)
            return false;

        if (rotation >= 225 && rotation < 315)
            return true;

        if (rotation >= 315)
            return false;

        // Reached only if no band matched, as with NaN.
        throw new InvalidOperationException(StringTable2.Lookup(-2076328173));
    }

    /// <summary>
    /// Sets the bounds given by two horizontal and two vertical coordinates to the shape taking rotation into account.
    /// </summary>
    internal static void SetBounds(ShapeBase shape, double left, double right, double top, double bottom)
    {
        // Arguments may come in either order; they are sorted so width and height are never
        // negative.
        double temp = left;
        if (left > right)
        {
            left = right;
            right = temp;
        }
        temp = top;

        if (top > bottom)
        {
            top = bottom;
            bottom = temp;
        }

        // Values are rounded before the rotation adjustment, so the stored shape uses rounded
        // bounds.
        ApplyBounds(shape, UnitConverter.Round(left), UnitConverter.Round(top), UnitConverter.Round(right - left), UnitConverter.Round(bottom - top));
    }

    /// <summary>
    /// Sets the specified bounds (left, top, width and height) to the shape taking rotation into account.
    /// </summary>
    internal static void ApplyBounds(ShapeBase shape, double left, double top, double width, double height)
    {
        RotatedBounds bounds = new RotatedBounds(left, top, width, height);
        if (IsQuarterTurn(shape.Rotation))
            bounds.SwapDimensions();
        shape.Left = bounds.PosX;
        shape.Top = bounds.PosY;
        // The core setters write the size directly.
        shape.SetWidthCore(bounds.SpanX);
        shape.SetHeightCore(bounds.SpanY);
    }

    /// <summary>
    /// Reads the bounds of the shape taking rotation into account.
    /// </summary>
    internal static RotatedBounds ReadBounds(ShapeBase shape)
    {
        // Swapping again undoes the swap made by ApplyBounds, so reading back gives the bounds
        // that were set.
        RotatedBounds bounds = new RotatedBounds(shape.Left, shape.Top, shape.Width, shape.Height);
        if (IsQuarterTurn(shape.Rotation))
            bounds.SwapDimensions();

        return bounds;
    }
}
