/*
 * Parses the header of a JPEG-style stream up to the start of scan. It fills a SamplingInfo with
 * frame dimensions, per-component sampling factors and an optional scan table read from the LSE
 * segment. SkipToScan checks SOI, walks the marker segments and stops right after the SOS marker.
 * ReadScanHeader then reads the scan header, with hasHead telling it whether the SOS marker bytes
 * were already consumed. Both methods share the frame object, and ReadScanHeader needs the
 * component count and dimensions that SkipToScan stores there.
 */
using System;

using ZenviNor;
using ZenviNor.CadExceptions;

internal sealed class JpegDecoderState : StyleHolder2
{
    private SamplingInfo frame;
    private Rectangle imageBounds;

    public JpegDecoderState() {
        this.frame = new SamplingInfo();
    }
    public SamplingInfo GetFrame() {
        return frame;
    }
    public void SetFrame(SamplingInfo frame) {
        this.frame = frame;
    }
    public Rectangle GetImageBounds() {
        return imageBounds;
    }
    public void SetImageBounds(Rectangle imageBounds) {
        this.imageBounds = imageBounds;
    }
    public void SkipToScan(StreamContainer reader)
    {
        int length = 0;
        if (GetMarker(reader) != JpegMarker.Soi)
            throw new FrameworkException(ResourceStrings2.GetString(-923679616));
        while (true)
        {
            JpegMarker marker = GetMarker(reader);
            if (marker == JpegMarker.SOS)
                return;
            // The two bytes after each marker give the segment length, which includes those two
            // bytes. headerSize adds 2 to the bytes the specific reader consumed, and the rest of
            // the segment is skipped. For example, APP0 with length 16 returns 0, so headerSize is
            // 2 and 14 bytes are skipped. A three-component SOF55 uses 6 + 9 + 2 = 17 bytes, so
            // with length 17 nothing is skipped.
            int endOfPreviousSegment = GetInt16(reader);
            int headerSize = ReadHeaderSize(marker, reader) + 2;
            length = headerSize;
            // A negative remainder means the declared length is shorter than what was already
            // parsed, and that is rejected.
            int tempLength = endOfPreviousSegment - length;
            if (tempLength < 0)
            {
                throw new FrameworkException(ResourceStrings2.GetString(-923679544));
            }
            reader.Seek(tempLength, SeekOrigin.Current);
        }
    }
    public void ReadScanHeader(bool hasHead, StreamContainer reader)
    {
        /* marker was already read by SkipToScan: */
        if (!hasHead)
        {
            if (reader.ReadByte() != 0xFF)
                throw new FrameworkException(ResourceStrings2.GetString(-923679646));
            if (reader.ReadByte() != 0xDA)
                throw new FrameworkException(ResourceStrings2.GetString(-923679646));
        }
        GetInt16(reader);
        // This byte must be 1 or equal the frame's component count. That many two-byte entries
        // follow and are skipped unread.
        int restartMarker = reader.ReadByte();
        if ((restartMarker != 1) && (restartMarker != frame.GetComponentCount()))
            throw new FrameworkException(ResourceStrings2.GetString(-923679676));
        for (int i = 0; i < restartMarker; i++)
        {
            reader.ReadByte();
            reader.ReadByte();
        }
        // The next two bytes are stored as sample depth and frame header, and a zero byte must
        // follow them.
        frame.SetSampleDepth(reader.ReadByte());
        frame.SetFrameHeader((CodecMode)reader.ReadByte());
        if (reader.ReadByte() != 0x00)
            throw new FrameworkException(ResourceStrings2.GetString(-923679544));
        // An unset MaxHeight is derived as rows × width × bytes per sample. yLength is 1 when the
        // frame header is 0 and the component count otherwise, and (MaxWidth + 7) / 8 rounds a bit
        // count up to whole bytes. With width 640, three components, a nonzero header and MaxWidth
        // 8, the result is 3 × 640 × 1 = 1920.
        if (frame.GetMaxHeight() == 0)
        {
            int xLength = imageBounds.Width;
            int yLength = frame.GetFrameHeader() == 0 ? 1 : frame.GetComponentCount();
            frame.SetMaxHeight(yLength * xLength * ((frame.GetMaxWidth() + 7) / 8));
        }
    }
    private static EntropyCodec CreateCodec(SamplingInfo frame, FrameInfo parameters, IByteSink sink)
    {
        EntropyCodec result = new EntropyCodec(ContextRowCodec.CreateCodingState(frame), frame, sink);
        result.ApplyParameters(parameters);
        return result;
    }

