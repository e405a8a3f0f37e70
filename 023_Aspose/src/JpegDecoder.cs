/*
 * Decodes a JPEG-marker image stream into one byte buffer per component. DecodeComponents first
 * runs ProcessSegments, which requires an SOI marker, parses frame and preset-parameter segments
 * into frameInfo, skips application segments and stops right after the SOS marker. ReadScanHeader
 * then reads the scan header into frameInfo, and its mode value picks the layout: 0 decodes each
 * component from its own scan, while 1 and 2 decode every component from one scan. The decode
 * region falls back to the whole frame when none was set, and each component buffer is sized from
 * its sampling factors and the bit depth.
 */
using System;

internal sealed class JpegDecoder : ContextHolder
{
    /// <summary>
    /// Shared state for every step: ReadStartOfFrame and ReadPresetParameters fill it,
    /// ReadScanHeader adds the level, mode and precision, and the scan decoders read it.
    /// </summary>
    EncoderState frameInfo;
    /// <summary>
    /// Region to decode; an empty value is replaced by the full frame in DecodeComponents.
    /// </summary>
    IntRect imageRegion;

    public JpegDecoder() => this.frameInfo = new EncoderState();

    public EncoderState GetFrameInfo() => this.frameInfo;

    public void SetFrameInfo(EncoderState frameInfo) => this.frameInfo = frameInfo;

    public IntRect GetImageRegion() => this.imageRegion;

    public void SetImageRegion(IntRect region) => this.imageRegion = region;

    public Buffer2<byte>[] DecodeComponents(ByteBuffer stream)
    {
        this.ProcessSegments(stream);
        // This check must come after ProcessSegments, since the frame width and height only exist
        // once the frame segment has been read.
        if (this.imageRegion.IsEmpty)
            this.imageRegion = new IntRect(0, 0, this.frameInfo.GetWidth(), this.frameInfo.GetHeight());
        int component, index;
        var buffers = new Buffer2<byte>[this.frameInfo.GetComponentCount()];
        // Passes true because ProcessSegments returned just after consuming the SOS marker bytes.
        this.ReadScanHeader(true, stream);
        if (this.frameInfo.GetTable() == 0)
        {
            for (component = 0; component < this.frameInfo.GetComponentCount(); component++)
            {
                // Width scales the region width by the component's horizontal factor (stored as
                // LumaQuant by ReadStartOfFrame) against GetMaxLuma through IntMath.v; height does
                // the same with the vertical factor and GetMaxChroma.
                int width = IntMath.v(this.frameInfo.GetLumaQuant()[component] * this.imageRegion.GetWidth(), this.frameInfo.GetMaxLuma()), height = IntMath.v(this.frameInfo.GetChromaQuant()[component] * this.imageRegion.GetHeight(), this.frameInfo.GetMaxChroma());
                // For example, a 50x40 component at 12 bits takes 2 bytes per sample, giving 4000
                // bytes.
                int size = JpegDecoder.GetBufferSize(width, height, this.frameInfo.GetBitDepth());
                buffers[component] = Context().c<byte>(size);
                var counter = new ReadCounter(stream);
                var decoder = JpegDecoder.CreateScanDecoder(this.frameInfo, this.frameInfo.GetScanInfo(), counter);
                var reader = ReaderFactory.CreateReader(component, buffers[component].d(), 0, this.frameInfo, width);
                decoder.d(component, reader, this.imageRegion);
                stream.sziFd(stream.sziFd() - counter.d());
                // Every component except the last is followed by its own scan, which starts with a
                // marker, so false makes ReadScanHeader check the 0xFF 0xDA bytes first.
                if (component < this.frameInfo.GetComponentCount() - 1)
                    this.ReadScanHeader(false, stream);
            }
        }
        else
        {
            // One scan holds all components, so every buffer and reader is built first and a
            // single decoder pass fills them together.
            var scans = new ComponentScan[this.frameInfo.GetComponentCount()];
            for (index = 0; index < this.frameInfo.GetComponentCount(); index++)
            {
                int width = IntMath.v(this.frameInfo.GetLumaQuant()[index] * this.imageRegion.GetWidth(), this.frameInfo.GetMaxLuma()), height = IntMath.v(this.frameInfo.GetChromaQuant()[index] * this.imageRegion.GetHeight(), this.frameInfo.GetMaxChroma());
                int size = JpegDecoder.GetBufferSize(width, height, this.frameInfo.GetBitDepth());
                buffers[index] = Context().c<byte>(size);
                scans[index] = ReaderFactory.CreateReader(index, buffers[index].d(), 0, this.frameInfo, width);
            }

            var counter = new ReadCounter(stream);
            var decoder = JpegDecoder.CreateScanDecoder(this.frameInfo, this.frameInfo.GetScanInfo(), counter);
            // Mode 1 goes to decoder.d, mode 2 to decoder.v, and any other nonzero value throws.
            switch ((int)this.frameInfo.GetTable())
            {
                case 1:
                decoder.d(scans, this.imageRegion);
                break;

                case 2:
                decoder.v(scans, this.imageRegion);
                break;

                default:
                throw new System.ArgumentOutOfRangeException();
            }
            stream.sziFd(stream.sziFd() - counter.d());
        }

        return buffers;
    }

