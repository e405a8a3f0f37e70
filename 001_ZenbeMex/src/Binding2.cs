/// <summary>
/// Groups several small internal types: a named tree node that forwards wrapping calls to a
/// resolver it holds, a binary packet read as a profile, payload and footer, a text literal with an
/// optional range and two flags, a UTF-8 record that must end in a zero byte, a candidate filter, a
/// layout element for a frame, and an immutable-dictionary converter. Packet lengths are set by the
/// profile read first, so its three parts must be read in that order. The types share no state with
/// each other.
/// </summary>
internal sealed class Binding2<T> : INamedNode where T : struct
{
    private string name;
    private System.Collections.Generic.List<INamedNode> children;
    private readonly INamedWrapper<T> wrapper;
    internal Binding2(string name, INamedWrapper<T> wrapper, System.Collections.Generic.List<INamedNode> children)
    {
        Name(name);
        this.wrapper = wrapper;
        // A null children argument is replaced by a new empty list, so a newly built node never
        // starts with a null child list.
        set_Children(children ?? new System.Collections.Generic.List<INamedNode>());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string Name()
    {
        return name;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Name(string value)
    {
        name = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public System.Collections.Generic.List<INamedNode> Children()
    {
        return children;
    }

    public void set_Children(System.Collections.Generic.List<INamedNode> value)
    {
        children = value;
    }

    internal INamedWrapper<T> GetResolver()
    {
        return wrapper;
    }

    /// <summary>
    /// Both Name overloads that take sources hand their arguments straight to the resolver, Wrap
    /// for one source and WrapAll for a list, and return its result unchanged.
    /// </summary>
    public IDimensionSource Name(IDimensionSource source, Context4 context)
    {
        return GetResolver().Wrap(source, context);
    }

    public IDimensionSource Name(System.Collections.Generic.List<IDimensionSource> sources, Context4 context)
    {
        return GetResolver().WrapAll(sources, context);
    }

    public bool IsEmpty()
    {
        // True only when the resolver is a TypedResolver<T>; a null resolver gives false, because
        // an is-test fails on null.
        return GetResolver() is TypedResolver<T>;
    }
}

internal sealed class Packet : IBytesProvider
{
    private readonly CodecProfile header;

    private readonly byte[] payload;

    private readonly byte[] footer;

    public Packet(CodecProfile header, byte[] payload, byte[] footer)
    {
        this.header = header;
        this.payload = payload;
        this.footer = footer;
    }

    /// <summary>
    /// The profile must be read first because it sets both lengths: with BitWidth 4 and Limit 3,
    /// the payload is 4 bytes and the footer is 3 * 4 = 12 bytes.
    /// </summary>
    internal static Packet ReadPacket(System.IO.BinaryReader reader)
    {
        CodecProfile profile = CodecProfile.Read(reader);
        byte[] payloadBytes = EndianReader.ReadExactBytes(reader, profile.BitWidth());
        byte[] footerBytes = EndianReader.ReadExactBytes(reader, profile.Limit() * profile.BitWidth());
        return new Packet(profile, payloadBytes, footerBytes);
    }

    public byte[] CopyPayload()
    {
        return ByteArrayHelper.Copy(payload);
    }

    public byte[] CopyFooter()
    {
        return ByteArrayHelper.Copy(footer);
    }

    public CodecProfile GetHeader()
    {
        return header;
    }

    public override bool Equals(object obj)
    {
        if (this == obj)
        {
            return true;
        }

        Packet other = obj as Packet;
        if (other == null)
        {
            return false;
        }

        // Reference identity returns early; otherwise the header, the payload and the footer must
        // all match, and the header is compared through its own Equals.
        return object.Equals(header, other.header) && ByteArrayHelper.AreEqual(payload, other.payload) && ByteArrayHelper.AreEqual(footer, other.footer);
    }

    public override int GetHashCode()
    {
        // Folds the three parts with factor 31: header hash 2, payload 5 and footer 7 give 2 * 31
        // + 5 = 67, then 67 * 31 + 7 = 2084.
        int hash = LazyHelper.HashOrZero(header);
        hash = 31 * hash + ByteArrayHelper.GetHash(payload);
        hash = 31 * hash + ByteArrayHelper.GetHash(footer);
        return hash;
    }

    public byte[] GetBytes()
    {
        // Writes the header's Id as an int, followed by the payload bytes and then the footer
        // bytes.
        return BinaryBuilder.Create().WriteInt(header.Id()).Write(payload)
            .Write(footer)
            .ToArray();
    }

    /// <summary>
    /// Returns the stored array itself, so writes through it change this packet's equality and
    /// hash.
    /// </summary>
    public byte[] RawPayload()
    {
        return payload;
    }

    public byte[] RawFooter()
    {
        return footer;
    }
}

internal sealed class Literal
{
    private readonly bool optional;

    private readonly bool repeated;

    private readonly string text;

    private readonly NumericRange span;

    /// <summary>
    /// Leaves span null and both flags false, so ToString returns the text alone.
    /// </summary>
    internal Literal(string text)
    {
        this.text = text;
    }

    internal Literal(string text, int start, int end) : this(text, start, end, false, false)
    {
    }

    internal Literal(string text, int start, int end, bool optional, bool repeated)
        : this(text)
    {
        span = new NumericRange(start, end);
        this.optional = optional;
        this.repeated = repeated;
    }

    internal string GetText()
    {
        return text;
    }

    internal NumericRange GetSpan()
    {
        return span;
    }

    internal bool IsOptional()
    {
        return optional;
    }

    internal bool IsRepeated()
    {
        return repeated;
    }

    public override string ToString()
    {
        if (span == null)
        {
            return text;
        }

        // With a span, the output is the text, a looked-up separator, and then the span's own
        // text.
        return text + StringTable2.Lookup(-2076895500) + span?.ToString();
    }
}

internal sealed class ZeroTerminatedText : BinaryRecord5
{
    public ZeroTerminatedText(bool flag, bool extended, byte[] bytes)
        : base(RecordKind2.Text, flag, extended, bytes)
    {
        // The last byte must be zero, or the constructor throws ArgumentException.
        if (bytes[bytes.Length - 1] != 0)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077972380));
        }
    }

