/*
 * Parses a fixed big-endian record of 16-bit and 32-bit fields and two raw byte runs into cached
 * fields, then lets each field be changed in place. The constructor reads every field in
 * declaration order and stops at a point that depends on the version it has just read. It then
 * requires that the whole of the data was consumed. Each setter writes the new value at that
 * field's fixed byte offset in the data held by FontTable, and only then updates its cached copy.
 * This keeps the getters and the bytes in step as long as every change goes through the setters.
 */
using System;

internal sealed class NameIndexTable : FontTable
{
    /// <summary>
    /// Cached values in the same order and widths as the data. The setters write short fields and
    /// the 32-bit ranges through Write, and unsigned 16-bit fields through WriteUInt16.
    /// </summary>
    private ushort version;
    private short xAvgCharWidth;
    private ushort weightClass;
    private ushort widthClass;
    private ushort fsType;
    private short subscriptXSize;
    private short subscriptYSize;
    private short subscriptXOffset;
    private short subscriptYOffset;
    private short superscriptXSize;
    private short superscriptYSize;
    private short superscriptXOffset;
    private short superscriptYOffset;
    private short strikeoutSize;
    private short strikeoutPosition;
    private short familyClass;
    private byte[] panose;
    private uint unicodeRange1;
    private uint unicodeRange2;
    private uint unicodeRange3;
    private uint unicodeRange4;
    private byte[] vendorId;
    private ushort selection;
    private ushort firstCharIndex;
    private ushort lastCharIndex;
    private short typoAscender;
    private short typoDescender;
    private short typoLineGap;
    private ushort winAscent;
    private ushort winDescent;
    private uint codePageRange1;
    private uint codePageRange2;
    private short xHeight;
    private short capHeight;
    private ushort defaultChar;
    private ushort breakChar;
    private ushort maxContext;

    /// <summary>
    /// The data must hold exactly one record of the layout read below: 78 bytes when the version is
    /// 0, 86 when it is 1, and 96 when it is 2 or more.
    /// </summary>
    public NameIndexTable(byte[] data)
        : base(FourCcCodes.ValidTag08, data)
    {
        // Each read advances the reader by the field's width, so the statement order here is the
        // byte layout. Moving or removing one read shifts every field after it out of line with
        // the offsets hard-coded in the setters.
        BigEndianReader reader = new BigEndianReader(data);
        this.version = reader.ReadUInt16();
        this.xAvgCharWidth = reader.ReadInt16();
        this.weightClass = reader.ReadUInt16();
        this.widthClass = reader.ReadUInt16();
        this.fsType = reader.ReadUInt16();
        this.subscriptXSize = reader.ReadInt16();
        this.subscriptYSize = reader.ReadInt16();
        this.subscriptXOffset = reader.ReadInt16();
        this.subscriptYOffset = reader.ReadInt16();
        this.superscriptXSize = reader.ReadInt16();
        this.superscriptYSize = reader.ReadInt16();
        this.superscriptXOffset = reader.ReadInt16();
        this.superscriptYOffset = reader.ReadInt16();
        this.strikeoutSize = reader.ReadInt16();
        this.strikeoutPosition = reader.ReadInt16();
        this.familyClass = reader.ReadInt16();
        // Ten raw bytes at offsets 32 to 41, read one at a time with no byte-order change.
        this.panose = new byte[10];
        for (int i = 0; i < this.panose.Length; i++)
        {
            this.panose[i] = reader.ReadByte();
        }
        this.unicodeRange1 = reader.ReadUInt32();
        this.unicodeRange2 = reader.ReadUInt32();
        this.unicodeRange3 = reader.ReadUInt32();
        this.unicodeRange4 = reader.ReadUInt32();
        // Four raw bytes at offsets 58 to 61, following the four 32-bit ranges at 42, 46, 50 and
        // 54.
        this.vendorId = new byte[4];
        for (int j = 0; j < this.vendorId.Length; j++)
        {
            this.vendorId[j] = reader.ReadByte();
        }
        this.selection = reader.ReadUInt16();
        this.firstCharIndex = reader.ReadUInt16();
        this.lastCharIndex = reader.ReadUInt16();
        this.typoAscender = reader.ReadInt16();
        this.typoDescender = reader.ReadInt16();
        this.typoLineGap = reader.ReadInt16();
        this.winAscent = reader.ReadUInt16();
        this.winDescent = reader.ReadUInt16();
        // The version decides how much of the tail is read. Version 0 stops after winDescent at
        // offset 78, version 1 adds the two code page ranges at 78 and 82, and version 2 or above
        // adds five 16-bit fields from 86 to 95. Fields that are not read keep their default of
        // zero.
        if (this.GetVersion() > 0)
        {
            this.codePageRange1 = reader.ReadUInt32();
            this.codePageRange2 = reader.ReadUInt32();
            if (this.GetVersion() > 1)
            {
                this.xHeight = reader.ReadInt16();
                this.capHeight = reader.ReadInt16();
                this.defaultChar = reader.ReadUInt16();
                this.breakChar = reader.ReadUInt16();
                this.maxContext = reader.ReadUInt16();
            }
        }
        // Bytes left over beyond the version's layout are rejected. For example, 80 bytes with
        // version 0 leave the position at 78, so the constructor throws.
        if (reader.GetPosition() != data.Length)
        {
            throw new InvalidOperationException("Invalid Metafile data size!");
        }
    }