    private static int GetInt16(StreamContainer reader)
    {
        // Reads a big-endian 16-bit value, so the bytes 0x01 and 0x02 give 258.
        return (reader.ReadByte() << 8) | reader.ReadByte();
    }

    /// <summary>
    /// The first byte must be 0xFF, and any further 0xFF fill bytes are skipped. Codes that are not
    /// defined in JpegMarker come back as NotAMarker.
    /// </summary>
    private JpegMarker GetMarker(StreamContainer reader)
    {
        int value = reader.ReadByte();
        if (value != 0xFF)
            throw new FrameworkException(ResourceStrings2.GetString(-923679712));
        do
        {
            value = reader.ReadByte();
        } while (value == 0xFF);
        if (Enum.IsDefined(typeof(JpegMarker), (byte)value))
            return (JpegMarker)(byte)value;
        return JpegMarker.NotAMarker;
    }

    /// <summary>
    /// Returns how many bytes the marker's own reader consumed after the length field. APP0, APP1,
    /// APP2 and APP14 return 0, so their whole body is skipped, and any other marker throws.
    /// </summary>
    private int ReadHeaderSize(JpegMarker marker, StreamContainer reader)
    {
        if (marker == JpegMarker.Sof55)
        {
            return ReadFrameHeader(reader);
        }
        else if (marker == JpegMarker.Lse)
        {
            return ReadArithmeticCoding(reader);
        }
        else if (marker != JpegMarker.App0 && marker != JpegMarker.App1 &&
                 marker != JpegMarker.App2 && marker != JpegMarker.App14)
        {
            throw new FrameworkException(ResourceStrings2.GetString(-923679724) + ((byte)marker).ToString() + ResourceStrings2.GetString(-923679235));
        }
        else return 0;
    }

    private int ReadArithmeticCoding(StreamContainer reader)
    {
        int tableLen = reader.ReadByte();

        // Only table ID 1 is accepted. Five 16-bit values follow, so 1 + 5 × 2 = 11 bytes are
        // consumed.
        if (tableLen == 1)
        {
            frame.SetScanTable(new FrameInfo());
            frame.GetScanTable().SetMinX(GetInt16(reader));
            frame.GetScanTable().SetMinY(GetInt16(reader));
            frame.GetScanTable().SetMaxX(GetInt16(reader));
            frame.GetScanTable().SetMaxY(GetInt16(reader));
            frame.GetScanTable().SetSampleCount(GetInt16(reader));
            return 11;
        }
        throw new FrameworkException(ResourceStrings2.GetString(-923679287) + tableLen.ToString() + ResourceStrings2.GetString(-923679307));
    }
    /// <summary>
    /// The fixed part is 1 + 2 + 2 + 1 = 6 bytes, plus 3 bytes per component in the loop.
    /// </summary>
    private int ReadFrameHeader(StreamContainer reader)
    {
        frame.SetMaxWidth(reader.ReadByte());
        frame.SetVerticalSampling(GetInt16(reader));
        frame.SetHorizontalSampling(GetInt16(reader));
        frame.SetComponentCount(reader.ReadByte()); /* number of components in image */
        frame.SetHorizontalFactors(new byte[frame.GetComponentCount()]);
        frame.SetVerticalFactors(new byte[frame.GetComponentCount()]);
        for (int i = 0; i < frame.GetComponentCount(); i++)
        {
            reader.ReadByte(); /* ignore for now */
            // For example, 0x21 gives a horizontal factor of 2 and a vertical factor of 1.
            int temp = reader.ReadByte(); /* 0-3rd bits - vertical, 4-7th bits - horizontal */
            reader.ReadByte();
            frame.GetHorizontalFactors()[i] = (byte)((temp >> 4) & 0xF);
            frame.GetVerticalFactors()[i] = (byte)(temp & 0xF);
        }
        // ComputeScales runs only after both factor arrays are filled.
        frame.ComputeScales();
        return 6 + frame.GetComponentCount() * 3;
    }
}
