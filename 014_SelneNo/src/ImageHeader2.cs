/*
 * Parses a fixed-layout table header from a byte array with a big-endian reader, rejecting the
 * data if the version, signature or total length differs from what is expected. Public fields are
 * read once and only kept in memory. Each Set method for the private fields first writes the new
 * value into the underlying table bytes at that field's offset, then updates the cached copy, so
 * the bytes and the fields stay in step.
 */
using System;

internal sealed class ImageHeader2 : FontTable
{
    public int Version;
    public int Revision;

    public uint Magic; // fourCC - Big Endian
    public ushort Units; // Big Endian

    public long Created; // Big Endian
    public long Modified; // Big Endian
    private uint dataSize; // Big Endian

    public ushort Columns; // Big Endian
    public ushort Rows; // Big Endian

    private ushort control; // Big Endian
    private short originX;  // Big Endian

    public short Left;  // Big Endian
    private short originY;  // Big Endian

    private short extentX;  // Big Endian
    private short extentY;  // Big Endian

    private short spacing;  // Big Endian

    public short Top;   // Big Endian

    public ImageHeader2(byte[] data)
        : base(FourCcCodes.ValidTag03, data)
    {
        BigEndianReader reader = new BigEndianReader(data);

        this.Version = reader.ReadInt32();
        // The version must be exactly 1 << 16, that is 65536.
        if (this.Version != (1 << 16))
        {
            throw new InvalidOperationException(String.Format("File is Corrupt, Incorrect MinSpecifiedQm Version: {0}. Expected: {1}", this.Version, 1 << 16));
        }

        this.Revision = reader.ReadInt32();
        // Writes 0 into the flags field at offset 8 before the reader reaches it. The skip that
        // follows steps over those four bytes, so GetFlags returns 0 whatever the file held there.
        SetFlags(0);

        reader.SetPosition(reader.GetPosition() + 4);

        this.Magic = reader.ReadUInt32();
        // The fixed signature is checked before any later field is read.
        if (this.Magic != 1594834165)
        {
            throw new InvalidOperationException(String.Format("File Corrupt, Incorrect Signature: {0}. Expected: {1}", this.Magic, 1594834165));
        }

        this.control = reader.ReadUInt16();
        this.Units = reader.ReadUInt16();

        this.Created = reader.ReadInt64();
        this.Modified = reader.ReadInt64();

        this.originX = reader.ReadInt16();
        this.originY = reader.ReadInt16();
        this.extentX = reader.ReadInt16();
        this.extentY = reader.ReadInt16();
        this.Columns = reader.ReadUInt16();
        this.Rows = reader.ReadUInt16();
        this.Left = reader.ReadInt16();
        this.spacing = reader.ReadInt16();
        this.Top = reader.ReadInt16();

        // The fields end at offset 54: version 0, revision 4, flags 8, magic 12, control 16, units
        // 18, the two timestamps 20 and 28, then eleven 16-bit fields from 36 to 53. Data that is
        // longer or shorter is rejected.
        if (data.Length != reader.GetPosition())
        {
            throw new InvalidOperationException("File Corrupt. Expecting end of header");
        }
    }

    public uint GetFlags()
    {
        return dataSize;
    }

    public void SetFlags(uint value)
    {
        // Offset 8 is where the constructor skips the four flag bytes.
        WriteAt(8, value);
        this.dataSize = value;
    }

    public ushort GetControl()
    {
        return control;
    }

    public void SetControl(ushort value)
    {
        // Offset 16 matches the position of the control field in the constructor's read order.
        WriteUInt16At(16, value);
        this.control = value;
    }


    public short GetOriginX()
    {
        return originX;
    }

    public void SetOriginX(short value)
    {
        WriteAt(36, value);
        this.originX = value;
    }

    public short GetOriginY()
    {
        return originY;
    }

    public void SetOriginY(short value)
    {
        WriteAt(38, value); ;
        this.originY = value;
    }

    public short GetExtentX()
    {
        return extentX;
    }

    public void SetExtentX(short value)
    {
        WriteAt(40, value); ;
        this.extentX = value;
    }

    public short GetExtentY()
    {
        return extentY;
    }

    public void SetExtentY(short value)
    {
        WriteAt(42, value);
        this.extentY = value;
    }

    public short GetSpacing()
    {
        return spacing;
    }

    public void SetSpacing(short value)
    {
        WriteAt(50, value);
        this.spacing = value;
    }

    public bool IsMasked()
    {
        // Masking is bit 4 (value 16) of the control word.
        return (this.control & (1 << 4)) == (1 << 4);
    }

    public void SetMasked(bool value)
    {
        if (value)
        {
            // Going through SetControl writes the changed control word into the table bytes as
            // well as the field.
            SetControl((ushort)(this.control | (1 << 4)));
        }
        else
        {
            SetControl((ushort)(this.control & ~(1 << 4)));
        }
    }
}
