/// <summary>
/// Holds a three-part key made of a code, an index and a dvk kind, and compares keys by value. The
/// byte constructor reads code at codeOffset, index at offset 2 and kind from byte 4. ToBytes packs
/// the same three values back, CloneKey chains the two, and equality and hashing use all three
/// fields.
/// </summary>
[ConfigurationAttribute((FormatKind)1)]
internal sealed class CompositeKey : System.ICloneable
{
    /// <summary>
    /// Never assigned, so it stays 0 and code is read from the first two bytes.
    /// </summary>
    private readonly int codeOffset;

    [SerializedAttribute]
    private dvk kind;

    [SerializedAttribute]
    private ushort index;

    [SerializedAttribute]
    private ushort code;
    private readonly int size = 16;
    private readonly int indexOffset = 2;

    [DefaultConstructorAttribute]
    public CompositeKey()
    {
    }

    public CompositeKey(byte[] data)
    {
        if (data == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522759493));
        }

        if (data.Length != 5)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522759502), StringTable.GetString(1522759475) + 5.ToString() + StringTable.GetString(1522932884));
        }

        // BitConverter reads in the machine's byte order.
        this.code = System.BitConverter.ToUInt16(data, this.codeOffset);
        this.index = System.BitConverter.ToUInt16(data, this.indexOffset);
        this.kind = (dvk)data[4];
    }

    public dvk GetKind()
    {
        return this.kind;
    }

    public void SetKind(dvk value)
    {
        this.kind = value;
    }

    public ushort GetIndex()
    {
        return this.index;
    }

    public void SetIndex(ushort value)
    {
        this.index = value;
    }

    public ushort GetCode()
    {
        return this.code;
    }

    public void SetCode(ushort value)
    {
        this.code = value;
    }

    /// <summary>
    /// Two nulls are equal and a single null is not; otherwise EqualsKey compares the three fields.
    /// </summary>
    public static bool operator ==(CompositeKey left, CompositeKey right)
    {
        if ((object)left == null)
        {
            return (object)right == null;
        }
        else
        {
            if ((object)right == null)
            {
                return (object)left == null;
            }
        }

        return left.EqualsKey(right);
    }

    public static bool operator !=(CompositeKey left, CompositeKey right)
    {
        return !(left == right);
    }

    public override bool Equals(object obj)
    {
        return obj is CompositeKey && EqualsKey((CompositeKey)obj);
    }

    public bool EqualsKey(CompositeKey other)
    {
        return this.code == other.code && this.index == other.index && this.kind == other.kind;
    }

    /// <summary>
    /// Seed 17 and multiplier 23 fold the fields in a fixed order, so keys that compare equal hash
    /// alike.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 17;
        hash = 23 * hash + this.code.GetHashCode();
        hash = 23 * hash + this.index.GetHashCode();
        hash = 23 * hash + this.kind.GetHashCode();
        return hash;
    }

    /// <summary>
    /// Round-trips through ToBytes. If BinaryPacker does not return exactly 5 bytes, the byte
    /// constructor throws ArgumentOutOfRangeException.
    /// </summary>
    public CompositeKey CloneKey()
    {
        return new CompositeKey(this.ToBytes());
    }

    public byte[] ToBytes()
    {
        return BinaryPacker.PackBytes(new object[] {this.code, this.index, (byte)this.kind});
    }

    object System.ICloneable.Clone()
    {
        return this.CloneKey();
    }
}
