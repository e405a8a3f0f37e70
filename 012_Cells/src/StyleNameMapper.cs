/*
 * Static helpers for page output: RenderToStream draws a page into a white bitmap, and the other
 * methods map alignment, brush and border enums to pooled strings. Several enum values share one
 * string, and unlisted values fall back either to a default string or to an empty one, as each
 * method shows. DefaultPalette is built once and shared.
 */
using System;
using System.Drawing;
using System.IO;

internal sealed class StyleNameMapper
{
    internal static readonly CellFormat7 DefaultPalette = new PaletteBuilder().nok();

    internal static void RenderToStream(PageRenderer3 page, Stream output, RecordWriter4 writer, RenderOptions5 options, int[] size)
    {
        // Each side is the page extent times the scale from options, rounded up, plus one pixel;
        // for example 595.3 times 2 is 1190.6, which becomes 1191 and then 1192.
        int width = (int)Math.Ceiling(page.adxy * options.bnej()) + 1;
        int height = (int)Math.Ceiling(page.PaperHeight * options.bnek()) + 1;
        using (Bitmap bitmap = ImageUtilities.CreateBitmapWithFormat(width, height, options.bnfd()))
        {
            // size must have room for two entries; it receives the bitmap's actual width and
            // height.
            size[0] = bitmap.Size.Width;
            size[1] = bitmap.Size.Height;
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.PageUnit = GraphicsUnit.Pixel;
                graphics.Clear(Color.White);
                // WriteTo draws the page before Commit is called, and both run while the Graphics
                // is still open.
                writer.WriteTo(page, graphics);
                writer.Commit();
                graphics.Save();
            }
        }
    }

    internal static string VerticalAlignmentText(Alignment8 alignment)
    {
        // Top and any value not listed return an empty string; Center returns the same pooled
        // string as horizontal Center.
        if (alignment == Alignment8.Top)
        {
            return string.Empty;
        }
        if (alignment == Alignment8.Bottom)
        {
            return StringPool.Lookup(-187720321);
        }
        if (alignment == Alignment8.Center)
        {
            return StringPool.Lookup(-187705499);
        }
        return string.Empty;
    }

    internal static string HorizontalAlignmentText(Alignment8 alignment)
    {
        switch (alignment)
        {
            case Alignment8.Left:
                return StringPool.Lookup(-187705489);
            case Alignment8.Right:
                return StringPool.Lookup(-187705481);
            default:
                // Any value other than Left, Right and Center gets the Left string.
                if (alignment != Alignment8.Center)
                {
                    return StringPool.Lookup(-187705489);
                }
                return StringPool.Lookup(-187705499);
        }
    }

    internal static string FillPatternText(TextAlignment alignment)
    {
        switch (alignment)
        {
            // Center and Justify share one string, and every other alignment gets the second.
            case TextAlignment.Center:
            case TextAlignment.Justify:
                return StringPool.Lookup(-187972720);
            default:
                return StringPool.Lookup(-187972710);
        }
    }

    internal static string ToggleStateText(BrushStyle style)
    {
        // Only the enum's zero value maps to the first string; every other style gets the second.
        if (style == default(BrushStyle))
        {
            return StringPool.Lookup(-188013297);
        }
        return StringPool.Lookup(-188013281);
    }

    internal static string BorderStyleText(BorderStyle2 style)
    {
        switch (style)
        {
            // Styles fall into four groups: Thick alone, the medium weights together with Double,
            // None, and all light styles plus any unlisted value.
            case BorderStyle2.Thick:
                return StringPool.Lookup(-188053349);
            case BorderStyle2.Medium:
            case BorderStyle2.Double:
            case BorderStyle2.MediumDashed:
            case BorderStyle2.MediumDashDot:
            case BorderStyle2.MediumDashDotDot:
                return StringPool.Lookup(-187966451);
            case BorderStyle2.None:
                return StringPool.Lookup(-187721598);
            default:
            case BorderStyle2.Thin:
            case BorderStyle2.Dashed:
            case BorderStyle2.Dotted:
            case BorderStyle2.Hair:
            case BorderStyle2.DashDot:
            case BorderStyle2.DashDotDot:
            case BorderStyle2.SlantedDashDot:
                return StringPool.Lookup(-188052625);
        }
    }

    internal static string BorderEdgeText(BorderSide side)
    {
        // Six sides have a string each; any other value yields an empty string.
        switch (side)
        {
            case BorderSide.LeftBorder:
                return StringPool.Lookup(-188052624);
            case BorderSide.TopBorder:
                return StringPool.Lookup(-188052668);
            case BorderSide.RightBorder:
                return StringPool.Lookup(-188052664);
            case BorderSide.BottomBorder:
                return StringPool.Lookup(-188052644);
            case BorderSide.DiagonalDown:
                return StringPool.Lookup(-188052704);
            case BorderSide.DiagonalUp:
                return StringPool.Lookup(-188052685);
            default:
                return string.Empty;
        }
    }

    internal static string BorderDashText(BorderStyle2 style)
    {
        // Thin, Medium, Thick and Double share one string, Dotted and Hair return the same string,
        // and None or any unlisted value gives an empty string.
        switch (style)
        {
            case BorderStyle2.Thin:
            case BorderStyle2.Medium:
            case BorderStyle2.Thick:
            case BorderStyle2.Double:
                return StringPool.Lookup(-187748145);
            case BorderStyle2.Dashed:
            case BorderStyle2.MediumDashed:
                return StringPool.Lookup(-187973083);
            case BorderStyle2.Dotted:
                return StringPool.Lookup(-187973034);
            case BorderStyle2.Hair:
                return StringPool.Lookup(-187973034);
            case BorderStyle2.DashDot:
            case BorderStyle2.MediumDashDot:
                return StringPool.Lookup(-187972918);
            case BorderStyle2.DashDotDot:
            case BorderStyle2.MediumDashDotDot:
                return StringPool.Lookup(-187972955);
            case BorderStyle2.SlantedDashDot:
                return StringPool.Lookup(-187973063);
            default:
            case BorderStyle2.None:
                return string.Empty;
        }
    }
}
