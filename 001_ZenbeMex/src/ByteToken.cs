/*
 * Wraps a byte array, built from ASCII text or taken from raw bytes, as a token value. Tokens come
 * from the constructors, from FromObject, which accepts an existing token, an archive holder or
 * encoded bytes, or from the stream readers, which go through the single TokenFactory converter.
 * The bytes are fixed once constructed: ToBytes hands out a copy, equality and hashing both
 * compare the stored bytes, and the cursor and reader methods pass the stored array to payload and
 * reader objects.
 */
using System;
using System.IO;

internal sealed class ByteToken : ByteTokenBase
{
    private readonly byte[] data;

    public ByteToken(string text) : this(text, false)
    {
    }

    /// <summary>
    /// With validate set, the text must pass IsValidName before conversion, otherwise
    /// ArgumentException is thrown; without it any text is converted.
    /// </summary>
    public ByteToken(string text, bool validate)
    {
        if (text == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077923072));
        }

        if (validate && !IsValidName(text))
        {
            throw new ArgumentException(StringTable2.Lookup(-2077920173), StringTable2.Lookup(-2077923011));
        }

        data = TextConverter.StringToAsciiBytes(text);
    }

    /// <summary>
    /// The public byte constructor copies the array, so later changes to the caller's array do not
    /// reach the token.
    /// </summary>
    public ByteToken(byte[] data) : this(data, true)
    {
    }

    /// <summary>
    /// isClone true makes a copy; false keeps the caller's array as it is, which Wrap relies on, so
    /// that caller must not change the array afterwards.
    /// </summary>
    internal ByteToken(byte[] data, bool isClone)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077923030));
        }
        this.data = isClone ? ByteArrayHelper.Copy(data) : data;
    }

    public static ByteToken FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }

        ByteToken value = obj as ByteToken;

        if (value != null)
        {
            return value;
        }
        // An archive holder that is not itself an AsnObject is asked for its archived form. If the
        // holder is an AsnObject, or its archive is not a ByteToken, control falls through to the
        // final throw.
        IArchiveHolder holder = obj as IArchiveHolder;
        if (holder != null)
        {
            if (!(obj is AsnObject))
            {
                ByteToken archived = holder.Archive() as ByteToken;
                if (archived != null)
                {
                    return archived;
                }
            }
        }
        else
        {
            byte[] local = obj as byte[];
            if (local != null)
            {
                // Raw bytes are decoded by the factory; an IOException from decoding is rethrown
                // as ArgumentException with the original message appended.
                try
                {
                    return (ByteToken)TokenFactory.Factory.EnsureFromBytes(local);
                }
                catch (IOException argument)
                {
                    throw new ArgumentException(StringTable2.Lookup(-2077923033) + argument.Message);
                }
            }
        }

        throw new ArgumentException(StringTable2.Lookup(-2077904818) + TypeNameFormatter2.GetTypeName(obj));
    }

    public static ByteToken FromStream(SourceStream source, bool explicitTag)
    {
        return (ByteToken)TokenFactory.Factory.EnsureFromSource(source, explicitTag);
    }

    public static ByteToken TryCast(NodeBase2 obj)
    {
        if (obj == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077922962));
        }

        // Unlike FromObject, a node of another type yields null rather than an exception; only a
        // null argument throws.
        ByteToken local = obj as ByteToken;

        if (local != null)
            return local;
        else
            return null;
    }

    public static ByteToken FromStreamRaw(SourceStream source, bool explicitTag)
    {
        return (ByteToken)TokenFactory.Factory.ConvertFromSource(source, explicitTag);
    }

    public override string GetText()
    {
        return TextConverter.AsciiBytesToString(data);
    }

    /// <summary>
    /// Returns a copy so callers cannot alter the bytes that equality and hashing depend on.
    /// </summary>
    public byte[] ToBytes()
    {
        return ByteArrayHelper.Copy(data);
    }

    internal override IFrameSink CreateCursor(int options)
    {
        return new BinaryPayload2(0, 19, data);
    }

    internal override IFrameSink CreateCursorRange(int options, int start, int end)
    {
        return new BinaryPayload2(start, end, data);
    }

    internal sealed override OrderedItem CreateReader()
    {
        return new ByteReader2(0, 19, data);
    }

    internal sealed override OrderedItem CreateReaderRange(int start, int end)
    {
        return new ByteReader2(start, end, data);
    }

    protected override bool ContentEquals(AsnObject other)
    {
        ByteToken value = other as ByteToken;

        return value != null && ByteArrayHelper.AreEqual(data, value.data);
    }

    /// <summary>
    /// The hash comes from the same bytes that ContentEquals compares, so equal tokens hash alike.
    /// </summary>
    protected override int ComputeHashCode()
    {
        return ByteArrayHelper.ComputeHash(data);
    }

    /// <summary>
    /// Accepts only characters up to 0x7F that are letters, digits or one of the listed punctuation
    /// marks. For example "Ab 1" passes, while "a_b" fails on the underscore. An empty string
    /// passes because the loop never runs.
    /// </summary>
    public static bool IsValidName(string text)
    {
        for (int i = 0; i < text.Length; ++i)
        {
            char c = text[i];

            if (c > '\x007f')
                return false;

            if (!char.IsLetterOrDigit(c))
            {
                switch (c)
                {
                    case ' ':
                    case '\'':
                    case '(':
                    case ')':
                    case '+':
                    case ',':
                    case '-':
                    case '.':
                    case '/':
                    case ':':
                    case '=':
                    case '?':
                        continue;
                    default:
                        return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Builds a token over the given array without copying it.
    /// </summary>
    internal static ByteToken Wrap(byte[] value)
    {
        return new ByteToken(value, false);
    }

    internal sealed class TokenFactory : ValueConverter5
    {
        private TokenFactory()
            : base(typeof(ByteToken), 19)
        {
        }

        internal static readonly ValueConverter5 Factory = new TokenFactory();
    }
}
