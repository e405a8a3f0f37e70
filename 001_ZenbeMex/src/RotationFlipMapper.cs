/// <summary>
/// Maps an ImageOrientation to a rotation angle in degrees and, separately, to a flip direction,
/// through two static switch lookups.
/// </summary>
internal sealed class RotationFlipMapper
{
    public RotationFlipMapper()
    {
    }

    internal static double GetRotationAngle(ImageOrientation orientation)
    {
        // Any orientation not listed below gives 0 degrees.
        double e = 0;
        switch (orientation)
        {
            // Both give 270; in the flip mapping RightBottom also flips vertically, while
            // LeftBottom does not.
            case ImageOrientation.RightBottom:
            case ImageOrientation.LeftBottom:
            {
                e = 270;
                break;
            }

            // Both give 90; LeftTop also flips vertically, while RightTop rotates only.
            case ImageOrientation.LeftTop:
            case ImageOrientation.RightTop:
            {
                e = 90;
                break;
            }

            // BottomRight is the only 180 case and has no flip.
            case ImageOrientation.BottomRight:
            {
                e = 180;
                break;
            }
        }

        return e;
    }

    internal static ZenbeMex.Drawing.FlipOrientation GetFlipOrientation(ImageOrientation orientation)
    {
        // Инициализируем переменную для возврата.
        ZenbeMex.Drawing.FlipOrientation e = ZenbeMex.Drawing.FlipOrientation.None;
        switch (orientation)
        {
            // BottomLeft flips vertically with no rotation.
            case ImageOrientation.BottomLeft:
            case ImageOrientation.LeftTop:
            case ImageOrientation.RightBottom:
            {
                e = ZenbeMex.Drawing.FlipOrientation.Vertical;
                break;
            }

            // TopRight is the only horizontal flip and has no rotation.
            case ImageOrientation.TopRight:
            {
                e = ZenbeMex.Drawing.FlipOrientation.Horizontal;
                break;
            }
        }

        return e;
    }
}