    public void ProcessSegments(ByteBuffer stream)
    {
        // The stream must open with the SOI marker or decoding stops.
        if (this.ReadMarker(stream) != JpegMarker.Soi)
        {
            throw new DocumentStateException(ResourceCache.Lookup(596829541));
        }

        for (; ; )
        {
            JpegMarker marker = this.ReadMarker(stream);
            switch ((byte)marker)
            {
                // Leaves the stream just after the SOS marker, so the scan header is read next by
                // ReadScanHeader(true, ...).
                case (byte)JpegMarker.SOS:
                // Enter decompressor.
                return;
                default:
                // The segment length counts its own two bytes, so consumed adds 2 to what
                // ReadSegment read, and the rest is skipped with a relative seek; an APP segment
                // of length 16 has 14 payload bytes skipped, and a parser that read past the
                // length throws.
                int length = JpegDecoder.ReadUInt16(stream);
                int consumed = this.ReadSegment(marker, stream) + 2;
                int remaining = length - consumed;
                if (remaining < 0)
                    throw new DocumentStateException(ResourceCache.Lookup(596829485));
                stream.sziFd(remaining, (SeekMode)1);
                break;
            }
        }
    }

    public void ReadScanHeader(bool markerRead, ByteBuffer stream)
    {
        // Without a preceding marker read, the next two bytes must be 0xFF and the SOS code 0xDA.
        if (!markerRead)
        {
            if (stream.sziFd() != 255)
                throw new DocumentStateException(ResourceCache.Lookup(596829511));
            if (stream.sziFd() != 218)
                throw new DocumentStateException(ResourceCache.Lookup(596829511));
        }

        // The header length is read and discarded; the fields are parsed one by one instead.
        _ = JpegDecoder.ReadUInt16(stream);
        int count = stream.sziFd();
        // A scan must cover either one component or all of them.
        if (count != 1 && count != this.frameInfo.GetComponentCount())
            throw new DocumentStateException(ResourceCache.Lookup(596829369));
        for (int i = 0; i < count; i++)
        {
            // Two bytes per scan component are skipped unchecked.
            _ = stream.sziFd();
            _ = stream.sziFd();
        }

        this.frameInfo.SetLevel(stream.sziFd());
        this.frameInfo.SetTable((HuffmanTable2)stream.sziFd());
        // The byte after the mode must be zero.
        if (stream.sziFd() != 0)
            throw new DocumentStateException(ResourceCache.Lookup(596829485));
        // If no precision was set, it becomes the bytes per row: mode 0 counts one component and
        // other modes count all, so 3 components, width 100 and 8 bits give 300, or 100 in mode 0.
        if (this.frameInfo.GetPrecision() == 0)
        {
            int width = this.imageRegion.GetWidth();
            count = (int)this.frameInfo.GetTable() == 0 ? 1 : this.frameInfo.GetComponentCount();
            this.frameInfo.SetPrecision(count * width * ((this.frameInfo.GetBitDepth() + 7) / 8));
        }
    }

    static ScanDecoder CreateScanDecoder(EncoderState frameInfo, Options scanInfo, IByteSource source)
    {
        var decoder = new ScanDecoder(BlockDecoder.d(frameInfo), frameInfo, source);
        decoder.d(scanInfo);
        return decoder;
    }

    /// <summary>
    /// Big-endian: bytes 0x01 then 0x02 give 258.
    /// </summary>
    static int ReadUInt16(ByteBuffer stream) => (int)(((uint)stream.sziFd() << 8) | (uint)stream.sziFd());

    static int GetBufferSize(int width, int height, int bitDepth)
    {
        if (width < 0 || height < 0)
            throw new DocumentStateException(ResourceCache.Lookup(596829485));
        // Computed in long so overflow is caught; 50000 x 50000 at 2 bytes is 5,000,000,000, which
        // exceeds int.MaxValue and throws.
        long size = (long)width * height * ((bitDepth + 7) / 8);
        if (size > int.MaxValue)
            throw new DocumentStateException(ResourceCache.Lookup(596829485));
        return (int)size;
    }

