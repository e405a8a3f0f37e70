/*
 * Base for pixel writers: subclasses supply WritePixel, WriteIndexedRow and WriteSingle, and the
 * virtual helpers here build repeated writes, spans and whole-rectangle copies on top of those
 * three. CreateRenderer is the factory. It chooses the concrete writer from the codec's runtime
 * type and, for PixelRaster, from whether the layout supplies a color-table filter.
 */
using System;

internal abstract class FrameRenderer
{
    private bool enabled = true;

    protected FrameRenderer()
    {
    }

    public abstract void WritePixel(int x, int y, int value);

    public abstract void WriteIndexedRow(int x, int y, byte[] indices, short[] runs);

    public abstract void WriteSingle(int x, int y, int value, byte coverage);

    public virtual bool GetEnabled()
    {
        return this.enabled;
    }

    public virtual void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    public static FrameRenderer CreateRenderer(RasterCodec2 codec, AffineMatrix3 matrix, TextLayout3 layout)
    {
        // A null matrix is replaced by a default AffineMatrix3, so the filter input below always
        // gets one.
        if (matrix == null)
        {
            matrix = new AffineMatrix3();
        }

        // The type checks run in this order and the first match wins; a codec of none of the three
        // types ends in ArgumentException.
        if (codec is Bgra32Bitmap)
        {
            return new PaletteFillRenderer(codec as Bgra32Bitmap, layout);
        }

        if (codec is PixelRaster)
        {
            ColorTableFilterBase filter = layout.GetTabStops();
            BufferTransform transform = layout.GetFontCollection();
            if (filter != null)
            {
                // When the layout also supplies a font collection, the filter is wrapped in an
                // ObservingTransform together with that collection before it is applied.
                if (transform != null)
                {
                    filter = new ObservingTransform(filter, transform);
                }

                ColorTableFilterBase.ColorTableFilterInput input = new ColorTableFilterBase.ColorTableFilterInput(codec, layout, matrix);
                ColorTableFilterBase.ColorTableFilterResult result = filter.Apply(input);
                // A filter that yields no result for this codec, layout and matrix makes the whole
                // call fail with NotSupportedException instead of falling back to the solid
                // renderer.
                if (result == null)
                {
                    throw new NotSupportedException();
                }

                return new BlendingSpanWriter(codec as PixelRaster, layout, result);
            }

            return new SolidScanlineRenderer(codec as PixelRaster, layout);
        }

        if (codec is PaddedRasterBuffer)
        {
            return new MaskedRowWriter(codec as PaddedRasterBuffer, layout);
        }

        throw new ArgumentException(ResourceStrings2.GetString(-922958018));
    }

    public virtual void WriteRepeated(int x, int y, int value, int count)
    {
        // Writes count pixels down one column: x stays fixed and y rises by one each time, so
        // count 3 at (5,2) writes (5,2), (5,3) and (5,4). A zero or negative count writes nothing.
        while (--count >= 0)
        {
            this.WritePixel(x, y++, value);
        }
    }

    public virtual void WriteSpan(int x, int y, int length, int value, byte startCoverage, byte endCoverage)
    {
        // The first end pixel takes startCoverage at x. For x=10 and length 3, the middle part
        // begins at 11 and the closing pixel lands at 14 with endCoverage. Both end pixels are
        // written even when length is zero, at x and x+1.
        this.WriteSingle(x++, y, value, startCoverage);
        if (length > 0)
        {
            this.WriteRepeated(x, y, length, value);
            x += length;
        }

        this.WriteSingle(x, y, value, endCoverage);
    }

    public virtual void ReadRows(ClipSource source, ref IntRect rect)
    {
        // Each pixel is its own run of length 1, and the extra last entry stays 0 to end the run
        // list, as SumUntilZero expects; for width 4 the runs are {1,1,1,1,0}.
        short[] runs = new short[rect.GetWidth() + 1];
        byte[] row = new byte[runs.Length - 1];
        for (int i = 0; i < runs.Length - 1; i++)
        {
            runs[i] = 1;
        }

        int remaining = rect.GetHeight();
        int y = rect.Top;
        while (--remaining >= 0)
        {
            // Source rows are read in stride-sized steps from the start of the source buffer,
            // while output rows start at rect.Top; only the first width bytes of each source row
            // are copied.
            Array.Copy(source.GetBuffer(), (y - rect.Top) * source.GetStride(), row, 0, row.Length);
            this.WriteIndexedRow(rect.Left, y, row, runs);
            y++;
        }
    }

    protected static int SumUntilZero(short[] runs)
    {
        int sum = 0;
        int index = 0;
        // Each entry gives a run length, and the next run starts that many entries later, so
        // {2,x,3,x,x,0} sums 2+3 = 5 and skips the x entries. The array must contain a reachable
        // 0, or the index runs past its end.
        while (true)
        {
            int run = runs[index];
            if (run == 0)
            {
                break;
            }

            sum += run;
            index += run;
        }

        return sum;
    }
}
