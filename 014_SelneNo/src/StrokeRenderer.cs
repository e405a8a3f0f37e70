/*
 * Writes stroke and fill state and image-drawing operators to an encoded content stream, going
 * through the context's state writer for graphics state and through the resource registry for
 * patterns and image or form objects, which are referenced by label. DrawStroke sets color, width,
 * cap, join, miter limit and dash in that order, turning GDI+ caps, joins and dash styles into
 * integer codes and dash arrays scaled by the pen width. Each DrawImage variant saves state, maps
 * the unit square onto the target bounds with an optional vertical flip, draws the object and
 * restores state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class StrokeRenderer
{
    private readonly RenderContext2 context;
    private readonly EncodedStreamWriter writer;
    private readonly ResourceRegistry resources;
    /// <summary>
    /// Shared read-only base patterns in units of pen width; BuildDashPattern clones them before
    /// scaling so these arrays keep their values.
    /// </summary>
    private static readonly float[] emptyPattern;
    private static readonly float[] dashPattern;
    private static readonly float[] dotPattern;
    private static readonly float[] dashDotPattern;
    private static readonly float[] dashDotDotPattern;

    internal StrokeRenderer(RenderContext2 context, ResourceRegistry resources, EncodedStreamWriter writer)
    {
        this.context = context;
        this.resources = resources;
        this.writer = writer;
    }

    static StrokeRenderer()
    {
        emptyPattern = new float[0];
        dashPattern = new float[] { 3f, 1f };
        dotPattern = new float[] { 1f, 1f };
        dashDotPattern = new float[] { 3f, 1f, 1f, 1f };
        dashDotDotPattern = new float[] { 3f, 1f, 1f, 1f, 1f, 1f };
    }

    /// <summary>
    /// Sets the stroke color by calling FillShape with stroke true and no transform; a dash cap is
    /// only used when neither start nor end cap gave a code, and the dash array is extended
    /// whenever a cap of either kind is drawn.
    /// </summary>
    internal void DrawStroke(StrokeStyle style)
    {
        FillShape(style.GetBrush(), true, null);
        context.GetStateWriter().SetLineWidth(style.GetWidth(), writer);
        int capCode = GetLineCapCode(style);
        context.GetStateWriter().SetLineCap(capCode, writer);
        int joinCode = GetLineJoinCode(style);
        context.GetStateWriter().SetLineJoin(joinCode, writer);
        // The miter limit is written only for MiterClipped, the one join that reaches this call
        // with a limit.
        if (style.GetLineJoin() == LineJoin.MiterClipped)
        {
            context.GetStateWriter().SetMiterLimit(style.GetMiterLimit(), writer);
        }
        if (style.GetDashStyle() != DashStyle.Solid)
        {
            int dashCapCode = 0;
            if (capCode == 0)
            {
                dashCapCode = GetDashCapCode(style);
                context.GetStateWriter().SetLineCap(dashCapCode, writer);
            }
            WriteDashPattern(BuildDashPattern(style, capCode != 0 || dashCapCode != 0), style.GetDashOffset(), writer);
        }
    }

    private static void WriteDashPattern(float[] pattern, float offset, EncodedStreamWriter output)
    {
        output.WriteFloats(pattern);
        output.WriteString(StringDecoder.DecodeString(312691584));
        output.WriteString(ActionTarget.FormatNumber(offset));
        output.WriteString(StringDecoder.DecodeString(312803633));
    }

    internal void FillShape(BrushDescriptor brush, bool stroke, TransformMatrix transform)
    {
        // A solid brush sets a color directly; any other brush is registered as a pattern, the
        // color space is switched, and the pattern label is written with the stroke or fill
        // operator chosen by the stroke flag.
        if (brush.GetBrushType() == BrushTypeInternal.SolidBrush)
        {
            SetSolidColor((SolidFill)brush, stroke);
            return;
        }
        PatternBase pattern = resources.GetPattern(brush, transform);
        context.GetStateWriter().SetColorSpace(ModeDescriptor.GetEmpty(), stroke, writer);
        writer.WriteLineValueFormat(StringDecoder.DecodeString(312803728), pattern.GetLabel(), stroke ? StringDecoder.DecodeString(312803549) : StringDecoder.DecodeString(312803527));
    }

    private void SetSolidColor(SolidFill fill, bool stroke)
    {
        ArgbColor color = fill.GetColor();
        // When the output can't show transparency, a color with alpha under 255 is blended with
        // the color whose four components are all 255.
        if (context.IsTransparencyUnsupported() && fill.GetColor().GetAlpha() < 255)
        {
            color = ArgbColor.Blend(color, new ArgbColor(255, 255, 255, 255));
        }
        context.GetStateWriter().SetColor(color, stroke, writer);
    }

    internal void DrawImage(byte[] data, CropSettings crop, RectangleF bounds, ColorRange colorRange, bool flip, PictureShape picture)
    {
        context.GetStateWriter().SaveState(writer);
        TransformMatrix matrix;
        if (flip)
        {
            // Flipping negates the height and moves the origin to the bottom edge: bounds (10, 20,
            // 100, 50) give (100, 0, 0, -50, 10, 70), so unit y 0 maps to 70 and y 1 maps to 20.
            matrix = new TransformMatrix(bounds.Width, 0f, 0f, -bounds.Height, bounds.X, bounds.Y + bounds.Height);
        }
        else
        {
            matrix = new TransformMatrix(bounds.Width, 0f, 0f, bounds.Height, bounds.X, bounds.Y);
        }
        context.GetStateWriter().ConcatMatrix(matrix, writer);
        RasterImage2 image = resources.GetStreamXObject(data, crop, colorRange, picture);
        writer.WriteLineValue(StringDecoder.DecodeString(312803539), image.GetLabel());
        context.GetStateWriter().RestoreState(writer);
    }

    /// <summary>
    /// Same steps as the single-array overload; only the registry call changes, taking the data as
    /// an array of byte arrays.
    /// </summary>
    internal void DrawImage(byte[][] data, CropSettings crop, RectangleF bounds, ColorRange colorRange, bool flip, PictureShape picture)
    {
        context.GetStateWriter().SaveState(writer);
        TransformMatrix matrix;
        if (flip)
        {
            matrix = new TransformMatrix(bounds.Width, 0f, 0f, -bounds.Height, bounds.X, bounds.Y + bounds.Height);
        }
        else
        {
            matrix = new TransformMatrix(bounds.Width, 0f, 0f, bounds.Height, bounds.X, bounds.Y);
        }
        context.GetStateWriter().ConcatMatrix(matrix, writer);
        RasterImage2 image = resources.GetStreamXObject(data, crop, colorRange, picture);
        writer.WriteLineValue(StringDecoder.DecodeString(312803539), image.GetLabel());
        context.GetStateWriter().RestoreState(writer);
    }

    /// <summary>
    /// Uses GetImageXObject with an ImageSource instead of raw bytes; the matrix and state handling
    /// are the same as in the other overloads.
    /// </summary>
    internal void DrawImage(ImageSource source, CropSettings crop, RectangleF bounds, ColorRange colorRange, bool flip, PictureShape picture)
    {
        context.GetStateWriter().SaveState(writer);
        TransformMatrix matrix;
        if (flip)
        {
            matrix = new TransformMatrix(bounds.Width, 0f, 0f, -bounds.Height, bounds.X, bounds.Y + bounds.Height);
        }
        else
        {
            matrix = new TransformMatrix(bounds.Width, 0f, 0f, bounds.Height, bounds.X, bounds.Y);
        }
        context.GetStateWriter().ConcatMatrix(matrix, writer);
        RasterImage2 image = resources.GetImageXObject(source, crop, colorRange, picture);
        writer.WriteLineValue(StringDecoder.DecodeString(312803539), image.GetLabel());
        context.GetStateWriter().RestoreState(writer);
    }

    internal void DrawImageFromStreams(int id, Size size, SizeF scale, Action<Stream> writeContent, Action<Stream> writeResources)
    {
        context.GetStateWriter().SaveState(writer);
        // Scales by scale and always flips vertically about its height, placing the form at the
        // origin with its top at scale.Height.
        TransformMatrix matrix = new TransformMatrix(scale.Width, 0f, 0f, -scale.Height, 0f, scale.Height);
        context.GetStateWriter().ConcatMatrix(matrix, writer);
        // The registry builds or reuses the form for this id, filling its content and resources
        // through the two callbacks.
        ThumbnailMetadataWriter form = resources.GetFormXObject(id, size, writeContent, writeResources);
        writer.WriteLineValue(StringDecoder.DecodeString(312803539), form.GetLabel());
        context.GetStateWriter().RestoreState(writer);
    }

    /// <summary>
    /// The start cap is checked first and decides the result when it is Square (2) or Round (1);
    /// otherwise the end cap is checked the same way. Start Flat with end Round gives 1, and start
    /// Round with end Square also gives 1.
    /// </summary>
    private static int GetLineCapCode(StrokeStyle style)
    {
        LineCap cap = style.GetStartCap();
        if (cap != LineCap.Square)
        {
            if (cap == LineCap.Round)
            {
                return 1;
            }
        }
        else
        {
            return 2;
        }
        cap = style.GetEndCap();
        if (cap != LineCap.Square)
        {
            if (cap == LineCap.Round)
            {
                return 1;
            }
        }
        else
        {
            return 2;
        }
        return 0;
    }

    /// <summary>
    /// Bevel gives 2, Round gives 1, and every other join gives 0.
    /// </summary>
    private static int GetLineJoinCode(StrokeStyle style)
    {
        LineJoin lineJoin = style.GetLineJoin();
        if (lineJoin != LineJoin.Bevel)
        {
            if (lineJoin == LineJoin.Round)
            {
                return 1;
            }
        }
        else
        {
            return 2;
        }
        return 0;
    }

    /// <summary>
    /// Only a Round dash cap gives a nonzero code; every other dash cap gives 0.
    /// </summary>
    private static int GetDashCapCode(StrokeStyle style)
    {
        if (style.GetDashCap() != DashCap.Round)
        {
            return 0;
        }
        return 1;
    }

    private static float[] BuildDashPattern(StrokeStyle style, bool extend)
    {
        DashStyle dashStyle = style.GetDashStyle();
        float[] pattern;
        switch (dashStyle)
        {
            case DashStyle.Solid:
                pattern = emptyPattern;
                break;
            case DashStyle.Dash:
                pattern = dashPattern;
                break;
            case DashStyle.Dot:
                pattern = dotPattern;
                break;
            case DashStyle.DashDot:
                pattern = dashDotPattern;
                break;
            case DashStyle.DashDotDot:
                pattern = dashDotDotPattern;
                break;
            case DashStyle.Custom:
                pattern = style.GetDashPattern();
                break;
            default:
                throw new InvalidOperationException(StringDecoder.DecodeString(312607490));
        }
        // Copying keeps the shared static arrays and the style's custom array unchanged by the
        // in-place scaling that follows.
        float[] result = (float[])pattern.Clone();
        ScaleDashPattern(style, result, extend);
        return result;
    }

    /// <summary>
    /// Multiplies every entry by the pen width, taken as at least 1; when extend is set, each dash
    /// (even index) first loses 1 and each gap (odd index) gains 1, so every dash-and-gap period
    /// keeps its length while leaving room for the caps drawn at the dash ends. Dash {3, 1} at
    /// width 2 gives {4, 4} when extended and {6, 2} when not.
    /// </summary>
    private static void ScaleDashPattern(StrokeStyle style, float[] pattern, bool extend)
    {
        float width = Math.Max(style.GetWidth(), 1f);
        for (int i = 0; i < pattern.Length; i++)
        {
            if (DataHelper.IsEven(i))
            {
                float dash = pattern[i];
                if (extend)
                {
                    dash -= 1f;
                }
                pattern[i] = dash * width;
            }
            else
            {
                float gap = pattern[i];
                if (extend)
                {
                    gap += 1f;
                }
                pattern[i] = gap * width;
            }
        }
    }
}
