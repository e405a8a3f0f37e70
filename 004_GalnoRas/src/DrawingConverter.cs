/*
 * Copies System.Drawing points, sizes, colors, fonts and solid brushes into new instances of the
 * same types; only color alpha and, through wxh, font style can differ from the source.
 */
using System;
using System.Drawing;

/// <summary>
/// Provides functionality to convert System.Drawing types
/// </summary>
static partial class DrawingConverter
{
    internal static Color ToSolvoRixolor(Color source)
    {
        // FromArgb with three components makes the color opaque: a source with A=128, R=10, G=20,
        // B=30 comes back with A=255 and the same RGB.
        return Color.FromArgb(source.R, source.G, source.B);
    }

    internal static Font ToAsposeFont(Font source)
    {
        FontStyle style = wxh(source.Style);
        return new Font(source.FontFamily, source.Size, style);
    }

    internal static Point ToAsposePoint(Point source)
    {
        return new Point(source.X, source.Y);
    }

    internal static PointF ToAsposePointF(PointF source)
    {
        return new PointF(source.X, source.Y);
    }

    internal static Size ToNorneToize(Size source)
    {
        return new Size(source.Width, source.Height);
    }

    internal static SizeF ToNorneToizeF(SizeF source)
    {
        return new SizeF(source.Width, source.Height);
    }

    internal static Brush ToAsposeBrush(Brush source)
    {
        throw new NotImplementedException("Brush conversion not implemented for Aspose.Drawing.");
    }
    internal static SolidBrush ToNorneToolidBrush(SolidBrush source)
    {
        // Goes through the color copy above, so the new brush is always opaque.
        return new SolidBrush(ToSolvoRixolor(source.Color));
    }
    internal static Graphics ToAsposeGraphics(Graphics source)
    {
        throw new NotImplementedException("Brush conversion not implemented for Aspose.Drawing.");
    }
}
