/// <summary>
/// Keeps a shadow copy of the graphics state while writing content operators to a ContentBlock, so
/// each setter writes its operator only when the value changes. Stroke values live in the Start
/// slots of a GradientSettings and fill values in its End slots, with GetStops() holding the
/// accumulated transform used by TransformPoint and TransformRectangle. SaveState and RestoreState
/// pair q and Q with a stack of cloned states, so the cache matches the restored state. ResetState
/// must run first, because every other method reads state.
/// </summary>
internal sealed class RenderStateTracker
{
    private bool transparencyUsed;

    private readonly RenderContext3 context;

    private GradientSettings state;

    /// <summary>
    /// RestoreState pops from here, so a Q without a matching q throws InvalidOperationException on
    /// the empty stack.
    /// </summary>
    private readonly System.Collections.Stack stateStack = new System.Collections.Stack();

    internal RenderStateTracker(RenderContext3 context)
    {
        this.context = context;
    }

    internal void ResetState()
    {
        state = new GradientSettings();
    }

    internal void SaveState(ContentBlock content)
    {
        content.acqx("q");
        stateStack.Push(state.Clone());
    }

    internal void RestoreState(ContentBlock content)
    {
        content.acqx("Q");
        state = (GradientSettings) stateStack.Pop();
    }

    /// <summary>
    /// When PdfWriter.ComputeChunkCount reports more than one chunk for aveb() and avec(), those
    /// two components are split into equal steps, each written as its own cm, followed by one cm
    /// with the four remaining components and zero offsets. Values 3000 and 0 with a count of 3
    /// give three steps of 1000 and 0.
    /// </summary>
    internal void ApplyTransformTiles(AffineMatrix2 matrix, ContentBlock content)
    {
        int chunkCount = matrix != null ? PdfWriter.ComputeChunkCount(matrix.aveb(), matrix.avec()) : 0;
        if (chunkCount > 1)
        {
            var step = new AffineMatrix2();
            if (matrix != null)
            {
                step.alrz(matrix.aveb() / (float) chunkCount, matrix.avec() / (float) chunkCount);
                for (var i = 0; i < chunkCount; i++)
                    ApplyTransform(step, content);
                var linear = new AffineMatrix2(matrix.avdu(), matrix.avdx(), matrix.avdz(), matrix.avea(), 0f, 0f);
                ApplyTransform(linear, content);
            }
        }
        else
        {
            ApplyTransform(matrix, content);
        }
    }

    /// <summary>
    /// Prepending the same matrix to the tracked transform keeps TransformPoint and
    /// TransformRectangle in step with what was written.
    /// </summary>
    private void ApplyTransform(AffineMatrix2 matrix, ContentBlock content)
    {
        content.acqv(matrix, "cm");
        state.GetStops().alry(matrix, System.Drawing.Drawing2D.MatrixOrder.Prepend);
    }

    /// <summary>
    /// The check is per side, so an equal stroke format does not suppress a fill change; the
    /// operator is CS for stroke and cs for fill.
    /// </summary>
    internal void SetPaint(ChannelFormat format, bool stroke, ContentBlock content)
    {
        if (stroke)
        {
            if (format == state.GetStartColor())
            {
                return;
            }

            state.SetStartColor(format);
        }
        else
        {
            if (format == state.GetEndColor())
            {
                return;
            }

            state.SetEndColor(format);
        }

        content.acqw("cs", format.GetName(), stroke ? "CS" : "cs");
    }

    /// <summary>
    /// Skips only when that side already uses the RGB format with an equal color, which also skips
    /// the alpha handling. Alpha below 255 stores alpha/255 for that side (128 gives about 0.502)
    /// and writes a gs carrying both sides' opacities. An opaque color while either side is still
    /// translucent resets this side to 1 and rewrites gs, so the old value does not linger.
    /// </summary>
    internal void SetGradientPaint(RgbColor color, bool stroke, ContentBlock content)
    {
        if (stroke)
        {
            if ((state.GetStartColor() == ChannelFormat.GetRgb()) && (color == state.GetStartSpread()))
            {
                return;
            }

            state.SetStartColor(ChannelFormat.GetRgb());
            state.SetStartSpread(color);
        }
        else
        {
            if ((state.GetEndColor() == ChannelFormat.GetRgb()) && (color == state.GetEndSpread()))
            {
                return;
            }

            state.SetEndColor(ChannelFormat.GetRgb());
            state.SetEndSpread(color);
        }

        if (color.aufg() < 255)
        {
            TransparencyState transparency = context.GetHeader().abip();
            var alpha = color.aufg()/255f;
            if (stroke)
                state.SetStartOpacity(alpha);
            else
                state.SetEndOpacity(alpha);
            transparency.SetFillAlpha(state.GetEndOpacity());
            transparency.SetStrokeAlpha(state.GetStartOpacity());
            ApplyTransparency(transparency, content);
            transparencyUsed = true;
        }
        else if (RequiresLayer())
        {
            TransparencyState opaque = context.GetHeader().abip();
            if (stroke)
                state.SetStartOpacity(1f);
            else
                state.SetEndOpacity(1f);
            opaque.SetFillAlpha(state.GetEndOpacity());
            opaque.SetStrokeAlpha(state.GetStartOpacity());
            ApplyTransparency(opaque, content);
        }

        content.acqw("scn", PdfWriter.ColorToString(color), stroke ? "SCN" : "scn");
    }