    public ZeroTerminatedText(bool flag, string text)
        : base(RecordKind2.Text, flag, false, ToZeroTerminatedBytes(text))
    {
    }

    public string GetText()
    {
        // Decodes every byte except the trailing zero: a 3-byte record gives a string from its
        // first 2 bytes.
        return TextConverter.Utf8BytesToStringRange(Data, 0, Data.Length - 1);
    }

    public byte[] GetBytes()
    {
        return ByteArrayHelper.Copy(Data);
    }

    private static byte[] ToZeroTerminatedBytes(string text)
    {
        // Appends the terminator to the UTF-8 bytes, so text-built records meet the same rule that
        // the byte constructor checks.
        return ByteArrayHelper.Append(TextConverter.StringToUtf8Bytes(text), (byte)0);
    }
}

internal sealed class NamedMatcher : SortedFilter
{
    private readonly string name;

    private readonly bool isStatic;

    internal NamedMatcher(string name, bool isStatic, Argument2[] arguments)
        : base(arguments)
    {
        this.name = name;
        this.isStatic = isStatic;
    }

    /// <summary>
    /// A candidate passes only if it is Named, its static flag equals this matcher's flag, and its
    /// name equals this matcher's name exactly by ordinal comparison, which is case-sensitive. Any
    /// single mismatch rejects it.
    /// </summary>
    protected sealed override bool IsAllowed(Candidate3 candidate)
    {
        if (candidate.GetKind() != MemberKind2.Named)
        {
            return false;
        }

        if (candidate.IsStatic() != isStatic)
        {
            return false;
        }

        return string.Equals(candidate.GetName(), name, System.StringComparison.Ordinal);
    }
}

internal sealed class NodeGuard : LayoutElement
{
    internal NodeGuard(TextBoxFrame frame)
        : base(frame)
    {
    }

    internal TextBoxFrame CurrentGroup()
    {
        return (TextBoxFrame)GetSource();
    }

    internal override void Layout(DocumentVisitor4 visitor)
    {
        TextBoxFrame frame = CurrentGroup();
        // A frame that directly holds another frame throws. StyledNode content is laid out between
        // the enter and exit calls, and any other content, null included, produces nothing.
        if (frame.GetContent() is TextBoxFrame)
        {
            throw new System.Exception(StringTable2.Lookup(-2076981395));
        }

        if (frame.GetContent() is StyledNode)
        {
            visitor.EnterElement(this);
            LayoutElement.LayoutChain(visitor, frame.GetContent());
            visitor.ExitElement(this);
        }
    }
}

internal sealed class ImmutableDictionaryConverter<TCollection, TKey, TValue> : DictionaryCollector<TCollection, TKey, TValue> where TCollection : System.Collections.Generic.IReadOnlyDictionary<TKey, TValue>
{
    [RequiresDynamicCode("System.Collections.Immutable converters use Reflection to find and create Immutable Collection types, which requires unreferenced code.")]
    [RequiresRuntimeCode("System.Collections.Immutable converters use Reflection to find and create Immutable Collection types, which requires unreferenced code.")]
    public ImmutableDictionaryConverter()
    {
    }
}
