/*
 * Parses bit-packed extended data into CadXdata groups held by a shared container. ReadXdata reads
 * one length-prefixed block per group: a handle, then coded items. GetCodeBase turns each item
 * into a group-code and string pair, which is appended to the current group. Each primitive read
 * builds a codec at GetOffset() over bmul and copies the codec's end offset back to bmum, so reads
 * must run strictly in stream order. The virtual read hooks let subclasses change how lengths,
 * names, strings and handles are read.
 */
using System;
using System.Globalization;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Represents XData (extended data) parser.
/// </summary>
internal class CadXdataReader : CadObjectBase2
{
    /// <summary>
    /// Shared output; each group is added to it as soon as the group is created, before its items
    /// are read.
    /// </summary>
    private readonly ZenviNor.FileFormats.Cad.CadObjects.CadXdataContainer container;
    /// <summary>
    /// Current group that AddDataItem and SetXdataName write into. It is replaced at each new block
    /// and at each application-name item that is not first in its block.
    /// </summary>
    private ZenviNor.FileFormats.Cad.CadObjects.CadXdata xdata;
    /// <summary>
    /// Supplies the style that ReadString passes, together with the code page, when decoding text.
    /// </summary>
    protected DimensionData encodingData;

    /// <summary>
    /// Initializes a new instance of the <see cref="CadXdataReader"/> class.
    /// </summary>
    /// <param name="bytes">The bit buffer.</param>
    /// <param name="position">The position.</param>
    /// <param name="xdataContainer">The extended data container.</param>
    /// <param name="encodingWrapper">The encoding wrapper.</param>
    public CadXdataReader(BitBuffer bytes, long position, CadXdataContainer xdataContainer, DimensionData encodingWrapper) : base(bytes, position)
    {
        container = xdataContainer;
        xdata = null;
        encodingData = encodingWrapper;
    }

    /// <summary>
    /// XData parse for data
    /// </summary>
    public void ReadXdata()
    {
        xdata = new CadXdata();
        CadCodeType code;
        short length;
        bool isFirst = false;
        // The first block length comes through ReadLeadingShort and later ones through
        // ReadNextShort, so a subclass can override either read on its own. A length of zero or
        // less stops parsing.
        length = ReadLeadingShort();

        while (length > 0 && GetOffset() < bmul.GetBitLength())
        {
            var appName = ReadHandleValue();
            // An application-name item in first position renames this block's group instead of
            // starting a new one.
            isFirst = true;
            xdata = new CadXdata();
            xdata.fqpr = appName;
            container.Xdatas.Add(xdata);
            // Bit offset just after the handle, from which the block's length bytes are counted.
            // With length 12, the block's items end at end + 96.
            var end = GetOffset();
            while (GetOffset() < end + length * 0x8 && GetOffset() < bmul.GetBitLength())
            {
                code = (CadCodeType)ReadByte();
                switch (code)
                {
                    case CadCodeType.String:
                        AddDataItem(code, ReadString());
                        break;
                    case CadCodeType.ApplicationName:
                        SetXdataName(ReadApplicationName(), isFirst);
                        break;
                    case CadCodeType.ControlString:
                        AddDataItem(code, ReadStringValue());
                        break;
                    case CadCodeType.LayerName:
                        AddDataItem(code, ReadHandleText());
                        break;
                    case CadCodeType.DatabaseHandle:
                        AddDataItem(code, ReadHandle());
                        break;
                    case CadCodeType.BinaryData:
                        AddDataItem(code, ReadBinaryChunk());
                        break;
                    // A code matched by none of the branches below consumes only its code byte.
                    // The offset reset after the loop still lands on the block end.
                    default:
                        // 10 - 13 Point X, Y, Z Coordinate Value.
                        if ((int) code >= 10 && (int) code <= 13)
                        {
                            // Three doubles follow a point code and become three items whose group
                            // codes step by 10; a code mapped to 1010 yields 1010, 1020 and 1030.
                            // Each double is formatted under the invariant culture, so the text
                            // does not depend on the current culture.
                            AddOffsetDataItem(code, ReadDouble().ToString(ResourceStrings2.GetString(-923316585), CultureInfo.InvariantCulture), 0);
                            AddOffsetDataItem(code, ReadDouble().ToString(ResourceStrings2.GetString(-923316585), CultureInfo.InvariantCulture),
                                10);
                            AddOffsetDataItem(code, ReadDouble().ToString(ResourceStrings2.GetString(-923316585), CultureInfo.InvariantCulture),
                                20);
                        }
                        else if ((int) code >= 40 && (int) code <= 42) // 40 - 42 Real value
                        {
                            AddDataItem(code, ReadDouble().ToString(ResourceStrings2.GetString(-923316585), CultureInfo.InvariantCulture));
                        }
                        else if (code == CadCodeType.Int16) // 16 - bit value
                        {
                            AddDataItem(code, ReadShortValue().ToString());
                        }
                        else if (code == CadCodeType.Int32) // 32 - bit value
                        {
                            AddDataItem(code, ReadIntValue().ToString());
                        }

                        break;
                }

                // Cleared after the first item, so any later application-name item in this block
                // opens a new group.
                isFirst = false;
            }

            try
            {
                // Moves to the block end computed from the length, whatever the items consumed, so
                // the next length is always read at the block boundary.
                bmum = end + length * 0x8;
                length = ReadNextShort();
            }
            catch (ArgumentOutOfRangeException)
            {
                // A failure while reading the next length ends parsing instead of propagating.
                length = 0;
            }
        }
    }
    
