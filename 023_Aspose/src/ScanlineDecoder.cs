/*
 * Packs per-pixel sample arrays into byte rows and writes them into a ByteSink. Create picks the
 * concrete row format from the header's color type, with separate 16-bit variants for truecolor
 * and truecolor with alpha, and stores the header. ReadRows then either hands the whole area to
 * the sink as a single task or packs and writes it one row at a time through the subclass's
 * PackSamples.
 */
using System;

internal abstract class ScanlineDecoder : CopyStepBase {
    protected readonly ByteSink source;
    protected readonly IResampler sourceHooks;
    private ImageHeader header;
    public abstract void PackSamples(int[] samples, int offset, byte[] target, int targetOffset, int count);
    protected abstract byte[] ConvertToBytes(int[] samples);
    protected readonly ArrayPool<byte> rowBuffer = new ArrayPool<byte>(2147483647, 2);
    protected ScanlineDecoder(ByteSink sink) {
        source = sink;
        sourceHooks = sink as IResampler;
    }
    public virtual int GetSamplesPerPixel() {
        return 1;
    }
    public virtual int GetBitsPerComponent() {
        return 8;
    }
    public ImageHeader GetHeader() {
        return header;
    }
    private void SetHeader(ImageHeader value) {
        header = value;
    }
    /// <summary>
    /// Unknown color types throw. The header is assigned after the switch, so it is stored only
    /// when a decoder is created.
    /// </summary>
    public static ScanlineDecoder Create(ImageHeader header, ByteSink sink) {
        ColorType colorType = header.jst();
        ScanlineDecoder decoder;
        switch (colorType) {
        case ColorType.Grayscale:
            decoder = new GrayscaleRow(sink);
            break;
        case ColorType.Truecolor:
            if (header.jss() == 16) {
                decoder = new SampleCodec(sink);
            } else {
                decoder = new RgbSampleEncoder(sink);
            }
            break;
        case ColorType.IndexedColor:
            decoder = new IndexedRow(sink, header.jsx());
            break;
        case ColorType.GrayscaleWithAlpha:
            decoder = new SixteenBitPixelConverter(sink);
            break;
        case ColorType.TruecolorWithAlpha:
            if (header.jss() == 16) {
                decoder = new TruecolorAlpha16Row(sink);
            } else {
                decoder = new ByteArrayEncoder(sink);
            }
            break;
        default:
            throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596831616));
        }
        decoder.SetHeader(header);
        return decoder;
    }
    public virtual void ReadRows(IntRect area, int[] samples, PackedPoint sourceOrigin, PackedPoint targetOrigin) {
        ImageHeader current = GetHeader();
        IRowSink rowSink = source as IRowSink;
        // The single-task path needs three things: a sink that accepts row tasks, an area equal to
        // the header's jta(), and jte() equal to 1. Otherwise the row-by-row loop runs.
        if (rowSink != null && current != null && current.jta() == area && current.jte() == 1) {
            rowSink.d(new SequentialRowTask(area, samples, current));
            return;
        }
        // State from the sink's hooks, if there are any, is captured before writing so it can be
        // handed back if a row fails.
        object state = sourceHooks?.UEiFDKa3jSRn5r0a1An7R2E1RcT5Rc7s();
        try {
            int rowBytes = GetRowByteCount(area.GetWidth());
            // One buffer sized for a single row is reused for every row.
            byte[] buffer = rowBuffer.RentZeroed(rowBytes);
            IntRect row = area;
            row.SetHeight(1);
            for (int y = 0; y < area.GetHeight(); y++) {
                // Row y of samples starts at y * width.
                PackSamples(samples, y * area.GetWidth(), buffer, 0, area.GetWidth());
                source.jeiFd(row, buffer, row.GetLocation(), row.GetBottomRight());
                row.SetTop(row.GetTop() + 1);
            }
            rowBuffer.Return(buffer);
        } catch {
            // Hands the captured state back, then rethrows the original exception.
            sourceHooks?.UEiFvM4kQS8mYxQXhjOWe2h(state);
            throw;
        }
    }
    public virtual int GetRowByteCount(int width) {
        return width * GetSamplesPerPixel() * BitMath.d(GetBitsPerComponent());
    }
}
