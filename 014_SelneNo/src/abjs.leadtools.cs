/// <summary>
/// Reads binary group code and value pairs from a stream. Each call reads a code, maps it through
/// CadAttributeFactory to a value type and reads the matching number of bytes or a zero-terminated
/// string. GetHeader throws on short input or unknown codes, while GetFooter returns null instead.
/// Binary data spans several pairs with the same code, so the reader reads one code ahead and sets
/// hasPendingCode so that the next call reuses it.
/// </summary>
[LabelAttribute]
internal class BinaryPropertyReader : IPageContainer
{
    /// <summary>
    /// Scratch buffer shared by all fixed-size reads and chunk reads, always filled from index 0.
    /// </summary>
    private readonly byte[] buffer = new byte[127];
    /// <summary>
    /// The group code last read, which selects the value type.
    /// </summary>
    protected int segmentLength;
    private readonly SelneNo.StreamContainer stream;
    /// <summary>
    /// True when segmentLength already holds the next code, read while collecting binary chunks.
    /// </summary>
    private bool hasPendingCode;
    private ChannelSettings settings;
    private CodePage2 codePage;

    public BinaryPropertyReader(SelneNo.StreamContainer stream, ChannelSettings settings)
    {
        this.stream = stream;
        codePage = settings.GetSecondary();
        this.settings = settings;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public DumpFormat GetContent()
    {
        return DumpFormat.Binary;
    }

    /// <summary>
    /// Positions the stream at absolute byte 22.
    /// </summary>
    public void Clear()
    {
        stream.Seek(22L, SelneNo.SeekOrigin.Begin);
    }

    public CadEntityValue GetHeader()
    {
        // A pending code was read by the previous chunk loop, so it is used instead of reading
        // another.
        if (!(hasPendingCode))
        {
            ReadLength();
        }
        else
        {
            hasPendingCode = false;
        }

        int size;
        CadDxfCode code;
        System.IO.MemoryStream data;
        CadEntityKind kind = CadAttributeFactory.GetEntityKind(segmentLength);
        code = CadAttributeFactory.GetDxfCode(kind);
        switch (code)
        {
            case CadDxfCode.Boolean:
                // Value sizes: 1 byte for booleans, 2 and 4 for the integer codes, 8 for doubles
                // and 64-bit integers.
                size = 1;
                ReadExact(size);
                return new ByteArrayTagValue(code, segmentLength, buffer, size);
            case CadDxfCode.Int16:
                size = 2;
                ReadExact(size);
                return new ByteArrayTagValue(code, segmentLength, buffer, size);
            case CadDxfCode.Int32:
                size = 4;
                ReadExact(size);
                return new ByteArrayTagValue(code, segmentLength, buffer, size);
            case CadDxfCode.Double:
            case CadDxfCode.Int64:
                size = 8;
                ReadExact(size);
                return new ByteArrayTagValue(code, segmentLength, buffer, size);
            case CadDxfCode.String:
                switch (kind)
                {
                    case CadEntityKind.String:
                    case CadEntityKind.Name:
                    case CadEntityKind.Handle:
                    case CadEntityKind.HexHandle:
                    case CadEntityKind.Comment:
                    case CadEntityKind.ObjectId:
                        {
                            string text = ReadNullTerminatedString();
                            return new ByteArrayTagValue(code, segmentLength, text);
                        }

                    // Extended data codes are rejected here.
                    case CadEntityKind.ExtendedData:
                        throw new System.Exception(StringTable.GetString(1522672016));
                }

                break;
            case CadDxfCode.BinaryChunk:
                int startCode;
                int chunkLength;
                byte[] bytes;
                // Each chunk is a 1-byte length plus data. The loop continues while the following
                // code equals the first, so codes 310, 310, 0 merge two chunks and leave 0
                // pending.
                if (kind == CadEntityKind.BinaryData)
                {
                    startCode = segmentLength;
                    data = new System.IO.MemoryStream();
                    try
                    {
                        do
                        {
                            chunkLength = ReadByteChecked();
                            ReadExact(chunkLength);
                            data.Write(buffer, 0, chunkLength);
                            ReadLength();
                        } while (segmentLength == startCode);

                        hasPendingCode = true;
                        bytes = data.ToArray();
                        return new ByteArrayTagValue(code, startCode, bytes, bytes.Length);
                    }
                    finally
                    {
                        if (data != null)
                        {
                            ((System.IDisposable) data).Dispose();
                        }
                    }
                }

                break;
        }

        // String and binary codes of other kinds, and unknown codes, all end here.
        throw new DxfImageException(string.Format(StringTable.GetString(1522671703), segmentLength));
    }

    /// <summary>
    /// Same mapping as GetHeader, but end of input returns null. Null also comes back for extended
    /// data and unsupported codes, so callers cannot tell those apart from end of input.
    /// </summary>
    public CadEntityValue GetFooter()
    {
        if (!(hasPendingCode))
        {
            if (!(TryReadLength()))
            {
                return null;
            }
        }
        else
        {
            hasPendingCode = false;
        }

        int size;
        CadDxfCode code;
        System.IO.MemoryStream data;
        CadEntityValue result;
        CadEntityKind kind = CadAttributeFactory.GetEntityKind(segmentLength);
        code = CadAttributeFactory.GetDxfCode(kind);
        switch (code)
        {
            case CadDxfCode.Boolean:
                size = 1;
                return TryReadExact(size) ? new ByteArrayTagValue(code, segmentLength, buffer, size) : null;
            case CadDxfCode.Int16:
                size = 2;
                return TryReadExact(size) ? new ByteArrayTagValue(code, segmentLength, buffer, size) : null;
            case CadDxfCode.Int32:
                size = 4;
                return TryReadExact(size) ? new ByteArrayTagValue(code, segmentLength, buffer, size) : null;
            case CadDxfCode.Double:
            case CadDxfCode.Int64:
                size = 8;
                return TryReadExact(size) ? new ByteArrayTagValue(code, segmentLength, buffer, size) : null;
            case CadDxfCode.String:
                switch (kind)
                {
                    case CadEntityKind.String:
                    case CadEntityKind.Name:
                    case CadEntityKind.Handle:
                    case CadEntityKind.HexHandle:
                    case CadEntityKind.Comment:
                    case CadEntityKind.ObjectId:
                        {
                            string text = TryReadNullTerminatedString();
                            return text == null ? null : new ByteArrayTagValue(code, segmentLength, text);
                        }

                    case CadEntityKind.ExtendedData:
                        return null;
                }

                break;
            case CadDxfCode.BinaryChunk:
                if (kind == CadEntityKind.BinaryData)
                {
                    int startCode = segmentLength;
                    data = new System.IO.MemoryStream();
                    try
                    {
                        do
                        {
                            if (!(TryReadExact(1)))
                            {
                                return null;
                            }

                            // Here the length byte is read through the buffer instead of
                            // ReadByteChecked.
                            int chunkLength = buffer[0];
                            if (!(TryReadExact(chunkLength)))
                            {
                                return null;
                            }

                            data.Write(buffer, 0, chunkLength);
                            if (!(TryReadLength()))
                            {
                                return null;
                            }
                        } while (segmentLength == startCode);

                        hasPendingCode = true;
                        byte[] bytes = data.ToArray();
                        result = new ByteArrayTagValue(code, startCode, bytes, bytes.Length);
                    }
                    finally
                    {
                        if (data != null)
                        {
                            ((System.IDisposable) data).Dispose();
                        }
                    }

                    return result;
                }

                break;
        }

        return null;
    }

    /// <summary>
    /// Once the code page is Utf8 it stays; any other code page is replaced by value.
    /// </summary>
    public void SetSection(CodePage2 value)
    {
        if (codePage != CodePage2.Utf8)
        {
            codePage = value;
        }
    }

    /// <summary>
    /// Codes are 2 bytes read through BitConverter, so in platform byte order. A low byte of 255
    /// marks an extended code: the short's high byte becomes the low byte and one more byte the
    /// high byte. Bytes FF 12 34 give short 0x12FF, then 0x12 | 0x34 &lt;&lt; 8 = 0x3412.
    /// </summary>
    protected virtual void ReadLength()
    {
        segmentLength = ReadInt16();
        if ((segmentLength & 255) == 255)
        {
            int high = ReadByteChecked();
            segmentLength = segmentLength >> 8 & 255;
            segmentLength |= high << 8;
        }
    }

    /// <summary>
    /// End of input throws here instead of returning -1.
    /// </summary>
    protected int ReadByteChecked()
    {
        int value = stream.ReadByte();
        if (value == -1)
        {
            throw new System.IO.EndOfStreamException();
        }

        return value;
    }

    protected short ReadInt16()
    {
        ReadExact(2);
        return System.BitConverter.ToInt16(buffer, 0);
    }

    private bool TryReadLength()
    {
        if (!(TryReadExact(2)))
        {
            return false;
        }

        segmentLength = System.BitConverter.ToInt16(buffer, 0);
        if ((segmentLength & 255) == 255)
        {
            if (!(TryReadExact(1)))
            {
                return false;
            }

            int high = buffer[0];
            segmentLength = segmentLength >> 8 & 255;
            segmentLength |= high << 8;
        }

        return true;
    }

    /// <summary>
    /// A single Read call must return every byte; a short read throws with the missing count.
    /// </summary>
    private void ReadExact(int count)
    {
        int read = stream.Read(buffer, 0, count);
        if (read != count)
        {
            throw new System.IO.EndOfStreamException(string.Format(StringTable.GetString(1522671665), count - read));
        }
    }

    /// <summary>
    /// Same single Read, reporting a short read as false instead.
    /// </summary>
    private bool TryReadExact(int count)
    {
        if (stream.Read(buffer, 0, count) != count)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Bytes up to the terminating zero, without it, are decoded with the current code page and the
    /// settings' values; end of input before the zero throws.
    /// </summary>
    private string ReadNullTerminatedString()
    {
        System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
        int value = stream.ReadByte();
        while (value != 0)
        {
            if (value == -1)
            {
                throw new System.IO.EndOfStreamException(StringTable.GetString(1522671637));
            }

            bytes.Add((byte) value);
            value = stream.ReadByte();
        }

        return EscapedTextDecoder.DecodeText(bytes.ToArray(), codePage, settings.GetPrimary(), settings.GetOverlay(), settings.GetEnabled());
    }

    /// <summary>
    /// Returns null when input ends before the terminating zero.
    /// </summary>
    private string TryReadNullTerminatedString()
    {
        System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
        int value = stream.ReadByte();
        while (value != 0)
        {
            if (value == -1)
            {
                return null;
            }

            bytes.Add((byte) value);
            value = stream.ReadByte();
        }

        return EscapedTextDecoder.DecodeText(bytes.ToArray(), codePage, settings.GetPrimary(), settings.GetOverlay(), settings.GetEnabled());
    }
}
