using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Linq;

/// <summary>
/// Helper class to keep position while reading extension properties.
/// </summary>
internal sealed class ControlWriter
{
    /// <summary>
    /// Alignment is measured from this position, so the reader must sit at the start of the record
    /// when this object is constructed.
    /// </summary>
    internal ControlWriter(BinaryReader reader, PropertyDefaults properties)
    {
        startPosition = (int)reader.BaseStream.Position;
        this.reader = reader;
        this.properties = properties;
    }

    /// <summary>
    /// Bits in 'Flags' set the flag for which extension option value are present and which are
    /// absent. This function read value if its flag is set and ignore otherwise. After that change
    /// current position to value's length.
    /// </summary>
    internal void CopyFlaggedUInt(uint flag, int size, int propertyId)
    {
        if ((Flags & flag) != 0)
        {
            uint value = ReadFlaggedUInt(flag, size);
            StoreUInt(propertyId, value);
        }
    }

    /// <summary>
    /// Returns 0 when the flag is clear, so an absent value and a stored zero look the same to the
    /// caller. Size must be 1 to 4, and the bytes are zero-extended; on a little-endian machine,
    /// size 2 with bytes 34 12 yields 0x1234. A larger size, or a stream that ends early, makes
    /// Array.Copy throw.
    /// </summary>
    internal uint ReadFlaggedUInt(uint flag, int size)
    {
        if ((Flags & flag) == 0)
            return 0;

        // Numeric values are aligned to their own size, relative to the record start.
        AlignTo(size);
        byte[] buffer = new byte[4];
        Array.Copy(reader.ReadBytes(size), buffer, size);

        return BitConverter.ToUInt32(buffer, 0);
    }

    /// <summary>
    /// Moves past a present value without storing it. The stream must be seekable.
    /// </summary>
    internal void SkipFlagged(uint flag, int size)
    {
        if ((Flags & flag) == 0)
            return;

        AlignTo(size);
        reader.BaseStream.Seek(size, SeekOrigin.Current);
    }

    /// <summary>
    /// Bits in 'Flags' set the flag for which extension option value are present and which are
    /// absent. This function read value if its flag is set and ignore otherwise. After that change
    /// current position to value's length.
    /// </summary>
    internal void CopyFlaggedString(uint flag, uint lengthField, int propertyId)
    {
        string text = ReadFlaggedString(flag, lengthField);
        if (text != null)
            StoreString(propertyId, text);
    }

    /// <summary>
    /// Returns null when the flag is clear, which CopyFlaggedString treats as nothing to store.
    /// </summary>
    private string ReadFlaggedString(uint flag, uint lengthField)
    {
        if ((Flags & flag) == 0)
            return null;

        // Strings always start on a 4-byte boundary.
        AlignTo(4);
        return ReadString(reader, lengthField);
    }

    /// <summary>
    /// Bits in 'Flags' set the flag for which extension option value are present and which are
    /// absent. This function read value if its flag is set and ignore otherwise. After that change
    /// current position to value's length.
    /// </summary>
    internal void CopyFlaggedBytes(uint flag, int size, int propertyId)
    {
        // Byte values are aligned to 4 regardless of their size.
        if ((Flags & flag) == 0)
            return;

        AlignTo(4);
        byte[] bytes = reader.ReadBytes(size);
        StoreBytes(propertyId, bytes);
    }

    /// <summary>
    /// The alignment must be positive. For example, offset 5 with alignment 4 leaves remainder 1,
    /// so 3 padding bytes are consumed.
    /// </summary>
    internal void AlignTo(int alignment)
    {
        int offset = (int)reader.BaseStream.Position - startPosition;
        // Calculate how much padding we need to read.
        int remainder = (int)(offset % alignment);
        if (remainder == 0 || alignment == 1)
            return;

        reader.ReadBytes(alignment - remainder);
    }

    private static string ReadString(BinaryReader reader, uint lengthField)
    {
        // Highest bit denote encoding. 0 is Unicode (UTF-16); 1 is ASCII.
        bool isAscii = (lengthField & 0x80000000) != 0;
        // Rest of the bits denote length of a string
        uint length = lengthField & 0x0FFFFFFF;

        // The length counts bytes, not characters: 0x80000006 reads 6 ASCII characters, while
        // 0x00000006 reads 3 UTF-16 characters.
        byte[] bytes = reader.ReadBytes((int)length);
        return (isAscii ? Encoding.ASCII : Encoding.Unicode).GetString(bytes);
    }

    /// <summary>
    /// Some data structures is stored as an array of arrays. According to specification
    /// length of each element of outer array is stored before each element of inner array.
    /// </summary>
    internal IList<string> ReadStringList(uint flag, uint totalLength)
    {
        IList<string> result = new List<string>();
        long start = reader.BaseStream.Position;
        // totalLength counts bytes from where the list starts, padding included, because the loop
        // compares stream positions.
        while (start + totalLength > reader.BaseStream.Position)
        {
            uint lengthField = ReadFlaggedUInt(flag, 4);
            string text = ReadFlaggedString(flag, lengthField);

            // We read string element. For all string elements in specification 4 bytes of padding is specified.
            AlignTo(4);

            result.Add(text);
        }

        return result;
    }

    internal void ReadBlobProperty(int propertyId)
    {
        // According to specification this property is a private UUID property set. Just ignore it for now.
        new Guid(reader.ReadBytes(16));
        // Skip locale id field.
        reader.ReadInt32();
        // Skip length field of the binary value.
        uint length = reader.ReadUInt32();

        // The value is stored as raw bytes of the stated length.
        properties.SetValue(propertyId, reader.ReadBytes((int)length));
    }