    public ushort GetVersion()
    {
        return this.version;
    }

    /// <summary>
    /// Changes only the stored version word. The set of fields present in the data was fixed when
    /// the constructor read it, so this does not add or drop the gated fields.
    /// </summary>
    public void SetVersion(ushort value)
    {
        this.WriteUInt16(0, value);
        this.version = value;
    }

    public short GetXAvgCharWidth()
    {
        return this.xAvgCharWidth;
    }

    public void SetXAvgCharWidth(short value)
    {
        this.Write(2, value);
        this.xAvgCharWidth = value;
    }

    public ushort GetWeightClass()
    {
        return this.weightClass;
    }

    public void SetWeightClass(ushort value)
    {
        this.WriteUInt16(4, value);
        this.weightClass = value;
    }

    public ushort GetWidthClass()
    {
        return this.widthClass;
    }

    public void SetWidthClass(ushort value)
    {
        this.WriteUInt16(6, value);
        this.widthClass = value;
    }

    public ushort GetFsType()
    {
        return this.fsType;
    }

    public void SetFsType(ushort value)
    {
        this.WriteUInt16(8, value);
        this.fsType = value;
    }

    public short GetSubscriptXSize()
    {
        return this.subscriptXSize;
    }

    public void SetSubscriptXSize(short value)
    {
        this.Write(10, value);
        this.subscriptXSize = value;
    }

    public short GetSubscriptYSize()
    {
        return this.subscriptYSize;
    }

    public void SetSubscriptYSize(short value)
    {
        this.Write(12, value);
        this.subscriptYSize = value;
    }

    public short GetSubscriptXOffset()
    {
        return this.subscriptXOffset;
    }

    public void SetSubscriptXOffset(short value)
    {
        this.Write(14, value);
        this.subscriptXOffset = value;
    }

    public short GetSubscriptYOffset()
    {
        return this.subscriptYOffset;
    }

    public void SetSubscriptYOffset(short value)
    {
        // 0x10 is 16, because eight 16-bit fields come before it at offsets 0 through 14.
        this.Write(0x10, value);
        this.subscriptYOffset = value;
    }

    public short GetSuperscriptXSize()
    {
        return this.superscriptXSize;
    }

    public void SetSuperscriptXSize(short value)
    {
        this.Write(0x12, value);
        this.superscriptXSize = value;
    }

    public short GetSuperscriptYSize()
    {
        return this.superscriptYSize;
    }

    public void SetSuperscriptYSize(short value)
    {
        this.Write(20, value);
        this.superscriptYSize = value;
    }

    public short GetSuperscriptXOffset()
    {
        return this.superscriptXOffset;
    }

    public void SetSuperscriptXOffset(short value)
    {
        this.Write(0x16, value);
        this.superscriptXOffset = value;
    }

    public short GetSuperscriptYOffset()
    {
        return this.superscriptYOffset;
    }

    public void SetSuperscriptYOffset(short value)
    {
        this.Write(0x18, value);
        this.superscriptYOffset = value;
    }

    public short GetStrikeoutSize()
    {
        return this.strikeoutSize;
    }

    public void SetStrikeoutSize(short value)
    {
        this.Write(0x1a, value);
        this.strikeoutSize = value;
    }

    public short GetStrikeoutPosition()
    {
        return this.strikeoutPosition;
    }

    public void SetStrikeoutPosition(short value)
    {
        this.Write(0x1c, value);
        this.strikeoutPosition = value;
    }

    public short GetFamilyClass()
    {
        return this.familyClass;
    }

    public void SetFamilyClass(short value)
    {
        this.Write(30, value);
        this.familyClass = value;
    }

    /// <summary>
    /// Returns the stored array itself. Changing its elements alters later GetPanose results but
    /// not the table bytes; SetPanose updates both.
    /// </summary>
    public byte[] GetPanose()
    {
        return this.panose;
    }

    public void SetPanose(byte[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }
        // Exactly ten bytes are required, so the writes below fill offsets 32 to 41 without
        // reaching the first Unicode range at 42.
        if (value.Length != 10)
        {
            throw new ArgumentException("Value have to contain exactly 10 bytes.");
        }
        for (int index = 0; index < 10; index++)
        {
            // Byte i is written at offset 32 + i, so index 9 lands on 41.
            this.Write(0x20 + index, value[index]);
        }
        // Keeps the caller's array rather than a copy. Later edits the caller makes to that array
        // show through GetPanose without reaching the data.
        this.panose = value;
    }

