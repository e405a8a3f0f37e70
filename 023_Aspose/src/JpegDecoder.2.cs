/*
 * Decodes a marker-based lossless JPEG stream into one byte buffer per component. Decode first
 * calls SkipSegments, which checks the start-of-image marker and walks segments, filling the
 * shared header from frame and preset-parameter segments, until it reaches start-of-scan. It then
 * sizes each component buffer from the sampling factors and the region. It either decodes one scan
 * per component, reading each following scan header in turn, or decodes every component from a
 * single interleaved scan. The header and region fields are the state these steps share.
 */
using System;

internal sealed class JpegDecoder : PixelReaderBase
{
    private BlockLayout header;
    private ImageRegion region;

    /// <summary>
    /// The layout exists from construction so SkipSegments can fill it directly; a caller may swap
    /// it through the setter before Decode.
    /// </summary>
    public JpegDecoder() => this.header = new BlockLayout();

    public BlockLayout Header() => this.header;

    public void Header(BlockLayout d) => this.header = d;

    public ImageRegion Region() => this.region;

    public void Region(ImageRegion d) => this.region = d;

    public PixelBuffer3<byte>[] Decode(ByteSource d)
    {
        this.SkipSegments(d);
        // An empty region falls back to the whole image taken from the parsed header, so a caller
        // sets Region only to decode part of it.
        if (this.region.IsEmpty)
            this.region = new ImageRegion(0, 0, this.header.v(), this.header.c());
        PixelBuffer3<byte>[] buffers = new PixelBuffer3<byte>[this.header.B()];
        // Passes true because SkipSegments already consumed the first start-of-scan marker.
        this.ReadScanHeader(true, d);
        if (this.header.kry() == LayoutMode.None)
        {
            for (int h = 0; h < this.header.B(); ++h)
            {
                // Scales the region by this component's factor over the header's divisor, rounding
                // up: factor 1, width 100 and divisor 2 give 50.
                int stride = IntMath.CeilDivide((int) this.header.ksb()[h] * this.region.c(), this.header.ksc());
                int rows = IntMath.CeilDivide((int) this.header.ksf()[h] * this.region.t(), this.header.ksg());
                if (stride < 0 || rows < 0)
                    throw new OverflowException();
                // Bytes per sample round bits up, so 12 bits take 2 bytes; checked throws
                // OverflowException instead of wrapping to a wrong buffer size.
                int size = checked(stride * rows * ((this.header.t() + 7) / 8));
                buffers[h] = this.eEiFd().c<byte>((long) size);
                EB eb = new EB(d);
                PB pb = JpegDecoder.CreateDecoder(this.header, this.header.krz(), (IBufferWriter) eb);
                BlockSpec fb = BlockWriterBase.d(h, buffers[h].d(), 0, this.header, stride);
                pb.d(h, fb, this.region);
                // Moves the source back by eb.d() so the next marker read starts from that
                // position.
                d.KziFd(d.KziFd() - eb.d());
                // Only components before the last are followed by another scan header, which must
                // begin with its own marker.
                if (h < this.header.B() - 1)
                    this.ReadScanHeader(false, d);
            }
        }
        else
        {
            BlockSpec[] blocks = new BlockSpec[this.header.B()];
            for (int index = 0; index < this.header.B(); ++index)
            {
                int stride = IntMath.CeilDivide((int) this.header.ksb()[index] * this.region.c(), this.header.ksc());
                int rows = IntMath.CeilDivide((int) this.header.ksf()[index] * this.region.t(), this.header.ksg());
                if (stride < 0 || rows < 0)
                    throw new OverflowException();
                int size = checked(stride * rows * ((this.header.t() + 7) / 8));
                buffers[index] = this.eEiFd().c<byte>((long) size);
                blocks[index] = BlockWriterBase.d(index, buffers[index].d(), 0, this.header, stride);
            }
            EB eb = new EB(d);
            PB pb = JpegDecoder.CreateDecoder(this.header, this.header.krz(), (IBufferWriter) eb);
            // Line and Sample pick different entry points on the same decoder; any other mode is
            // rejected.
            switch (this.header.kry())
            {
                case LayoutMode.Line:
                    pb.d(blocks, this.region);
                    break;
                case LayoutMode.Sample:
                    pb.v(blocks, this.region);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            d.KziFd(d.KziFd() - eb.d());
        }
        return buffers;
    }

    public void SkipSegments(ByteSource d)
    {
        MarkerCode marker = this.ReadMarker(d);
        if (marker != MarkerCode.Soi)
            throw new DataException3(ResourceStrings.GetString(-1405870804));
        while (true)
        {
            MarkerCode h = this.ReadMarker(d);
            if (h != MarkerCode.SOS)
            {
                // The declared length counts its own two bytes.
                int num1 = JpegDecoder.ReadUInt16(d);
                // ReadSegment returns the body bytes it parsed, and 2 adds the length field; an
                // APP0 of length 16 parses 0, so 14 bytes are skipped.
                int num2 = this.ReadSegment(h, d) + 2;
                int num3 = num1 - num2;
                // A negative remainder means more was parsed than the segment declared.
                if (num3 < 0)
                    throw new DataException3(ResourceStrings.GetString(-1405870604));
                d.KziFd((long) num3, SeekMode.Current);
            }
            else
                break;
        }
    }

    public void ReadScanHeader(bool d, ByteSource v)
    {
        if (!d)
        {
            // Expects the bytes 0xFF then 0xDA; if the first is wrong the second is not read.
            if (v.KziFd() != (byte) byte.MaxValue || v.KziFd() != 218)
                throw new DataException3(ResourceStrings.GetString(-1405870770));
        }
        // The scan length is read to advance past it but not checked.
        JpegDecoder.ReadUInt16(v);
        int h = v.KziFd();
        // A scan holds either one component or all of them.
        if (h != 1 && h != this.header.B())
            throw new DataException3(ResourceStrings.GetString(-1405870752));
        for (int index = 0; index < h; ++index)
        {
            v.KziFd();
            v.KziFd();
        }
        this.header.B((int) v.KziFd());
        this.header.d((LayoutMode) v.KziFd());
        // Only a zero final scan byte is accepted.
        if (v.KziFd() != 0)
            throw new DataException3(ResourceStrings.GetString(-1405870604));
        if (this.header.n() == 0)
        {
            int num = this.region.c();
            // A non-interleaved scan counts one component, an interleaved one counts them all.
            int count = this.header.kry() == LayoutMode.None ? 1 : this.header.B();
            this.header.t(count * num * ((this.header.t() + 7) / 8));
        }
    }

    private static PB CreateDecoder(BlockLayout d, vz v, IBufferWriter c)
    {
        PB pb = new PB(BlockSink.d(d), d, c);
        pb.d(v);
        return pb;
    }

    /// <summary>
    /// Big-endian: 0x01 then 0x02 gives 258.
    /// </summary>
    private static int ReadUInt16(ByteSource d) => (int) d.KziFd() << 8 | (int) d.KziFd();

    private MarkerCode ReadMarker(ByteSource d)
    {
        int h = d.KziFd();
        // Every marker must begin with 0xFF.
        if (h != (int) byte.MaxValue)
            throw new DataException3(ResourceStrings.GetString(-1405870452));
        // Further 0xFF bytes are fill and are skipped until the marker code.
        do
        {
            h = d.KziFd();
        }
        while (h == (int) byte.MaxValue);
        // Unknown codes become NotAMarker, which ReadSegment then rejects.
        return Enum.IsDefined(typeof (MarkerCode), (byte) h) ? (MarkerCode) (byte) h : MarkerCode.NotAMarker;
    }

    private int ReadSegment(MarkerCode d, ByteSource v)
    {
        switch (d)
        {
            case MarkerCode.Sof55:
                return this.ReadFrameHeader(v);
            case MarkerCode.Lse:
                return this.ReadPresetParameters(v);
            case MarkerCode.App0:
            case MarkerCode.App1:
            case MarkerCode.App2:
            case MarkerCode.App14:
                // Returning 0 makes SkipSegments skip the whole body of these segments.
                return 0;
            default:
                throw new DataException3(ResourceStrings.GetString(-1405870416) + ((int) (byte) d).ToString() + ResourceStrings.GetString(-1405870373));
        }
    }

    private int ReadPresetParameters(ByteSource d)
    {
        int h = (int) d.KziFd();
        // Only parameter ID 1 is understood; any other ID throws.
        if (h == 1)
        {
            this.header.d(new vz());
            this.header.krz().d(JpegDecoder.ReadUInt16(d));
            this.header.krz().v(JpegDecoder.ReadUInt16(d));
            this.header.krz().c(JpegDecoder.ReadUInt16(d));
            this.header.krz().t(JpegDecoder.ReadUInt16(d));
            this.header.krz().n(JpegDecoder.ReadUInt16(d));
            // 11 is the ID byte plus five 16-bit values.
            return 11;
        }
        throw new DataException3(ResourceStrings.GetString(-1405870345) + h.ToString() + ResourceStrings.GetString(-1405870573));
    }

    private int ReadFrameHeader(ByteSource d)
    {
        this.header.c(d.KziFd());
        this.header.v(JpegDecoder.ReadUInt16(d));
        this.header.d(JpegDecoder.ReadUInt16(d));
        this.header.n(d.KziFd());
        this.header.d(new byte[this.header.B()]);
        this.header.v(new byte[this.header.B()]);
        for (int index = 0; index < this.header.B(); ++index)
        {
            d.KziFd();
            int num = (int) d.KziFd();
            d.KziFd();
            // High nibble and low nibble: 0x21 gives 2 and 1.
            this.header.ksb()[index] = (byte) (num >> 4 & 15);
            this.header.ksf()[index] = (byte) (num & 15);
        }
        this.header.kse();
        // 6 covers one byte, two 16-bit values and one more byte, plus 3 bytes per component.
        return 6 + this.header.B() * 3;
    }
}
