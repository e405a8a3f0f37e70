/*
 * Holds four ushort edge values (top, left, bottom, right), a RecordKind and a PackedValue, and
 * converts them to and from a 10-byte array. The byte constructor reads the edges as UInt16 at
 * offsets 0, 2, 4 and 6, the kind at 8 and the packed value at 9. ToBytes passes the same fields
 * in that order to BinaryPacker.PackBytes, and Duplicate and Clone copy a record by feeding
 * ToBytes back into that constructor. Equality and hashing compare all six fields by value, and
 * _extraInfoSync serializes access to the packed value in its accessors, GetHashCode and ToBytes.
 */
#region Usings

using System;

#endregion

[Configuration(FormatKind.Binary)]
internal sealed class ImageHeaderRecord : ICloneable
{
    [Serialized]
    private ushort _right;

    [Serialized]
    private ushort _bottom;

    [Serialized]
    private RecordKind _kind;

    [Serialized]
    private ushort _top;

    [Serialized]
    private ushort _left;

    /// <summary>
    /// Locks only _extraInfo; the edge and kind fields are read and written without it.
    /// </summary>
    private readonly object _extraInfoSync = new object();

    [Serialized]
    private PackedValue _extraInfo = new PackedValue();
    #region [Constructors]

    [DefaultConstructor]
    public ImageHeaderRecord()
    {
    }

    public ImageHeaderRecord(ushort top, ushort left, ushort bottom, ushort right, RecordKind kind,
        PackedValue extraInfo)
    {
        this._top = top;
        this._left = left;
        this._bottom = bottom;
        this._right = right;
        this._kind = kind;
        this._extraInfo = extraInfo;
    }

    public ImageHeaderRecord(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522759630));
        }

        // Any length other than exactly 10 is rejected, longer arrays included.
        if (data.Length != 10)
        {
            throw new ArgumentOutOfRangeException(
                StringTable.GetString(1522759603) + (10).ToString() + StringTable.GetString(1522904456));
        }

        // BitConverter uses the machine's byte order, so the same bytes decode to different edge
        // values on a big-endian host.
        this._top = BitConverter.ToUInt16(data, 0);
        this._left = BitConverter.ToUInt16(data, 2);
        this._bottom = BitConverter.ToUInt16(data, 4);
        this._right = BitConverter.ToUInt16(data, 6);
        this._kind = (RecordKind) data[8];
        this._extraInfo = new PackedValue(data[9]);
    }
    #endregion

    #region [Accessors]

    public PackedValue GetExtraInfo()
    {
        lock (_extraInfoSync)
        {
            return _extraInfo;
        }
    }

    public void SetExtraInfo(PackedValue value)
    {
        lock (_extraInfoSync)
        {
            _extraInfo = value;
        }
    }

    public ushort GetRight()
    {
        return _right;
    }

    public void SetRight(ushort value)
    {
        _right = value;
    }

    public ushort GetBottom()
    {
        return _bottom;
    }

    public void SetBottom(ushort value)
    {
        _bottom = value;
    }

    public RecordKind GetKind()
    {
        return _kind;
    }

    public void SetKind(RecordKind value)
    {
        _kind = value;
    }

    public ushort GetTop()
    {
        return _top;
    }

    public void SetTop(ushort value)
    {
        _top = value;
    }

    public ushort GetLeft()
    {
        return _left;
    }

    public void SetLeft(ushort value)
    {
        _left = value;
    }
    #endregion

    #region [Overrided Methods]

    public static bool operator ==(ImageHeaderRecord a, ImageHeaderRecord b)
    {
        // Two null references compare equal and exactly one null compares unequal; otherwise the
        // fields are compared by ValueEquals.
        if (ReferenceEquals(a, null))
        {
            return ReferenceEquals(b, null);
        }
        if (ReferenceEquals(b, null))
        {
            return ReferenceEquals(a, null);
        }

        return a.ValueEquals(b);
    }

    public static bool operator !=(ImageHeaderRecord a, ImageHeaderRecord b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        // A null or an object of another type gives false.
        return obj is ImageHeaderRecord && this.ValueEquals((ImageHeaderRecord)obj);
    }

    public bool ValueEquals(ImageHeaderRecord other)
    {
        return this._top == other._top && this._left == other._left && this._bottom == other._bottom && this._right == other._right &&
               this._kind == other._kind && this._extraInfo == other._extraInfo;
    }

    public override int GetHashCode()
    {
        int hashValue = 17;
        hashValue = hashValue * 23 + this._top.GetHashCode();
        hashValue = hashValue * 23 + this._left.GetHashCode();
        hashValue = hashValue * 23 + this._bottom.GetHashCode();
        hashValue = hashValue * 23 + this._right.GetHashCode();
        hashValue = hashValue * 23 + this._kind.GetHashCode();
        // A null packed value adds no term at all, so its hash is one multiply-and-add shorter
        // than for a non-null value.
        lock (_extraInfoSync)
        {
            if (this._extraInfo != null)
            {
                hashValue = hashValue * 23 + this._extraInfo.GetHashCode();
            }
        }

        return hashValue;
    }
    #endregion

    #region [Public Methods]

    public ImageHeaderRecord Duplicate()
    {
        // The copy gets a fresh PackedValue built from the byte at offset 9, so it shares no
        // PackedValue object with this record. PackBytes must yield exactly 10 bytes in
        // constructor order, or the byte constructor throws.
        return new ImageHeaderRecord(ToBytes());
    }

    public byte[] ToBytes()
    {
        byte extraBytes;
        lock (_extraInfoSync)
        {
            // A null packed value is written as 0, so after a round trip it comes back as new
            // PackedValue(0) rather than null.
            extraBytes = (this._extraInfo != null) ? this._extraInfo.ToByte() : (byte) 0;
        }

        return BinaryPacker.PackBytes(new object[]
        {
            this._top, this._left, this._bottom, this._right, (byte) this._kind, extraBytes
        });
    }
    #endregion

    /// <summary>
    /// Explicit implementation, so Clone is reached only through an ICloneable reference; other
    /// callers use Duplicate.
    /// </summary>
    object ICloneable.Clone()
    {
        return Duplicate();
    }
}
