/*
 * Wraps a fixed-layout binary header block, parsing it once into typed fields and letting each
 * field be rewritten in place. The constructor reads every field in sequence from the byte array
 * also handed to the base class, and the version decides how many optional trailing fields exist.
 * Each setter writes the new value into the base buffer at the field's byte offset and then
 * updates the cached field, so getters never reread the buffer. The offsets in the setters must
 * match the read order in the constructor.
 */
using System;

internal sealed class Footer : ResourceEntryWriter
{
    /// <summary>
    /// Read first; it decides whether the size/limit group and the start-to-depth group follow the
    /// fixed 78-byte part.
    /// </summary>
    private ushort _version;
    private short _revision;
    private ushort _flags;
    private ushort _level;
    private ushort _columns;
    private short _top;
    private short _left;
    private short _bottom;
    private short _right;
    private short _baseX;
    private short _baseY;
    private short _shift;
    private short _ratio;
    private short _scale;
    private short _offset;
    private short _tilt;
    /// <summary>
    /// Always exactly 10 bytes, occupying offsets 32 to 41.
    /// </summary>
    private byte[] _label;
    private uint _timestamp;
    private uint _checksum;
    private uint _magic;
    private uint _mask;
    /// <summary>
    /// Always exactly 4 bytes, occupying offsets 58 to 61.
    /// </summary>
    private byte[] _signature;
    private ushort _order;
    private ushort _group;
    private ushort _kind;
    private short _gain;
    private short _bias;
    private short _delta;
    private ushort _span;
    private ushort _extent;
    /// <summary>
    /// Stays 0 when the version is 0, because then it is never read.
    /// </summary>
    private uint _size;
    private uint _limit;
    /// <summary>
    /// This field and the four after it stay 0 unless the version is 2 or higher.
    /// </summary>
    private short _start;
    private short _end;
    private ushort _mode;
    private ushort _format;
    private ushort _depth;

    /// <summary>
    /// Only three block lengths are accepted: 78 bytes for version 0, 86 for version 1 (78 plus two
    /// 4-byte values) and 96 for version 2 or higher (86 plus five 2-byte values). Any other
    /// length, or any mismatch with the stored version, ends in the exception below.
    /// </summary>
    public Footer(byte[] head) : base(FourCharCode.Standard, head)
    {
        // Fields are consumed strictly in declaration order, so the position after each read
        // equals the next setter's offset.
        BigEndianReader4 reader = new BigEndianReader4(head);
        _version = reader.ReadUInt16();
        _revision = reader.ReadInt16();
        _flags = reader.ReadUInt16();
        _level = reader.ReadUInt16();
        _columns = reader.ReadUInt16();
        _top = reader.ReadInt16();
        _left = reader.ReadInt16();
        _bottom = reader.ReadInt16();
        _right = reader.ReadInt16();
        _baseX = reader.ReadInt16();
        _baseY = reader.ReadInt16();
        _shift = reader.ReadInt16();
        _ratio = reader.ReadInt16();
        _scale = reader.ReadInt16();
        _offset = reader.ReadInt16();
        _tilt = reader.ReadInt16();
        _label = new byte[10];
        for (int i = 0; i < _label.Length; i++)
        {
            _label[i] = reader.ReadByte();
        }

        _timestamp = reader.ReadUInt32();
        _checksum = reader.ReadUInt32();
        _magic = reader.ReadUInt32();
        _mask = reader.ReadUInt32();
        _signature = new byte[4];
        for (int i = 0; i < _signature.Length; i++)
        {
            _signature[i] = reader.ReadByte();
        }

        _order = reader.ReadUInt16();
        _group = reader.ReadUInt16();
        _kind = reader.ReadUInt16();
        _gain = reader.ReadInt16();
        _bias = reader.ReadInt16();
        _delta = reader.ReadInt16();
        _span = reader.ReadUInt16();
        _extent = reader.ReadUInt16();
        // _version was read as the first field, so GetVersion already returns the parsed value
        // here.
        if (GetVersion() > 0)
        {
            _size = reader.ReadUInt32();
            _limit = reader.ReadUInt32();
            if (GetVersion() > 1)
            {
                _start = reader.ReadInt16();
                _end = reader.ReadInt16();
                _mode = reader.ReadUInt16();
                _format = reader.ReadUInt16();
                _depth = reader.ReadUInt16();
            }
        }

        // Rejects both truncated and oversized input. For example, a version-1 header of 96 bytes
        // stops at position 86 and throws.
        if (reader.GetPosition() != head.Length)
        {
            throw new InvalidOperationException("No Raw file or unknown format");
        }
    }

