/*
 * Parses the marker segments of a JPEG-LS stream up to the start of scan and stores what it reads
 * in one shared JpegLsScanHeader, the coding state. ReadMarkers must run first: it checks the
 * start-of-image marker, hands each segment to a reader that returns how many payload bytes it
 * consumed, and seeks past the rest. ReadScanHeader then reads the scan header. It uses the
 * component count stored from the frame header and the width from the bounds, which must be set
 * beforehand.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Jpeg;

/// <summary>
/// Reads the markers and headers of a JPEG-LS stream.
/// </summary>
internal sealed class JpegLsMarkerReader : MemoryManagedItem
{
    /// <summary>
    /// Shared state filled by the frame, preset and scan readers; it is replaced only through
    /// SetCodingState.
    /// </summary>
    private JpegLsScanHeader codingState;

    /// <summary>
    /// Only its Width is read, by ReadScanHeader when the near error is zero.
    /// </summary>
    private Rectangle bounds;

    public JpegLsMarkerReader()
    {
        codingState = new JpegLsScanHeader();
    }

    public JpegLsScanHeader GetCodingState()
    {
        return codingState;
    }

    public void SetCodingState(JpegLsScanHeader value)
    {
        codingState = value;
    }

    public Rectangle GetBounds()
    {
        return bounds;
    }

    public void SetBounds(Rectangle value)
    {
        bounds = value;
    }

    public void ReadMarkers(StreamContainer stream)
    {
        // The stream must begin with a start-of-image marker, otherwise reading stops with an
        // exception.
        if (ReadMarker(stream) != JpegMarker.Soi)
        {
            throw new FrameworkException(StringDecoder.DecodeString(312992839));
        }

        while (true)
        {
            JpegMarker marker = ReadMarker(stream);
            // Stops right after the start-of-scan marker bytes and leaves its length field unread,
            // so ReadScanHeader should follow with markerRead set to true.
            if (marker == JpegMarker.SOS)
            {
                return;
            }

            // The big-endian segment length counts its own two bytes, which is why two is added to
            // what the segment reader consumed. For a three-component frame, length 17 is 2 plus 6
            // plus 3 times 3, so padding is 0; an APP segment of length 16 reports 0 bytes, so 14
            // are skipped.
            int segmentLength = ReadUInt16(stream);
            int bytesRead = ReadMarkerSegment(marker, stream) + 2;
            int padding = segmentLength - bytesRead;
            // A reader that consumed more than the declared length stops parsing here instead of
            // seeking backwards.
            if (padding < 0)
            {
                throw new FrameworkException(StringDecoder.DecodeString(312992927));
            }

            stream.Seek(padding, SeekOrigin.Current);
        }
    }

    public void ReadScanHeader(bool markerRead, StreamContainer stream)
    {
        // 255 then 218 are the bytes 0xFF 0xDA of the start-of-scan marker; they are checked only
        // when ReadMarkers did not already consume them.
        if (!markerRead)
        {
            if (stream.ReadByte() != 255)
            {
                throw new FrameworkException(StringDecoder.DecodeString(312992873));
            }

            if (stream.ReadByte() != 218)
            {
                throw new FrameworkException(StringDecoder.DecodeString(312992873));
            }
        }

        // The scan header length is read and discarded.
        ReadUInt16(stream);
        int componentCount = stream.ReadByte();
        // A single-component scan is accepted whatever the frame declared; any other count must
        // match the count from the frame header.
        if (componentCount != 1)
        {
            if (componentCount != codingState.GetComponentCount())
            {
                throw new FrameworkException(StringDecoder.DecodeString(312992779));
            }
        }

        // Two bytes per component are read and not stored.
        for (int i = 0; i < componentCount; i++)
        {
            stream.ReadByte();
            stream.ReadByte();
        }

        // Of the three bytes after the component list, the first is stored as the reset interval,
        // the second as the interleave mode, and the third must be zero.
        codingState.SetResetInterval(stream.ReadByte());
        codingState.SetInterleaveMode((JpegLsInterleaveMode)stream.ReadByte());
        if (stream.ReadByte() != 0)
        {
            throw new FrameworkException(StringDecoder.DecodeString(312992927));
        }

        // When the near error is zero, it becomes components per pixel times width times whole
        // bytes per sample: with no interleave, width 100 and 12 bits per sample, that is 1 times
        // 100 times 2, which is 200.
        if (codingState.GetNearError() == 0)
        {
            int width = bounds.Width;
            componentCount = codingState.GetInterleaveMode() == JpegLsInterleaveMode.None ? 1 : codingState.GetComponentCount();
            codingState.SetNearError(componentCount * width * ((codingState.GetBitsPerSample() + 7) / 8));
        }
    }

    /// <summary>
    /// Builds a scan decoder on the layout derived from the header and passes it the preset
    /// parameters.
    /// </summary>
    private static JpegLsScanDecoder CreateDecoder(JpegLsScanHeader header, JpegLsPresetCodingParameters presetParameters, IByteSink output)
    {
        FieldLayout layout = JpegLsCodecBase.CreateLayout(header);
        JpegLsScanDecoder decoder = new JpegLsScanDecoder(layout, header, output);
        decoder.SetPresetCodingParameters(presetParameters);
        return decoder;
    }

    /// <summary>
    /// Big-endian: the first byte is the high byte, so 0x01 then 0x02 gives 258.
    /// </summary>
    private static int ReadUInt16(StreamContainer stream)
    {
        int highByte = stream.ReadByte() << 8;
        return highByte | stream.ReadByte();
    }

    private JpegMarker ReadMarker(StreamContainer stream)
    {
        // A marker must start with 0xFF; further 0xFF bytes are fill and skipped, and the first
        // other byte is the marker code.
        int value = stream.ReadByte();
        if (value != 255)
        {
            throw new FrameworkException(StringDecoder.DecodeString(312992807));
        }

        do
        {
            value = stream.ReadByte();
        }
        while (value == 255);

        // Codes not defined in JpegMarker become NotAMarker, which ReadMarkerSegment rejects.
        if (Enum.IsDefined(typeof(JpegMarker), (byte)value))
        {
            return (JpegMarker)(byte)value;
        }

        return JpegMarker.NotAMarker;
    }

    private int ReadMarkerSegment(JpegMarker marker, StreamContainer stream)
    {
        // Returns the number of payload bytes read after the length field; ReadMarkers skips
        // whatever is left.
        switch (marker)
        {
            case JpegMarker.Sof55:
                return ReadStartOfFrame(stream);
            case JpegMarker.Lse:
                return ReadPresetParameters(stream);
            // Application segments are not parsed; returning 0 makes ReadMarkers skip the whole
            // payload.
            case JpegMarker.App0:
            case JpegMarker.App1:
            case JpegMarker.App2:
            case JpegMarker.App14:
                return 0;
            // Any other marker, including NotAMarker, stops parsing with an exception that
            // contains its code.
            default:
                int markerCode = (byte)marker;
                throw new FrameworkException(StringDecoder.DecodeString(312993755) + markerCode.ToString() + StringDecoder.DecodeString(312993778));
        }
    }

    private int ReadPresetParameters(StreamContainer stream)
    {
        int type = stream.ReadByte();
        // Only preset type 1 is read: five big-endian 16-bit values, stored in a new parameter
        // object that replaces any earlier one.
        if (type == 1)
        {
            codingState.SetPresetParameters(new JpegLsPresetCodingParameters());
            codingState.GetPresetParameters().MaximumSampleValue = ReadUInt16(stream);
            codingState.GetPresetParameters().Threshold1 = ReadUInt16(stream);
            codingState.GetPresetParameters().Threshold2 = ReadUInt16(stream);
            codingState.GetPresetParameters().Threshold3 = ReadUInt16(stream);
            codingState.GetPresetParameters().ResetValue = ReadUInt16(stream);
            // 11 bytes: the type byte plus five two-byte values.
            return 11;
        }

        throw new FrameworkException(StringDecoder.DecodeString(312993694) + type.ToString() + StringDecoder.DecodeString(312993722));
    }

    private int ReadStartOfFrame(StreamContainer stream)
    {
        // Frame header: one byte of bits per sample, big-endian height and width, one byte of
        // component count, then three bytes per component.
        codingState.SetBitsPerSample(stream.ReadByte());
        codingState.SetHeight(ReadUInt16(stream));
        codingState.SetWidth(ReadUInt16(stream));
        codingState.SetComponentCount(stream.ReadByte());
        codingState.SetSampleValues(new byte[codingState.GetComponentCount()]);
        codingState.SetReferenceValues(new byte[codingState.GetComponentCount()]);
        for (int i = 0; i < codingState.GetComponentCount(); i++)
        {
            stream.ReadByte();
            // Only the middle byte of each component triple is kept and split into nibbles: 0x21
            // stores 2 in the sample values and 1 in the reference values.
            int sampling = stream.ReadByte();
            stream.ReadByte();
            codingState.GetSampleValues()[i] = (byte)((sampling >> 4) & 15);
            codingState.GetReferenceValues()[i] = (byte)(sampling & 15);
        }

        codingState.ComputeQuantization();
        // 6 fixed bytes (1 plus 2 plus 2 plus 1) and 3 per component.
        return 6 + codingState.GetComponentCount() * 3;
    }
}