    JpegMarker ReadMarker(ByteBuffer stream)
    {
        // A marker must start with 0xFF; extra 0xFF fill bytes are skipped, and an undefined code
        // becomes NotAMarker, which ReadSegment then rejects.
        int value = stream.sziFd();
        if (value != 255)
        {
            throw new DocumentStateException(ResourceCache.Lookup(596829317));
        }

        do
        {
            value = stream.sziFd();
        }
        while (value == 255);
        if (System.Enum.IsDefined(typeof(JpegMarker), (byte)value))
            return (JpegMarker)(byte)value;
        return JpegMarker.NotAMarker;
    }

    int ReadSegment(JpegMarker marker, ByteBuffer stream)
    {
        // Only the frame, preset-parameter and four APP markers are accepted; APP returns 0 so
        // ProcessSegments skips its whole payload, and any other marker throws with its numeric
        // code.
        switch ((int)marker)
        {
            case (int)JpegMarker.Sof55:
            return this.ReadStartOfFrame(stream);
            case (int)JpegMarker.Lse:
            return this.ReadPresetParameters(stream);
            case (int)JpegMarker.App0:
            case (int)JpegMarker.App1:
            case (int)JpegMarker.App2:
            case (int)JpegMarker.App14:
            return 0;
            default:
            string prefix = ResourceCache.Lookup(596829417);
            int code = (byte)marker;
            throw new DocumentStateException(prefix + code.ToString() + ResourceCache.Lookup(596829232));
        }
    }

    int ReadPresetParameters(ByteBuffer stream)
    {
        // Only type 1 is supported: its type byte and five 16-bit values make the 11 bytes
        // reported.
        int type = (byte)stream.sziFd();
        if (type == 1)
        {
            this.frameInfo.SetScanInfo(new Options());
            this.frameInfo.GetScanInfo().d(JpegDecoder.ReadUInt16(stream));
            this.frameInfo.GetScanInfo().v(JpegDecoder.ReadUInt16(stream));
            this.frameInfo.GetScanInfo().c(JpegDecoder.ReadUInt16(stream));
            this.frameInfo.GetScanInfo().t(JpegDecoder.ReadUInt16(stream));
            this.frameInfo.GetScanInfo().n(JpegDecoder.ReadUInt16(stream));
            return 11;
        }
        else
            throw new DocumentStateException(string.Concat(ResourceCache.Lookup(596829228), type.ToString(), ResourceCache.Lookup(596829192)));
    }

    int ReadStartOfFrame(ByteBuffer stream)
    {
        // Bit depths outside 2 to 16 are rejected before anything is stored.
        int bitDepth = stream.sziFd();
        if (bitDepth < 2 || bitDepth > 16)
            throw new DocumentStateException(ResourceCache.Lookup(596829485));
        this.frameInfo.SetBitDepth(bitDepth);
        this.frameInfo.SetHeight(JpegDecoder.ReadUInt16(stream));
        this.frameInfo.SetWidth(JpegDecoder.ReadUInt16(stream));
        // A frame needs at least one component.
        int componentCount = stream.sziFd();
        if (componentCount < 1)
            throw new DocumentStateException(ResourceCache.Lookup(596829485));
        this.frameInfo.SetComponentCount(componentCount);
        this.frameInfo.SetLumaQuant(new byte[this.frameInfo.GetComponentCount()]);
        this.frameInfo.SetChromaQuant(new byte[this.frameInfo.GetComponentCount()]);
        for (int i = 0; i < this.frameInfo.GetComponentCount(); i++)
        {
            // Each component uses three bytes, and only the middle sampling byte is kept; 0x21
            // gives horizontal 2 and vertical 1, and factors outside 1 to 4 throw.
            stream.sziFd();
            int sampling = (int)stream.sziFd();
            stream.sziFd();
            int horizontal = (sampling >> 4) & 15, vertical = sampling & 15;
            if (horizontal < 1 || horizontal > 4 || vertical < 1 || vertical > 4)
                throw new DocumentStateException(ResourceCache.Lookup(596829485));
            this.frameInfo.GetLumaQuant()[i] = (byte)((sampling >> 4) & 15);
            this.frameInfo.GetChromaQuant()[i] = (byte)(sampling & 15);
        }
        // Must run after every factor is stored.
        this.frameInfo.ComputeScales();
        // Precision 1 + height 2 + width 2 + count 1, plus 3 per component; 3 components give 15.
        return 6 + this.frameInfo.GetComponentCount() * 3;
    }
}