    public uint GetUnicodeRange1()
    {
        return this.unicodeRange1;
    }

    public void SetUnicodeRange1(uint value)
    {
        this.Write(0x2a, value);
        this.unicodeRange1 = value;
    }

    public uint GetUnicodeRange2()
    {
        return this.unicodeRange2;
    }

    public void SetUnicodeRange2(uint value)
    {
        this.Write(0x2e, value);
        this.unicodeRange2 = value;
    }

    public uint GetUnicodeRange3()
    {
        return this.unicodeRange3;
    }

    public void SetUnicodeRange3(uint value)
    {
        this.Write(50, value);
        this.unicodeRange3 = value;
    }

    public uint GetUnicodeRange4()
    {
        return this.unicodeRange4;
    }

    public void SetUnicodeRange4(uint value)
    {
        this.Write(0x36, value);
        this.unicodeRange4 = value;
    }

    public byte[] GetVendorId()
    {
        return this.vendorId;
    }

    public void SetVendorId(byte[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }
        if (value.Length != 4)
        {
            throw new ArgumentException("Value have to contain exactly 4 bytes.");
        }
        for (int index = 0; index < 4; index++)
        {
            // Offsets 58 to 61, one byte each, ending just before selection at 62.
            this.Write(0x3a + index, value[index]);
        }
        // As with panose, the caller's array is kept by reference.
        this.vendorId = value;
    }

    public ushort GetSelection()
    {
        return this.selection;
    }

    public void SetSelection(ushort value)
    {
        this.WriteUInt16(0x3e, value);
        this.selection = value;
    }

    public ushort GetFirstCharIndex()
    {
        return this.firstCharIndex;
    }

    public void SetFirstCharIndex(ushort value)
    {
        this.WriteUInt16(0x40, value);
        this.firstCharIndex = value;
    }

    public ushort GetLastCharIndex()
    {
        return this.lastCharIndex;
    }

    public void SetLastCharIndex(ushort value)
    {
        this.WriteUInt16(0x42, value);
        this.lastCharIndex = value;
    }

    public short GetTypoAscender()
    {
        return this.typoAscender;
    }

    public void SetTypoAscender(short value)
    {
        this.Write(0x44, value);
        this.typoAscender = value;
    }

    public short GetTypoDescender()
    {
        return this.typoDescender;
    }

    public void SetTypoDescender(short value)
    {
        // 70 is 0x46, between typoAscender at 68 and typoLineGap at 72.
        this.Write(70, value);
        this.typoDescender = value;
    }

    public short GetTypoLineGap()
    {
        return this.typoLineGap;
    }

    public void SetTypoLineGap(short value)
    {
        this.Write(0x48, value);
        this.typoLineGap = value;
    }

    public ushort GetWinAscent()
    {
        return this.winAscent;
    }

    public void SetWinAscent(ushort value)
    {
        this.WriteUInt16(0x4a, value);
        this.winAscent = value;
    }

    public ushort GetWinDescent()
    {
        return this.winDescent;
    }

    public void SetWinDescent(ushort value)
    {
        this.WriteUInt16(0x4c, value);
        this.winDescent = value;
    }

    public uint GetCodePageRange1()
    {
        return this.codePageRange1;
    }

    public void SetCodePageRange1(uint value)
    {
        // Offset 78 lies past the end of version-0 data. This setter and the next one apply only
        // to tables loaded as version 1 or above.
        this.Write(0x4e, value);
        this.codePageRange1 = value;
    }

    public uint GetCodePageRange2()
    {
        return this.codePageRange2;
    }

    public void SetCodePageRange2(uint value)
    {
        this.Write(0x52, value);
        this.codePageRange2 = value;
    }

    public short GetXHeight()
    {
        return this.xHeight;
    }

    public void SetXHeight(short value)
    {
        // Offsets 86 to 95 are used by this setter and the four after it. They exist only in
        // tables loaded as version 2 or above.
        this.Write(0x56, value);
        this.xHeight = value;
    }

    public short GetCapHeight()
    {
        return this.capHeight;
    }

    public void SetCapHeight(short value)
    {
        this.Write(0x58, value);
        this.capHeight = value;
    }

    public ushort GetDefaultChar()
    {
        return this.defaultChar;
    }

    public void SetDefaultChar(ushort value)
    {
        this.WriteUInt16(90, value);
        this.defaultChar = value;
    }

    public ushort GetBreakChar()
    {
        return this.breakChar;
    }

    public void SetBreakChar(ushort value)
    {
        this.WriteUInt16(0x5c, value);
        this.breakChar = value;
    }

    public ushort GetMaxContext()
    {
        return this.maxContext;
    }

    public void SetMaxContext(ushort value)
    {
        this.WriteUInt16(0x5e, value);
        this.maxContext = value;
    }
}