    public ushort GetVersion()
    {
        return _version;
    }

    public void SetVersion(ushort value)
    {
        // The buffer is written before the cache, so if the write throws the cached value stays
        // consistent with the buffer. Changing the version does not re-layout the block; the
        // optional fields read or skipped at construction stay as they were.
        WriteUShortField(0, value);
        _version = value;
    }

    public short GetRevision()
    {
        return _revision;
    }

    public void SetRevision(short value)
    {
        WriteField(2, value);
        _revision = value;
    }

    public ushort GetFlags()
    {
        return _flags;
    }

    public void SetFlags(ushort value)
    {
        WriteUShortField(4, value);
        _flags = value;
    }

    public ushort GetLevel()
    {
        return _level;
    }

    public void SetLevel(ushort value)
    {
        WriteUShortField(6, value);
        _level = value;
    }

    public ushort GetColumns()
    {
        return _columns;
    }

    public void SetColumns(ushort value)
    {
        WriteUShortField(8, value);
        _columns = value;
    }

    public short GetTop()
    {
        return _top;
    }

    public void SetTop(short value)
    {
        WriteField(10, value);
        _top = value;
    }

    public short GetLeft()
    {
        return _left;
    }

    public void SetLeft(short value)
    {
        WriteField(12, value);
        _left = value;
    }

    public short GetBottom()
    {
        return _bottom;
    }

    public void SetBottom(short value)
    {
        WriteField(14, value);
        _bottom = value;
    }

    public short GetRight()
    {
        return _right;
    }

    public void SetRight(short value)
    {
        WriteField(16, value);
        _right = value;
    }

    public short GetBaseX()
    {
        return _baseX;
    }

    public void SetBaseX(short value)
    {
        WriteField(18, value);
        _baseX = value;
    }

    public short GetBaseY()
    {
        return _baseY;
    }

    public void SetBaseY(short value)
    {
        WriteField(20, value);
        _baseY = value;
    }

    public short GetShift()
    {
        return _shift;
    }

    public void SetShift(short value)
    {
        WriteField(22, value);
        _shift = value;
    }

    public short GetRatio()
    {
        return _ratio;
    }

    public void SetRatio(short value)
    {
        WriteField(24, value);
        _ratio = value;
    }

    public short GetScale()
    {
        return _scale;
    }

    public void SetScale(short value)
    {
        WriteField(26, value);
        _scale = value;
    }

    public short GetOffset()
    {
        return _offset;
    }

    public void SetOffset(short value)
    {
        WriteField(28, value);
        _offset = value;
    }

    public short GetTilt()
    {
        return _tilt;
    }

    public void SetTilt(short value)
    {
        WriteField(30, value);
        _tilt = value;
    }

    /// <summary>
    /// Returns the cached array itself, so changing its elements alters neither the buffer nor goes
    /// through WriteField.
    /// </summary>
    public byte[] GetLabel()
    {
        return _label;
    }

    public void SetLabel(byte[] value)
    {
        // Null or wrong-length input is rejected before any byte is written, so the buffer is
        // never partly updated by a bad argument.
        if (value == null)
        {
            throw new ArgumentNullException(nameof(value));
        }

        if (value.Length != 10)
        {
            throw new ArgumentException("The length of the image time bytes must be 10.");
        }

        // Writes one byte at a time at offsets 32 through 41.
        for (int i = 0; i < 10; i++)
        {
            WriteField(32 + i, value[i]);
        }

        // Keeps the caller's array, not a copy.
        _label = value;
    }

    public uint GetTimestamp()
    {
        return _timestamp;
    }

