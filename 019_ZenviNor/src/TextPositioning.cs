/// <summary>
/// Auxiliary handler for positioning text items.
/// </summary>
internal sealed class TextPositioning
{
    /// <summary>
    /// Computes the text anchor from the current position and the text rotation.
    /// </summary>
    /// <param name="item">The text item.</param>
    public static void ComputeTextAnchor(IImageData item)
    {
        Offset2D lPos;
        float lPosX;
        float lPosY;
        IRenderOptions options = item.GetRenderOptions();

        // Starting at zero means any rotation other than 0, 90, 180 or 270 gives an anchor of
        // (0,0), unless the bits-per-pixel branch below applies.
        lPosX = 0;
        lPosY = 0;

        switch (options.GetRotation())
        {
            // Each case moves one axis from the item position by stride times scale. For example,
            // position (10,20) with stride 4 and scale 2 under 180 gives (10, 20 - 24) = (10, -4).
            case 0:
                {
                    lPos = item.GetPosition();
                    lPosX = lPos.GetX();
                    lPos = item.GetPosition();
                    lPosY = lPos.GetY() + item.GetStride() * item.GetScale();
                    break;
                }
            case 90:
                {
                    lPos = item.GetPosition();
                    lPosX = lPos.GetX() + item.GetStride() * item.GetScale();
                    lPos = item.GetPosition();
                    lPosY = lPos.GetY();
                    break;
                }
            case 180:
                {
                    lPos = item.GetPosition();
                    lPosX = lPos.GetX();
                    lPos = item.GetPosition();
                    lPosY = lPos.GetY() - 3 * item.GetStride() * item.GetScale();
                    break;
                }
            case 270:
                {
                    lPos = item.GetPosition();
                    lPosX = lPos.GetX() - item.GetStride() * item.GetScale();
                    lPos = item.GetPosition();
                    lPosY = lPos.GetY();
                    break;
                }
        }

        // Runs after the switch, so when bits per pixel is 3 and the effect is enabled, it
        // replaces any rotation result with the item position plus the item height on Y.
        if (item.GetBitsPerPixel() == 3 && options.GetEffect().IsEnabled())
        {
            lPos = item.GetPosition();
            lPosX = lPos.GetX();
            lPos = item.GetPosition();
            lPosY = lPos.GetY() + item.GetHeight();
        }

        options.SetAnchor(new Offset2D(lPosX, lPosY));
    }

    /// <summary>
    /// Shifts the text position according to the alignment.
    /// </summary>
    /// <param name="item">The text item.</param>
    /// <param name="cr">The alignment code.</param>
    public static void ApplyAlignmentShift(IImageData item, int cr)
    {
        IRenderOptions options = item.GetRenderOptions();
        float lPosX = options.GetStartX();
        Offset2D lPos;

        // Alignment codes 1 and 3 take X from the origin, and every other code keeps the options'
        // start X. Y comes from the origin unless the next branch applies.
        if (cr == 1 || cr == 3)
        {
            lPos = options.GetOrigin();
            lPosX = lPos.GetX();
        }

        lPos = options.GetOrigin();
        float lPosY = lPos.GetY();

        // Same condition as in ComputeTextAnchor, but here Y comes from the brush point plus a
        // fixed 50 rather than from the origin.
        if (item.GetBitsPerPixel() == 3 && options.GetEffect().IsEnabled())
        {
            lPos = options.GetOrigin();
            lPosX = lPos.GetX();
            lPos = options.GetBrush();
            lPosY = lPos.GetY() + 50f;
        }

        item.SetPalette(new Offset2D(lPosX, lPosY));
    }

    /// <summary>
    /// Offsets the text position vertically according to the text rotation.
    /// </summary>
    /// <param name="item">The text item.</param>
    public static void ApplyOffsetByRotation(IImageData item)
    {
        var lPos = item.GetPosition();
        float lPosX = lPos.GetX();

        lPos = item.GetPosition();
        float lPosY = lPos.GetY();

        // Rotation 0 and any unlisted angle leave the position unchanged. For example, height 10
        // and scale 2 under 270 add 60 to Y.
        switch (item.GetRenderOptions().GetRotation())
        {
            case 90:
                lPosY -= item.GetHeight() * item.GetScale();
                break;
            case 180:
                lPosY += 2 * item.GetStride() * item.GetScale();
                break;
            case 270:
                lPosY += 3 * item.GetHeight() * item.GetScale();
                break;
        }

        // The result goes to SetPalette, as in ApplyAlignmentShift, while ComputeTextAnchor writes
        // to the render options' anchor instead.
        item.SetPalette(new Offset2D(lPosX, lPosY));
    }
}
