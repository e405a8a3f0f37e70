/// <summary>
/// Holds numeric text as ASCII bytes and connects it to segment writers, decoders and a shared
/// NumericStringType converter. Text is checked only when validate is true, allowing ASCII digits
/// and spaces. The public byte constructor and GetOctets clone the array, while FromBytesUnchecked
/// shares it. Segments and decoders use tag class 0 and number 18 unless a tag is given. Equality
/// and hashing follow the byte contents. FromObject maps null to null, passes instances and
/// archived values through, parses byte arrays, and otherwise throws ArgumentException, which also
/// wraps parse IOExceptions.
/// </summary>
internal sealed class NumericString : ByteTokenBase {
    private readonly byte[] contents;

    public NumericString(string text) : this(text, false) { }

    public NumericString(string text, bool validate) {
        if (text == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077919283));
        }
        if (validate && !IsValidNumericText(text)) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077920173), StringTable2.Lookup(-2077919238));
        }
        contents = TextConverter.StringToAsciiBytes(text);
    }

    public NumericString(byte[] contents) : this(contents, true) { }

    internal NumericString(byte[] contents, bool clone) {
        if (contents == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077919241));
        }
        this.contents = clone ? ByteArrayHelper.Clone(contents) : contents;
    }

    public static NumericString FromObject(object value) {
        if (value == null) {
            return null;
        }
        NumericString numeric = value as NumericString;
        if (numeric != null) {
            return numeric;
        }
        IArchiveHolder holder = value as IArchiveHolder;
        if (holder != null) {
            if (!(value is AsnObject)) {
                NumericString archived = holder.Archive() as NumericString;
                if (archived != null) {
                    return archived;
                }
            }
        } else {
            byte[] bytes = value as byte[];
            if (bytes != null) {
                try {
                    return (NumericString)NumericString.NumericStringType.Instance.EnsureFromBytes(bytes);
                } catch (System.IO.IOException exception) {
                    throw new System.ArgumentException(StringTable2.Lookup(-2077919252) + exception.Message);
                }
            }
        }
        throw new System.ArgumentException(StringTable2.Lookup(-2077904818) + TypeNameFormatter2.GetTypeName(value));
    }

    public static NumericString ReadFrom(SourceStream source, bool declaredExplicit) {
        return (NumericString)NumericString.NumericStringType.Instance.EnsureFromSource(source, declaredExplicit);
    }

    public static NumericString CastOrNull(NodeBase2 node) {
        if (node == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077919691));
        }
        NumericString numeric = node as NumericString;
        if (numeric != null) {
            return numeric;
        }
        return null;
    }

    public static NumericString ReadOptional(SourceStream source, bool declaredExplicit) {
        return (NumericString)NumericString.NumericStringType.Instance.ConvertFromSource(source, declaredExplicit);
    }

    public override string GetString() {
        return TextConverter.AsciiBytesToString(contents);
    }

    public byte[] GetOctets() {
        return ByteArrayHelper.Clone(contents);
    }

    internal override IFrameSink CreateSegment(int encoding) {
        return new BinaryPayload2(0, 18, contents);
    }

    internal override IFrameSink CreateSegment(int encoding, int tagClass, int tagNo) {
        return new BinaryPayload2(tagClass, tagNo, contents);
    }

    internal sealed override OrderedItem CreateDecoder() {
        return new ByteReader2(0, 18, contents);
    }

    internal sealed override OrderedItem CreateDecoder(int tagClass, int tagNo) {
        return new ByteReader2(tagClass, tagNo, contents);
    }

    protected override bool MatchesOther(AsnObject other) {
        NumericString that = other as NumericString;
        return that != null && ByteArrayHelper.AreEqual(contents, that.contents);
    }

    protected override int ComputeHash() {
        return ByteArrayHelper.ComputeHashCode(contents);
    }

    public static bool IsValidNumericText(string text) {
        foreach (char ch in text) {
            if (ch > 127 || (ch != ' ' && !char.IsDigit(ch))) {
                return false;
            }
        }
        return true;
    }

    internal static bool IsValidNumericBytes(byte[] bytes) {
        foreach (byte b in bytes) {
            if (b != 32 && (uint)(b - 48) > 9u) {
                return false;
            }
        }
        return true;
    }

    internal static NumericString FromBytesUnchecked(byte[] bytes) {
        return new NumericString(bytes, false);
    }

    internal sealed class NumericStringType : ValueConverter5 {
        private NumericStringType() : base(typeof(NumericString), 18) { }

        internal static readonly ValueConverter5 Instance = new NumericString.NumericStringType();
    }
}