    public void SetTimestamp(uint value)
    {
        // Offset 42 is 32 plus the 10 label bytes.
        WriteField(42, value);
        _timestamp = value;
    }

    public uint GetChecksum()
    {
        return _checksum;
    }

    public void SetChecksum(uint value)
    {
        // Each 4-byte field advances the offset by 4: 42, 46, 50, 54.
        WriteField(46, value);
        _checksum = value;
    }

    public uint GetMagic()
    {
        return _magic;
    }

    public void SetMagic(uint value)
    {
        WriteField(50, value);
        _magic = value;
    }

    public uint GetMask()
    {
        return _mask;
    }

    public void SetMask(uint value)
    {
        WriteField(54, value);
        _mask = value;
    }

    public byte[] GetSignature()
    {
        return _signature;
    }

    /// <summary>
    /// Length is checked before writing, as in SetLabel.
    /// </summary>
    public void SetSignature(byte[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(nameof(value));
        }

        if (value.Length != 4)
        {
            throw new ArgumentException("Length of the reserved bytes is 4.");
        }

        for (int i = 0; i < 4; i++)
        {
            // Writes offsets 58 through 61, directly after the mask at 54.
            WriteField(58 + i, value[i]);
        }

        _signature = value;
    }

    public ushort GetOrder()
    {
        return _order;
    }

    public void SetOrder(ushort value)
    {
        // Offset 62 is 58 plus the 4 signature bytes.
        WriteUShortField(62, value);
        _order = value;
    }

    public ushort GetGroup()
    {
        return _group;
    }

    public void SetGroup(ushort value)
    {
        WriteUShortField(64, value);
        _group = value;
    }

    public ushort GetKind()
    {
        return _kind;
    }

    public void SetKind(ushort value)
    {
        WriteUShortField(66, value);
        _kind = value;
    }

    public short GetGain()
    {
        return _gain;
    }

    public void SetGain(short value)
    {
        WriteField(68, value);
        _gain = value;
    }

    public short GetBias()
    {
        return _bias;
    }

    public void SetBias(short value)
    {
        WriteField(70, value);
        _bias = value;
    }

    public short GetDelta()
    {
        return _delta;
    }

    public void SetDelta(short value)
    {
        WriteField(72, value);
        _delta = value;
    }

    public ushort GetSpan()
    {
        return _span;
    }

    public void SetSpan(ushort value)
    {
        WriteUShortField(74, value);
        _span = value;
    }

    public ushort GetExtent()
    {
        return _extent;
    }

    public void SetExtent(ushort value)
    {
        // Offset 76 holds the last field of the fixed part, which ends at byte 78.
        WriteUShortField(76, value);
        _extent = value;
    }

    public uint GetSize()
    {
        return _size;
    }

    public void SetSize(uint value)
    {
        // Offset 78 lies in the version-1 extension, right after the extent at 76.
        WriteField(78, value);
        _size = value;
    }

    public uint GetLimit()
    {
        return _limit;
    }

    public void SetLimit(uint value)
    {
        // The version-1 extension ends at 86, where the version-2 fields begin.
        WriteField(82, value);
        _limit = value;
    }

    public short GetStart()
    {
        return _start;
    }

    public void SetStart(short value)
    {
        // First field of the version-2 extension; the following fields sit at 88, 90, 92 and 94.
        WriteField(86, value);
        _start = value;
    }

    public short GetEnd()
    {
        return _end;
    }

    public void SetEnd(short value)
    {
        WriteField(88, value);
        _end = value;
    }

    public ushort GetMode()
    {
        return _mode;
    }

    public void SetMode(ushort value)
    {
        WriteUShortField(90, value);
        _mode = value;
    }

    public ushort GetFormat()
    {
        return _format;
    }

    public void SetFormat(ushort value)
    {
        WriteUShortField(92, value);
        _format = value;
    }

    public ushort GetDepth()
    {
        return _depth;
    }

    public void SetDepth(ushort value)
    {
        // Offset 94 plus 2 bytes gives the 96-byte full length.
        WriteUShortField(94, value);
        _depth = value;
    }
}