    /// <summary>
    /// Like the setters below, caches one value and writes its operator only on change; floats are
    /// compared exactly.
    /// </summary>
    internal void SetOpacity(float value, ContentBlock content)
    {
        if (value == state.GetAngle())
        {
            return;
        }

        state.SetAngle(value);
        content.acqw("w", PdfWriter.FormatFloat(value));
    }

    /// <summary>
    /// Both font and size must match to skip; a change in either rewrites Tf with font.udb() and
    /// the size.
    /// </summary>
    internal void SetFont(FontDescriptorBase font, float size, ContentBlock content)
    {
        if ((font == state.GetTransform()) && (size == state.GetScale()))
        {
            return;
        }

        state.SetTransform(font);
        state.SetScale(size);
        content.acqw("Tf", font.udb(), PdfWriter.FormatFloat(size));
    }

    internal void SetStrokeStyle(int value, ContentBlock content)
    {
        if (value == state.GetRepeat())
        {
            return;
        }

        state.SetRepeat(value);
        content.acqw("J", ValueConverter2.IntToInvariantString(value));
    }

    internal void SetLineWidth(float value, ContentBlock content)
    {
        if (value == state.GetOffset())
        {
            return;
        }

        state.SetOffset(value);
        content.acqw("O", PdfWriter.FormatFloat(value));
    }

    internal void SetMiterLimit(float value, ContentBlock content)
    {
        if (value == state.GetContrast())
        {
            return;
        }

        state.SetContrast(value);
        content.acqw("M", PdfWriter.FormatFloat(value));
    }

    internal void SetTextAlignment(int value, ContentBlock content)
    {
        if (value == state.GetSteps())
        {
            return;
        }

        state.SetSteps(value);
        content.acqw("j", ValueConverter2.IntToInvariantString(value));
    }

    internal void SetRenderingMode(int value, ContentBlock content)
    {
        if (value == state.GetSeed())
        {
            return;
        }

        state.SetSeed(value);
        content.acqw("ML", ValueConverter2.IntToInvariantString(value));
    }

    internal void SetFlatness(float value, ContentBlock content)
    {
        if (value == state.GetSmoothness())
        {
            return;
        }

        state.SetSmoothness(value);
        content.acqw("i", PdfWriter.FormatFloat(value));
    }

    private static void ApplyTransparency(TransparencyState transparency, ContentBlock content)
    {
        content.acqw("gs", transparency.udb());
    }

    /// <summary>
    /// Only the Left-Top and Right-Bottom corners are mapped; the result is the axis-aligned box
    /// those two points span, with width and height made non-negative.
    /// </summary>
    internal System.Drawing.RectangleF TransformRectangle(System.Drawing.RectangleF rectangle)
    {
        var points = new System.Drawing.PointF[2]
        {
            new System.Drawing.PointF(rectangle.Left, rectangle.Top),
            new System.Drawing.PointF(rectangle.Right, rectangle.Bottom)
        };
        state.GetStops()
            .alry(points);
        System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(
            System.Math.Min(points[0].X, points[1].X),
            System.Math.Min(points[0].Y, points[1].Y),
            System.Math.Abs(points[0].X - points[1].X),
            System.Math.Abs(points[0].Y - points[1].Y));
        return bounds;
    }

    /// <summary>
    /// Wrapped in a one-element array because alry maps points in place.
    /// </summary>
    internal System.Drawing.PointF TransformPoint(System.Drawing.PointF point)
    {
        var points = new System.Drawing.PointF[1]
        {
            point
        };
        state.GetStops()
            .alry(points);
        return points[0];
    }

    /// <summary>
    /// Returns the live object, not a copy, so changes made through it alter the cache without
    /// writing operators.
    /// </summary>
    internal GradientSettings GetGraphicsState()
    {
        return state;
    }

    /// <summary>
    /// transparencyUsed is only ever set to true, and ResetState does not clear it.
    /// </summary>
    internal bool IsRedrawNeeded()
    {
        return transparencyUsed;
    }

    internal bool RequiresLayer()
    {
        return (state.GetStartOpacity() < 1f) || (state.GetEndOpacity() < 1f);
    }
}