    private void SetXdataName(string name, bool isFirst)
    {
        // A name item that is not first in its block opens a new group, which carries the name but
        // no handle.
        if (!isFirst)
        {
            xdata = new CadXdata();
            container.Xdatas.Add(xdata);
        }

        xdata.Name = name;
    }

    protected virtual string ReadString()
    {
        // Layout is a byte length, a 16-bit code page id, then length raw bytes. The offset is
        // advanced here by length * 8 bits after the bytes are taken, so a length of 5 moves it 40
        // bits.
        byte length = ReadByte();
        ZenviNor.CodePages codePage = CodePageMapper2.ToCodePage(ReadShortValue());
        var data = ByteConverter.ReadBytesFromBits(bmul, GetOffset(), length);
        string result = ByteConverter.DecodeString(data, encodingData.GetStyle(), codePage);
        bmum += length*0x8;
        return result;
    }
    
    protected virtual short ReadLeadingShort()
    {
        return ReadInt16();
    }

    protected virtual short ReadNextShort()
    {
        return ReadInt16();
    }

    protected virtual string ReadHandleText()
    {
        return ReadHandle();
    }

    protected virtual string ReadApplicationName()
    {
        return ReadString();
    }

    protected short ReadInt16()
    {
        // The codec starts at the current bit offset, and its end offset is copied back so the
        // next read follows on.
        CompactShortCodec chunk = new CompactShortCodec(bmul, GetOffset());
        short result = chunk.ReadCompactShort();
        bmum = chunk.GetOffset();
        return result;
    }

    /// <summary>
    /// Writes through the owner rather than at bmum, so the read offset stays unchanged.
    /// </summary>
    protected void WriteInt16(int value)
    {
        CompactShortCodec chunk = new CompactShortCodec(GetOwner());
        chunk.WriteCompactShort((short) value);
    }
    
    protected virtual HandleEntry ReadHandleValue()
    {
        PackedIntegerCodec2 a = new PackedIntegerCodec2(bmul, GetOffset());
        a.ReadValue();
        bmum = a.GetOffset();
        return a.GetEntryInfo();
    }

    protected byte ReadByte()
    {
        BitStream2 chunk = new BitStream2(bmul, GetOffset());
        byte result = chunk.ReadBitByte();
        bmum = chunk.GetOffset();
        return result;
    }

    protected void WriteByte(byte value)
    {
        BitStream2 chunk = new BitStream2(bmun);
        chunk.WriteByteBits(value, false);
    }

    protected short ReadShortValue()
    {
        ShortStreamAccessor chunk = new ShortStreamAccessor(bmul, GetOffset());
        short result = chunk.ReadShort();
        bmum = chunk.GetOffset();
        return result;
    }

    protected void WriteShortValue(short value)
    {
        ShortStreamAccessor chunk = new ShortStreamAccessor(bmun);
        chunk.WriteShort(value, true);
    }

    protected int ReadIntValue()
    {
        HandleStreamReader2 chunk = new HandleStreamReader2(bmul, GetOffset());
        int result = chunk.ReadValue();
        bmum = chunk.GetOffset();
        return result;
    }

    protected void WriteIntValue(int value)
    {
        HandleStreamReader2 chunk = new HandleStreamReader2(bmun);
        chunk.WriteInt32(value);
    }

