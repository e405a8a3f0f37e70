internal static class ImagingInterop
{
    /// <summary>
    /// 360 and 720 give false, while 450 gives true because 450 % 360 is 90.
    /// </summary>
    internal static bool HasRotation(int degrees)
    {
        return (degrees % 360) != 0;
    }

    /// <summary>
    /// The flag bits 1, 2, 4 and 8 are the System.Drawing.FontStyle values, and the casts rely on
    /// SelneNo.FontStyle using the same bits. Bold with underline gives 5.
    /// </summary>
    internal static System.Drawing.Font ToDrawingFont(SelneNo.Font f)
    {
        // Get actual deserializable font style from SelneNo font style
        System.Drawing.FontStyle result = (System.Drawing.FontStyle)((f.Bold ? 1 : 0) | // Bold
                                                                     (f.Italic ? 2 : 0) | // Italic
                                                                     (f.Underline ? 4 : 0) | // Underline
                                                                     (f.Strikeout ? 8 : 0)); // Strikeout
        return new System.Drawing.Font(f.Name, f.Size, result);
    }

    internal static SelneNo.Font ToImagingFont(System.Drawing.Font f)
    {
        // Get serializable with SelneNo font style
        SelneNo.FontStyle result = (SelneNo.FontStyle)((f.Bold ? 1 : 0) | // Bold
                                                                     (f.Italic ? 2 : 0) | // Italic
                                                                     (f.Underline ? 4 : 0) | // Underline
                                                                     (f.Strikeout ? 8 : 0)); // Strikeout
        // Create a serializable SelneNo.Font
        return new SelneNo.Font(f.Name, f.Size, result);
    }

    /// <summary>
    /// fSize is widened from int to float, so only whole sizes can be requested.
    /// </summary>
    internal static SelneNo.Font CreateImagingFont(string fName, int fSize, bool bold, bool italic, bool underline, bool strikeout)
    {
        // Get serializable with SelneNo font style
        SelneNo.FontStyle result = (SelneNo.FontStyle)((bold ? 1 : 0) | // Bold
                                                                     (italic ? 2 : 0) | // Italic
                                                                     (underline ? 4 : 0) | // Underline
                                                                     (strikeout ? 8 : 0)); // Strikeout
        // Create a serializable SelneNo.Font
        return new SelneNo.Font(fName, fSize, result);
    }

    /// <summary>
    /// alpha scales the source alpha and truncates: A 200 with alpha 0.5 gives 100, and with 0.33
    /// gives 66. An alpha of exactly 1 copies A unchanged.
    /// </summary>
    internal static SelneNo.Color ToImagingColor(System.Drawing.Color source, float alpha)
    {
        SelneNo.Color color = SelneNo.Color.Black;
        if (alpha.Equals(1f))
        {
            color = SelneNo.Color.FromArgb(source.A, source.R, source.G, source.B);
        }
        else
        {
            color = SelneNo.Color.FromArgb((int)((float)source.A * alpha), source.R, source.G, source.B);
        }
        return color;
    }

    /// <summary>
    /// radian scales the result and degrees is the angle. (2, 90) gives about (0, 2), and (2, 0)
    /// gives (2, 0).
    /// </summary>
    internal static System.Drawing.PointF PolarToPoint(double radian, double degrees)
    {
        return new System.Drawing.PointF(
                        (float)(radian * System.Math.Cos(DegreesToRadians(degrees))),
                        (float)(radian * System.Math.Sin(DegreesToRadians(degrees)))
                    );
    }

    /// <summary>
    /// 180 gives π, and 90 gives π/2.
    /// </summary>
    internal static double DegreesToRadians(double angle)
    {
        return angle * ((double)System.Math.PI / 180);
    }
}