    internal void DispatchByGuid()
    {
        // The GUID is compared through its string form. An unrecognised GUID throws instead of
        // skipping data of unknown size.
        Guid guid = new Guid(reader.ReadBytes(16));
        string id = guid.ToString();
        if (id == StringTable2.Lookup(-2077212929))
        {
            ValueRecord.ReadInto(reader, properties);
        }
        else if (id == StringTable2.Lookup(-2077216492))
        {
            OleStreamFinalizer.Read(reader, properties);
        }
        else
        {
            throw new InvalidOperationException(
                string.Format(StringTable2.Lookup(-2077216479), id));
        }
    }

    private void StoreUInt(int propertyId, uint value)
    {
        // Converts the raw 32-bit value into the type each property id expects. Ids not listed
        // keep the raw uint.
        switch (propertyId)
        {
            case 31000:
            case 31005:
            case 31050:
                // These ids hold fixed-point numbers and are converted before storing.
                properties.SetValue(propertyId, FixedPointConverter.FromFixed(value));
                break;
            case 31010:
                properties.SetValue(propertyId, (ControlOptions)value);
                break;
            case 31125:
                properties.SetValue(propertyId, (BackgroundMode)(int)value);
                break;
            case 31135:
                properties.SetValue(propertyId, (RefreshPolicy)(int)value);
                break;
            case 31140:
                properties.SetValue(propertyId, (OverflowStyle)(int)value);
                break;
            case 31130:
                properties.SetValue(propertyId, (ForeColorValue)(int)value);
                break;
            case 31145:
                properties.SetValue(propertyId, (SelectionMode)(int)value);
                break;
            case 31020:
                properties.SetValue(propertyId, (LineSpacing)(int)value);
                break;
            case 31085:
                properties.SetValue(propertyId, (ControlKind2)(int)value);
                break;
            case 31080:
                properties.SetValue(propertyId, (ScrollBarStyle)(int)value);
                break;
            case 31040:
                properties.SetValue(propertyId, (RelativePosition)(int)value);
                break;
            case 31235:
                properties.SetValue(propertyId, (PictureFillMode)(int)value);
                break;
            case 31230:
                properties.SetValue(propertyId, (AnchorPosition)(int)value);
                break;
            case 31055:
                properties.SetValue(propertyId, (BorderStyle3)(int)value);
                break;
            case 31190:
                properties.SetValue(propertyId, (Orientation3)value);
                break;
            case 31490:
                // The ushort cast keeps only the low 16 bits.
                properties.SetValue(propertyId, (ColumnWidthMode)(ushort)value);
                break;
            case 31045:
                properties.SetValue(propertyId, (CursorType)(int)value);
                break;
            case 31625:
                properties.SetValue(propertyId, (TextAlignment)(int)value);
                break;
            case 31215:
                properties.SetValue(propertyId, (ScopeKind2)(int)value);
                break;
            case 31275:
                properties.SetValue(propertyId, (ControlStyle)value);
                break;
            case 31720:
                properties.SetValue(propertyId, (DesignerViewFlags)value);
                break;
            case 31335:
                properties.SetValue(propertyId, (ListMode)(int)value);
                break;
            case 31340:
                properties.SetValue(propertyId, (NavigationStyle)(int)value);
                break;
            case 31710:
                properties.SetValue(propertyId, (TransitionType)(int)value);
                break;
            case 31735:
                properties.SetValue(propertyId, (DisplayMode)(int)value);
                break;
            case 31740:
                properties.SetValue(propertyId, (EditAction)(int)value);
                break;
            case 31290:
                properties.SetValue(propertyId, (ControlType)(int)value);
                break;
            case 31205:
                properties.SetValue(propertyId, (ObjectFlags)value);
                break;
            case 31160:
            case 31165:
            case 31170:
            case 31175:
            case 31180:
            case 31185:
            case 31195:
            case 31225:
            case 31265:
            case 31270:
            case 31285:
            case 31330:
            case 31700:
            case 31725:
            case 31730:
                // Stored as int, so values of 0x80000000 and above become negative.
                properties.SetValue(propertyId, (int)value);
                break;
            case 31065:
                // The char cast keeps only the low 16 bits.
                properties.SetValue(propertyId, (char)value);
                break;
            default:
                properties.SetValue(propertyId, value);
                break;
        }
    }

    private void StoreString(int propertyId, string value)
    {
        // Every branch stores the string as read.
        switch (propertyId)
        {
            case 31015:
            case 31030:
            case 31155:
            case 31600:
                properties.SetValue(propertyId, value);
                break;
            default:
                properties.SetValue(propertyId, value);
                break;
        }
    }

    private void StoreBytes(int propertyId, byte[] value)
    {
        // Two ids decode into IntPairKey2 and two into IntPair. Other ids keep the raw bytes.
        switch (propertyId)
        {
            case 31025:
            case 31255:
                properties.SetValue(propertyId, IntPairKey2.FromBytes(value));
                break;
            case 31026:
            case 31260:
                properties.SetValue(propertyId, IntPair.FromBytes(value));
                break;
            default:
                properties.SetValue(propertyId, value);
                break;
        }
    }

    #region Fields

    /// <summary>
    /// Must be set before the flagged reads, which test for present values with a bitwise AND.
    /// </summary>
    internal uint Flags;

    private readonly BinaryReader reader;
    private readonly int startPosition;
    private readonly PropertyDefaults properties;

    #endregion
}
