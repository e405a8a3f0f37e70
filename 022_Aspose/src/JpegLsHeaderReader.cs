/*
 * Parses a JPEG-LS header from a stream into one JpegLsEncoderOptions object. ReadHeaderSegments
 * checks the start-of-image marker, then reads marker segments up to the start-of-scan marker: it
 * fills frame size, component layout and preset coding parameters and skips application segments.
 * ReadScanHeader then reads the scan header into the same options. Each segment reader returns how
 * many bytes it consumed, so the caller can seek past the rest of the segment. The stride is
 * derived from the frame rectangle, so SetFrameRect must be called before ReadScanHeader whenever
 * the stride is still zero.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.FileFormats.Jpeg;
using Aspose.PSD.FileFormats.Jpeg.Constants;

internal sealed class JpegLsHeaderReader : ColorSpaceHolder
{
    /// <summary>
    /// Shared by all the segment readers. The constructor creates a fresh instance, and
    /// SetFrameInfo can replace it.
    /// </summary>
    private JpegLsEncoderOptions frameInfo;
    /// <summary>
    /// Only its Width is read, when ReadScanHeader derives a missing stride.
    /// </summary>
    private Rectangle frameRect;

    public JpegLsHeaderReader()
    {
        this.frameInfo = new JpegLsEncoderOptions();
    }

    public JpegLsEncoderOptions GetFrameInfo()
    {
        return this.frameInfo;
    }

    public void SetFrameInfo(JpegLsEncoderOptions value)
    {
        this.frameInfo = value;
    }

    public Rectangle GetFrameRect()
    {
        return this.frameRect;
    }

    public void SetFrameRect(Rectangle value)
    {
        this.frameRect = value;
    }

    /// <summary>
    /// Returns right after consuming the start-of-scan marker, which leaves the stream positioned
    /// for ReadScanHeader with markerRead set to true.
    /// </summary>
    public void ReadHeaderSegments(StreamContainer stream)
    {
        if (this.ReadMarker(stream) != JpegMarkers.Soi)
        {
            throw new FrameworkException(StringTable.DecodeString(2109615865));
        }
        while (true)
        {
            JpegMarkers marker = this.ReadMarker(stream);
            if (marker == JpegMarkers.SOS)
            {
                return;
            }
            int segmentLength = ReadUInt16(stream);
            // The length field counts its own two bytes, so 2 is added to what the segment reader
            // consumed. A three-component frame makes ReadStartOfFrame return 15, giving 17, and a
            // declared length of 17 leaves nothing to skip.
            int bytesRead = this.ReadSegment(marker, stream) + 2;
            int remaining = segmentLength - bytesRead;
            // A reader that consumed more bytes than the declared length means the segment is
            // malformed.
            if (remaining < 0)
            {
                throw new FrameworkException(StringTable.DecodeString(2109615777));
            }
            // Skips any unread tail, such as the whole payload of an application segment, whose
            // reader returns 0.
            stream.Seek(remaining, SeekOrigin.Current);
        }
    }

    /// <summary>
    /// markerRead tells whether the scan marker was already consumed, as it is after
    /// ReadHeaderSegments returns.
    /// </summary>
    public void ReadScanHeader(bool markerRead, StreamContainer stream)
    {
        if (!markerRead)
        {
            // When no marker was read beforehand, the next two bytes must be the 0xFF prefix
            // followed by the start-of-scan code.
            if (stream.ReadByte() != 255)
            {
                throw new FrameworkException(StringTable.DecodeString(2109615643));
            }
            if (stream.ReadByte() != 218)
            {
                throw new FrameworkException(StringTable.DecodeString(2109615643));
            }
        }
        // The scan header length is read and discarded, because the fields below are parsed one by
        // one.
        ReadUInt16(stream);
        int componentCount = stream.ReadByte();
        // A scan may cover either one component or all components of the frame.
        if (componentCount != 1 && componentCount != this.frameInfo.GetComponentCount())
        {
            throw new FrameworkException(StringTable.DecodeString(2109615669));
        }
        // Two bytes per component are consumed without being stored.
        for (int i = 0; i < componentCount; i++)
        {
            stream.ReadByte();
            stream.ReadByte();
        }
        this.frameInfo.SetNearLossless(stream.ReadByte());
        this.frameInfo.SetInterleaveMode((JpegLsInterleaveMode)stream.ReadByte());
        // The last scan header byte must be zero.
        if (stream.ReadByte() != 0)
        {
            throw new FrameworkException(StringTable.DecodeString(2109615777));
        }
        // The stride is computed only when none was set. It is components per row times width
        // times bytes per sample, with bits rounded up to whole bytes. For example, 3 interleaved
        // components, width 100 and 12 bits give 3 * 100 * 2 = 600, while non-interleaved mode
        // counts a single component.
        if (this.frameInfo.GetStride() == 0)
        {
            int width = this.frameRect.Width;
            componentCount = (this.frameInfo.GetInterleaveMode() == JpegLsInterleaveMode.None) ? 1 : this.frameInfo.GetComponentCount();
            this.frameInfo.SetStride(componentCount * width * ((this.frameInfo.GetBitsPerSample() + 7) / 8));
        }
    }

    private static int ReadUInt16(StreamContainer stream)
    {
        // Big-endian: the bytes 0x01 then 0x02 yield 258.
        int value = stream.ReadByte() << 8;
        return value | stream.ReadByte();
    }

    private JpegMarkers ReadMarker(StreamContainer stream)
    {
        int value = stream.ReadByte();
        if (value != 255)
        {
            throw new FrameworkException(StringTable.DecodeString(2109615705));
        }
        // Extra 0xFF fill bytes before the marker code are skipped.
        do
        {
            value = stream.ReadByte();
        }
        while (value == 255);
        // Codes not defined in JpegMarkers become NotAMarker, which ReadSegment then rejects.
        if (Enum.IsDefined(typeof(JpegMarkers), (byte)value))
        {
            return (JpegMarkers)(byte)value;
        }
        return JpegMarkers.NotAMarker;
    }

    /// <summary>
    /// Returns the number of payload bytes consumed. Only frame and preset-parameter segments are
    /// parsed; application segments 0, 1, 2 and 14 return 0 so the caller skips them, and any other
    /// marker throws.
    /// </summary>
    private int ReadSegment(JpegMarkers marker, StreamContainer stream)
    {
        switch (marker)
        {
            case JpegMarkers.Sof55:
                return this.ReadStartOfFrame(stream);
            case JpegMarkers.Lse:
                return this.ReadPresetParameters(stream);
            case JpegMarkers.App0:
            case JpegMarkers.App1:
            case JpegMarkers.App2:
            case JpegMarkers.App14:
                return 0;
            default:
                {
                    string message = StringTable.DecodeString(2109615717) + (byte)marker + StringTable.DecodeString(2109615500);
                    throw new FrameworkException(message);
                }
        }
    }

    private int ReadPresetParameters(StreamContainer stream)
    {
        int parameterId = stream.ReadByte();
        // Only parameter id 1 is accepted, and it is followed by five 16-bit values.
        switch (parameterId)
        {
            case 1:
                this.frameInfo.SetPresetParameters(new JpegLsPresetCodingParameters());
                this.frameInfo.GetPresetParameters().MaximumSampleValue = ReadUInt16(stream);
                this.frameInfo.GetPresetParameters().Threshold1 = ReadUInt16(stream);
                this.frameInfo.GetPresetParameters().Threshold2 = ReadUInt16(stream);
                this.frameInfo.GetPresetParameters().Threshold3 = ReadUInt16(stream);
                this.frameInfo.GetPresetParameters().ResetValue = ReadUInt16(stream);
                // One id byte plus five 2-byte values.
                return 11;
            default:
                {
                    string message = StringTable.DecodeString(2109615520) + parameterId + StringTable.DecodeString(2109615556);
                    throw new FrameworkException(message);
                }
        }
    }

    private int ReadStartOfFrame(StreamContainer stream)
    {
        // The fields come in this order: sample precision, height, width, component count, then
        // three bytes per component.
        this.frameInfo.SetBitsPerSample(stream.ReadByte());
        this.frameInfo.SetHeight(ReadUInt16(stream));
        this.frameInfo.SetWidth(ReadUInt16(stream));
        this.frameInfo.SetComponentCount(stream.ReadByte());
        this.frameInfo.SetHorizontalFactors(new byte[this.frameInfo.GetComponentCount()]);
        this.frameInfo.SetVerticalFactors(new byte[this.frameInfo.GetComponentCount()]);
        for (int i = 0; i < this.frameInfo.GetComponentCount(); i++)
        {
            stream.ReadByte();
            // The middle byte of each component packs the horizontal sampling factor in its high
            // nibble and the vertical one in its low nibble, so 0x21 gives 2 and 1. The bytes
            // before and after it are skipped.
            int samplingFactors = stream.ReadByte();
            stream.ReadByte();
            this.frameInfo.GetHorizontalFactors()[i] = (byte)(samplingFactors >> 4 & 15);
            this.frameInfo.GetVerticalFactors()[i] = (byte)(samplingFactors & 15);
        }
        // Recalculate runs only after every frame field has been set.
        this.frameInfo.Recalculate();
        // 1 + 2 + 2 + 1 header bytes plus 3 per component.
        return 6 + this.frameInfo.GetComponentCount() * 3;
    }
}