    protected double ReadDouble()
    {
        BinaryDoubleAccessor a = new BinaryDoubleAccessor(bmul, GetOffset());
        double result = a.ReadDouble();
        bmum = a.GetOffset();
        return result;
    }

    protected void WriteDouble(double value)
    {
        BinaryDoubleAccessor chunk = new BinaryDoubleAccessor(bmun);
        chunk.WriteDouble(value);
    }

    protected string ReadStringValue()
    {
        string result = string.Empty;
        var byteVal = ReadByte();
        // Byte 0 and byte 1 each select one of two fixed strings; any other byte gives an empty
        // string.
        if (byteVal == 0)
        {
            string resultResult = ResourceStrings2.GetString(-923326331);
            {
                result = resultResult;
            };
        }

        if (byteVal == 1)
        {
            result = ResourceStrings2.GetString(-923316977);
        }

        return result;
    }

    protected void WriteStringValue(string value)
    {
        // Inverse of ReadStringValue; a value that matches neither string writes nothing.
        if (value == ResourceStrings2.GetString(-923326331))
            WriteByte(0);
        if (value == ResourceStrings2.GetString(-923316977))
            WriteByte(1);
    }

    protected virtual string ReadHandle()
    {
        // A handle is a fixed 8 bytes, that is 64 bits.
        var length = 8;
        byte[] buffer = ByteConverter.ReadBytesFromBits(bmul, GetOffset(), length);

        // buf refers to the same array as buffer, so the reversal changes the bytes that
        // BitConverter reads with the machine byte order.
        var buf = buffer;
        System.Array.Reverse(buf);
        string handle = BitConverter.ToInt64(buffer, 0).ToString(ResourceStrings2.GetString(-923316904));
        bmum += length*0x8;
        return handle;
    }

    protected string ReadBinaryChunk()
    {
        // Same length-prefixed layout as ReadString but without the code page; the bytes come back
        // as hex text.
        byte length = ReadByte();
        byte[] bytes = ByteConverter.ReadBytesFromBits(bmul, GetOffset(), length);
        bmum += length*0x8;
        string value = ByteConverter.ToHexString(bytes);
        return value;
    }

    protected void AddDataItem(CadCodeType code, string value)
    {
        CadCodeValue subEntity = new CadCodeValue(GetCodeBase(code), value);
        xdata.DataList.Add(subEntity);
    }

    protected void AddOffsetDataItem(CadCodeType code, string value, int offset)
    {
        // The offset is added to the mapped group code. Points pass 0 for X, and 10 and 20 for
        // their Y and Z items.
        CadCodeValue subEntity = new CadCodeValue(GetCodeBase(code) + offset, value);
        xdata.DataList.Add(subEntity);
    }

    protected int GetCodeBase(CadCodeType code)
    {
        // Codes not listed keep 1001, the same value as ApplicationName. For example, Real gives
        // 1040 and Int32 gives 1071.
        int result = 1001;
        switch (code)
        {
            case CadCodeType.String:
                result = 1000;
                break;
            case CadCodeType.ApplicationName:
                result = 1001;
                break;
            case CadCodeType.ControlString:
                result = 1002;
                break;
            case CadCodeType.LayerName:
                result = 1003;
                break;
            case CadCodeType.BinaryData:
                result = 1004;
                break;
            case CadCodeType.DatabaseHandle:
                result = 1005;
                break;
            case CadCodeType.Point:
                result = 1010;
                break;
            case CadCodeType.WorldPosition:
                result = 1011;
                break;
            case CadCodeType.WorldDisplacement:
                result = 1012;
                break;
            case CadCodeType.WorldDirection:
                result = 1013;
                break;
            case CadCodeType.PointY:
                result = 1020;
                break;
            case CadCodeType.PointZ:
                result = 1030;
                break;
            case CadCodeType.WorldPositionY:
                result = 1021;
                break;
            case CadCodeType.WorldPositionZ:
                result = 1031;
                break;
            case CadCodeType.Real:
                result = 1040;
                break;
            case CadCodeType.Distance:
                result = 1041;
                break;
            case CadCodeType.ScaleFactor:
                result = 1042;
                break;
            case CadCodeType.Int16:
                result = 1070;
                break;
            case CadCodeType.Int32:
                result = 1071;
                break;
        }

        return result;
    }
}
