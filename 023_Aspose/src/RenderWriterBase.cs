/// <summary>
/// Base for writers that emit pixel runs. Subclasses supply three primitive run writers, and the
/// virtual helpers build repeated runs, edge-padded runs and masked rows from them. Create picks
/// the concrete writer from the command's runtime type. An enabled flag, true by default, is read
/// and set through the IsEnabled pair.
/// </summary>
internal abstract class RenderWriterBase
{
    public abstract void WriteRun(int x, int y, int width);

    public abstract void WriteRunWithMask(int x, int y, byte[] mask, short[] skips);

    public abstract void WritePaddedRun(int x, int y, int length, byte value);

    private bool enabled = true;


    protected RenderWriterBase()
    {
    }


    public virtual bool IsEnabled()
    {
        return enabled;
    }

    public virtual void IsEnabled(bool value)
    {
        enabled = value;
    }

    public static RenderWriterBase Create(GraphicsCommandBase command, LayerState state, LayoutStyle style)
    {
        // A missing layer state is replaced by a fresh one, so the brush request below never gets
        // null.
        if (state == null)
        {
            state = new LayerState();
        }

        if (command is ShapeCommand)
        {
            return new ShapeRenderWriter(command as ShapeCommand, style);
        }

        // With a brush in the style, an encoded writer is built from the code table the brush
        // generates, wrapped with the modifier first when one exists; a null table throws, and
        // without a brush a plain bitmap writer is used.
        if (command is Bitmap3)
        {
            Brush2 brush = style.GetBrush();
            BrushModifier modifier = style.GetModifier();
            if (brush != null)
            {
                if (modifier != null)
                {
                    brush = new CompositeBrush(brush, modifier);
                }

                var request = new Brush2.Request(command, style, state);
                var codeTable = brush.Generate(request);

                if (codeTable == null)
                {
                    throw new System.NotImplementedException();
                }

                return new EncodedBitmapRenderWriter(command as Bitmap3, style, codeTable);
            }

            return new BitmapRenderWriter(command as Bitmap3, style);
        }

        if (command is LayoutTemplate)
        {
            return new LayoutRenderWriter(command as LayoutTemplate, style);
        }

        // Any command type not matched above ends here with an argument error.
        throw new System.ArgumentException(ResourceStrings.GetString(-1405786231));
    }

    public virtual void WriteRepeated(int x, int y, int width, int count)
    {
        // Writes count runs of the same x and width on consecutive rows; e.g. y 5, count 3 gives
        // rows 5, 6 and 7, and zero or negative count writes nothing.
        while (--count >= 0)
        {
            WriteRun(x, y++, width);
        }
    }

    public virtual void WriteEdges(int x, int y, int width, int length, byte leading, byte trailing)
    {
        // The leading run is at x and the trailing run one column after the middle block; e.g. x
        // 10, width 4 puts the leading run at 10 and the trailing one at 15, or at 11 when width
        // is not positive.
        WritePaddedRun(x++, y, length, leading);

        if (width > 0)
        {
            WriteRepeated(x, y, width, length);
            x += width;
        }

        WritePaddedRun(x, y, length, trailing);
    }

    public virtual void WriteRows(PixelSource source, ref BoundsValue bounds)
    {
        // One skip of 1 per pixel plus a final 0 that stops the scan in SumSkips; e.g. width 3
        // gives {1, 1, 1, 0}.
        var skips = new short[bounds.Width() + 1];

        for (int i = 0; i < skips.Length - 1; i++)
        {
            skips[i] = 1;
        }

        var row = new byte[skips.Length - 1];

        int height = bounds.Height();
        int y = bounds.Top;

        while (--height >= 0)
        {
            // The source's first row maps to bounds.Top, and each copy takes Width bytes starting
            // (y - Top) * Stride into the pixel array.
            System.Array.Copy(source.Pixels(), (y - bounds.Top) * source.Stride(), row, 0, row.Length);
            WriteRunWithMask(bounds.Left, y, row, skips);
            ++y;
        }
    }

    protected static int SumSkips(short[] skips)
    {
        var total = 0;
        var index = 0;

        // Walks the table by each entry's own value, adding it to the total until it reaches a
        // zero, which must be reachable this way; e.g. {2, 5, 1, 0} visits indices 0, 2 and 3 and
        // returns 3.
        while (true)
        {
            var skip = skips[index];
            if (skip == 0)
            {
                break;
            }

            total += skip;
            index += skip;
        }

        return total;
    }
}
