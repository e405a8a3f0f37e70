/// <summary>
/// Holds a non-negative integer as a byte array plus the index of its first significant byte, built
/// from an int, a long, a BigNumber or raw content bytes. Each constructor rejects negative input:
/// the numeric ones by sign, the byte one by the high bit of the first byte after HeaderBlock has
/// validated the encoding. FromObject, ReadFrom and ReadOptional go through the nested
/// IntegerFactory singleton, and FromCachedBytes shares instances for small single-byte contents.
/// Equality, hashing, encoding and ToBigNumber use the whole array, while IntValue, EqualsInt and
/// EqualsBigNumber read from start onward.
/// </summary>
internal class Asn1Integer : AsnObject {
    /// <summary>
    /// Content bytes. When the internal constructor is called with clone false, this is the
    /// caller's own array and is not copied.
    /// </summary>
    private readonly byte[] bytes;
    /// <summary>
    /// Offset of the first significant byte. It is 0 for the numeric constructors and comes from
    /// HeaderBlock.GetSignificantStart for the byte constructors.
    /// </summary>
    private readonly int start;
    public Asn1Integer(int value) {
        if (value < 0) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077920486), StringTable2.Lookup(-2077920452));
        }
        bytes = BigNumber.FromInt32(value).ToByteArray();
        start = 0;
    }
    public Asn1Integer(long value) {
        if (value < 0L) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077920486), StringTable2.Lookup(-2077920471));
        }
        bytes = BigNumber.FromInt64(value).ToByteArray();
        start = 0;
    }
    public Asn1Integer(BigNumber value) {
        if (value.GetSign() < 0) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077920486), StringTable2.Lookup(-2077920474));
        }
        bytes = value.ToByteArray();
        start = 0;
    }
    /// <summary>
    /// The public byte constructor always copies, so later changes to the caller's array cannot
    /// alter this value.
    /// </summary>
    public Asn1Integer(byte[] contents) : this(contents, true) {
    }
    internal Asn1Integer(byte[] contents, bool clone) {
        if (HeaderBlock.HasInvalidEncoding(contents)) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077920429), StringTable2.Lookup(-2077920392));
        }
        // This uses the same first message argument as the numeric sign checks: a first byte with
        // its high bit set is refused in the same way as a negative number.
        if ((contents[0] & 128) != 0) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077920486), StringTable2.Lookup(-2077920395));
        }
        bytes = clone ? ByteArrayHelper.Clone(contents) : contents;
        start = HeaderBlock.GetSignificantStart(bytes);
    }
    /// <summary>
    /// Lazily filled instances for single-byte contents 0 through 11, used only by FromCachedBytes.
    /// </summary>
    private static readonly Asn1Integer[] SmallValueCache = new Asn1Integer[12];
    /// <summary>
    /// Null returns null and an existing instance is returned unchanged. An IArchiveHolder that is
    /// not itself an AsnObject is archived and returned if the result is an Asn1Integer. A byte[]
    /// is parsed by the factory, and an IOException becomes an ArgumentException with its message
    /// appended. Everything else throws, including holders whose archive is another type.
    /// </summary>
    public static Asn1Integer FromObject(object value) {
        if (value == null) {
            return null;
        }
        Asn1Integer integer = value as Asn1Integer;
        if (integer != null) {
            return integer;
        }
        IArchiveHolder holder = value as IArchiveHolder;
        if (holder != null) {
            if (!(value is AsnObject)) {
                Asn1Integer archived = (object)holder.Archive() as Asn1Integer;
                if (archived != null) {
                    return archived;
                }
            }
        } else {
            byte[] encoded = value as byte[];
            if (encoded != null) {
                try {
                    return (Asn1Integer)(object)Asn1Integer.IntegerFactory.Factory.EnsureFromBytes(encoded);
                } catch (System.IO.IOException exception) {
                    throw new System.ArgumentException(StringTable2.Lookup(-2077920414) + exception.Message);
                }
            }
        }
        throw new System.ArgumentException(StringTable2.Lookup(-2077904818) + TypeNameFormatter2.GetTypeName(value));
    }
    public static Asn1Integer ReadFrom(SourceStream source, bool declaredExplicit) {
        return (Asn1Integer)(object)Asn1Integer.IntegerFactory.Factory.EnsureFromSource(source, declaredExplicit);
    }
    /// <summary>
    /// A null node throws rather than returning null. A non-null node of another type gives null.
    /// </summary>
    public static Asn1Integer FromNullable(NodeBase2 node) {
        if (node == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077920329));
        }
        Asn1Integer integer = (object)node as Asn1Integer;
        if (integer != null) {
            return integer;
        }
        return null;
    }
    public static Asn1Integer ReadOptional(SourceStream source, bool declaredExplicit) {
        return (Asn1Integer)(object)Asn1Integer.IntegerFactory.Factory.ConvertFromSource(source, declaredExplicit);
    }
    public BigNumber ToBigNumber() {
        return new BigNumber(bytes);
    }
    public bool EqualsInt(int value) {
        // More than four significant bytes cannot equal an int, so the length check answers false
        // before any conversion, for example for five bytes after start.
        return bytes.Length - start <= 4 && HeaderBlock.ToInt32(bytes, start, -1) == value;
    }
    public bool EqualsBigNumber(BigNumber value) {
        // A null value gives false. The cheap 32-bit comparison runs first, and a BigNumber is
        // built from the bytes only when those two readings agree.
        return value != null && HeaderBlock.ToInt32(bytes, start, -1) == value.IntValue() && this.ToBigNumber().Equals(value);
    }
    public int IntValue() {
        // The same four-byte limit as EqualsInt, but here an oversized value throws
        // ArithmeticException instead of truncating.
        if (bytes.Length - start > 4) {
            throw new System.ArithmeticException(StringTable2.Lookup(-2077920340));
        }
        return HeaderBlock.ToInt32(bytes, start, -1);
    }
    internal override IFrameSink CreateSegment(int encoding) {
        // The encoding argument is ignored. The default form always uses tag class 0 and number
        // 10, while the Range variants take the caller's tag class and number.
        return new BinaryPayload2(0, 10, bytes);
    }
    internal override IFrameSink CreateRangeSegment(int encoding, int tagClass, int tagNumber) {
        return new BinaryPayload2(tagClass, tagNumber, bytes);
    }
    internal sealed override OrderedItem CreateEnumerator() {
        return new ByteReader2(0, 10, bytes);
    }
    internal sealed override OrderedItem CreateRangeEnumerator(int tagClass, int tagNumber) {
        return new ByteReader2(tagClass, tagNumber, bytes);
    }
    /// <summary>
    /// Compares raw byte arrays. For example, contents {0, 5} and {5} are unequal even though they
    /// read the same number, and ComputeHash hashes the same bytes to stay consistent with this.
    /// </summary>
    protected override bool MatchesValue(AsnObject other) {
        Asn1Integer that = (object)other as Asn1Integer;
        if (that == null) {
            return false;
        }
        return ByteArrayHelper.AreEqual(bytes, that.bytes);
    }
    protected override int ComputeHash() {
        return ByteArrayHelper.ComputeHashCode(bytes);
    }
    /// <summary>
    /// Contents longer than one byte always produce a new instance, and empty contents throw. A
    /// single byte below 12 is cached: {7} returns the same object on every call, while {200}
    /// creates a new one each time. A cached instance keeps the first caller's array when clone is
    /// false.
    /// </summary>
    internal static Asn1Integer FromCachedBytes(byte[] contents, bool clone) {
        if (contents.Length > 1) {
            return new Asn1Integer(contents, clone);
        }
        if (contents.Length == 0) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077920316), StringTable2.Lookup(-2077920741));
        }
        int value = contents[0];
        if (value >= SmallValueCache.Length) {
            return new Asn1Integer(contents, clone);
        }
        Asn1Integer cached = SmallValueCache[value];
        if (cached == null) {
            SmallValueCache[value] = cached = new Asn1Integer(contents, clone);
        }
        return cached;
    }
    internal sealed class IntegerFactory : ValueConverter5 {
        /// <summary>
        /// Registers Asn1Integer with the base converter under the number 10, matching the tag used
        /// by CreateSegment and CreateEnumerator.
        /// </summary>
        private IntegerFactory() : base(typeof(Asn1Integer), 10) {
        }
        internal static readonly ValueConverter5 Factory = new Asn1Integer.IntegerFactory();
    }
}
