/*
 * Appends page drawing operators to a ContentBlock. This covers stroke settings (width, caps,
 * join, miter limit and dash pattern), solid or pattern colors for fill or stroke, and image
 * placement through form or image resources. Patterns, forms and images are obtained from the
 * shared resource registry, and the content receives only references to them. Dash patterns start
 * from base arrays in units of line width, are copied, and are then scaled per stroke.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed class StrokeRenderer
{
    private readonly RenderContext3 context;
    private readonly ContentBlock content;
    private readonly PageResourceRegistry resources;

    internal StrokeRenderer(RenderContext3 context, PageResourceRegistry resources, ContentBlock content)
    {
        this.context = context;
        this.resources = resources;
        this.content = content;
    }

    /// <summary>
    /// The base patterns list alternating segment lengths. They are never modified, because
    /// GetDashPattern scales a clone of them.
    /// </summary>
    private static readonly float[] SolidPattern = new float[0];
    private static readonly float[] DashPattern = new float[]
                                              {
                                                  3f, 
                                                  1f
                                              };

    private static readonly float[] DotPattern = new float[]
                                              {
                                                  1f, 
                                                  1f
                                              };

    private static readonly float[] DashDotPattern = new float[]
                                              {
                                                  3f, 
                                                  1f, 
                                                  1f, 
                                                  1f
                                              };

    private static readonly float[] DashDotDotPattern = new float[]
                                              {
                                                  3f, 
                                                  1f, 
                                                  1f, 
                                                  1f, 
                                                  1f, 
                                                  1f
                                              };

    internal void DrawStroke(StrokeStyle style)
    {
        // The stroke writes its color through DrawBrushPath with true as the fill argument. It
        // then writes width, cap and join, in that order.
        this.DrawBrushPath(style.Brush, true, null);
        this.context.GetFillHelper().qrz(style.Width, this.content);
        int capCode = GetLineCapCode(style);
        this.context.GetFillHelper().qry(capCode, this.content);
        int joinCode = GetLineJoinCode(style);
        this.context.GetFillHelper().qrz(joinCode, this.content);
        // A miter limit is written only for the MiterClipped join.
        if (style.LineJoin == LineJoin.MiterClipped)
        {
            this.context.GetFillHelper().qsa(style.MiterLimit, this.content);
        }

        if (style.DashStyle != DashStyle.Solid)
        {
            // When both caps are flat, the dash cap may still select round cap code 1. The pattern
            // is then adjusted whenever the effective cap code is non-zero.
            int dashCapCode = 0;
            if (capCode == 0)
            {
                dashCapCode = GetDashCapCode(style);
                this.context.GetFillHelper().qry(dashCapCode, this.content);
            }

            float[] pattern = GetDashPattern(style, capCode != 0 || dashCapCode != 0);
            WriteDashPattern(pattern, style.DashOffset, this.content);
        }
    }

    private static void WriteDashPattern(float[] pattern, float offset, ContentBlock target)
    {
        // The pattern array is appended first, then a fixed token, the formatted offset and a
        // closing token, in that order.
        target.acqv(pattern);
        target.acqv(StringTable.DecodeString(2109491798));
        target.acqv(PdfWriter.FormatFloat(offset));
        target.acqv(StringTable.DecodeString(2109713123));
    }

    internal void DrawBrushPath(BrushBase brush, bool fill, AffineMatrix2 transform)
    {
        BrushKind kind = brush.GetBrushType();
        // A solid brush sets the color directly. Every other brush type goes through a pattern
        // resource that the registry creates or reuses for this brush and transform.
        if (kind == BrushKind.Solid)
        {
            this.ApplySolidBrush((SolidFillBrush)brush, fill);
            return;
        }

        GradientBrushBase pattern = this.resources.GetOrCreatePattern(brush, transform);
        this.context.GetFillHelper().qrx(ChannelFormat.GetUnknown(), fill, this.content);
        // The fill flag chooses which of two operator strings follows the pattern name.
        this.content.acqw(StringTable.DecodeString(2109713273), pattern.udb(), fill ? StringTable.DecodeString(2109490010) : StringTable.DecodeString(2109489984));
    }

    private void ApplySolidBrush(SolidFillBrush brush, bool fill)
    {
        RgbColor color = brush.GetBrush();
        // In plain mode, a color whose aufg value is below 255 is combined through ahfv with
        // opaque white.
        if (this.context.IsPlainMode() && brush.GetBrush().aufg() < 255)
        {
            color = RgbColor.ahfv(color, new RgbColor(255, 255, 255, 255));
        }

        this.context.GetFillHelper().qrx(color, fill, this.content);
    }

    internal void DrawImageData(byte[] data, RelativeBounds bounds, System.Drawing.RectangleF rectangle, ColorRange range, bool flip, RasterNode node)
    {
        // The single-argument qrx and qry calls bracket the matrix and the placement of the image.
        this.context.GetFillHelper().qrx(this.content);
        AffineMatrix2 matrix;
        if (flip)
        {
            // Flipping uses a negative y scale shifted by the height, so the image still fills the
            // same rectangle. For rectangle (10, 20, 100, 50), the matrix is (100, 0, 0, -50, 10,
            // 70), which maps unit y 0 to 70 and y 1 to 20.
            matrix = new AffineMatrix2(rectangle.Width, 0f, 0f, -rectangle.Height, rectangle.X, rectangle.Y + rectangle.Height);
        }
        else
        {
            matrix = new AffineMatrix2(rectangle.Width, 0f, 0f, rectangle.Height, rectangle.X, rectangle.Y);
        }

        this.context.GetFillHelper().qrx(matrix, this.content);
        CompressedLayerData form = this.resources.GetOrCreateForm(data, bounds, range, node);
        this.content.acqw(StringTable.DecodeString(2109713129), form.udb());
        this.context.GetFillHelper().qry(this.content);
    }

    internal void DrawStreamImage(int id, System.Drawing.Size size, System.Drawing.SizeF displaySize, Action<System.IO.Stream> writeData, Action<System.IO.Stream> writeMask)
    {
        this.context.GetFillHelper().qrx(this.content);
        // Stream images are always flipped and placed at the origin. For example, a display size
        // of 200 by 100 gives the matrix (200, 0, 0, -100, 0, 100).
        AffineMatrix2 matrix = new AffineMatrix2(displaySize.Width, 0f, 0f, -displaySize.Height, 0f, displaySize.Height);
        this.context.GetFillHelper().qrx(matrix, this.content);
        ImageMetadataWriter imageResource = this.resources.GetOrCreateImage(id, size, writeData, writeMask);
        this.content.acqw(StringTable.DecodeString(2109713129), imageResource.udb());
        this.context.GetFillHelper().qry(this.content);
    }

    private static int GetLineCapCode(StrokeStyle style)
    {
        // The start cap wins, and the end cap counts only when the start cap is neither round nor
        // square. A flat start with a square end gives 2.
        LineCap startCap = style.StartCap;
        switch (startCap)
        {
            case LineCap.Round:
                return 1;
            case LineCap.Square:
                return 2;
            default:
                switch (style.EndCap)
                {
                    case LineCap.Round:
                        return 1;
                    case LineCap.Square:
                        return 2;
                    default:
                        return 0;
                }
        }
    }

    private static int GetLineJoinCode(StrokeStyle style)
    {
        // Round gives 1 and Bevel gives 2. Every other join, including the miter variants, gives
        // 0.
        switch (style.LineJoin)
        {
            case LineJoin.Round:
                return 1;
            case LineJoin.Bevel:
                return 2;
            default:
                return 0;
        }
    }

    private static int GetDashCapCode(StrokeStyle style)
    {
        DashCap dashCap = style.CapStyle;
        if (dashCap == DashCap.Round)
        {
            return 1;
        }

        return 0;
    }

    private static float[] GetDashPattern(StrokeStyle style, bool roundedCaps)
    {
        DashStyle dashStyle = style.DashStyle;
        float[] pattern;
        switch (dashStyle)
        {
            case DashStyle.Solid:
                pattern = SolidPattern;
                break;
            case DashStyle.Dash:
                pattern = DashPattern;
                break;
            case DashStyle.Dot:
                pattern = DotPattern;
                break;
            case DashStyle.DashDot:
                pattern = DashDotPattern;
                break;
            case DashStyle.DashDotDot:
                pattern = DashDotDotPattern;
                break;
            case DashStyle.Custom:
                pattern = style.DashPattern;
                break;
            default:
                throw new InvalidOperationException(StringTable.DecodeString(2109498830));
        }

        // The clone keeps scaling from altering the shared static arrays or the style's own custom
        // pattern.
        float[] result = (float[])pattern.Clone();
        ScaleDashPattern(style, result, roundedCaps);
        return result;
    }

    private static void ScaleDashPattern(StrokeStyle style, float[] pattern, bool roundedCaps)
    {
        // The scale never drops below 1, so widths under 1 still use the base units. With
        // roundedCaps set, entries where aiae(i) holds get 1 added and the others get 1
        // subtracted, and both are then multiplied by the scale. At width 2, an entry of 3 in the
        // subtracting branch becomes 4, and an entry of 1 in the adding branch also becomes 4.
        float scale = Math.Max(style.Width, 1f);
        for (int i = 0; i < pattern.Length; i++)
        {
            if (StringUtil.aiae((long)i))
            {
                float gap = pattern[i];
                if (roundedCaps)
                {
                    gap += 1f;
                }

                pattern[i] = gap * scale;
            }
            else
            {
                float dash = pattern[i];
                if (roundedCaps)
                {
                    dash -= 1f;
                }

                pattern[i] = dash * scale;
            }
        }
    }
}
