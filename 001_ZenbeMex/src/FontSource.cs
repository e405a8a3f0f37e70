using System;
using System.IO;

/// <summary>
/// A DER Boolean encoding. The values <see cref="F:FontSource.False" /> and <see cref="F:FontSource.True" /> are shared instances.
/// </summary>
internal sealed class FontSource : AsnObject
{
    /// <summary>
    /// Any non-zero byte means true, so a decoded value may hold something other than 0 or 0xFF;
    /// IsTrue and equality compare truth, not the raw byte.
    /// </summary>
    private readonly byte contents;

    /// <summary>
    /// Canonical false value.
    /// </summary>
    public static readonly FontSource False = new FontSource(false);

    /// <summary>
    /// Canonical true value.
    /// </summary>
    public static readonly FontSource True = new FontSource(true);

    /// <summary>
    /// Converts the object to a Boolean.
    /// </summary>
    /// <remarks>
    /// If conversion is not possible, <see cref="T:System.ArgumentException" /> is thrown.
    /// </remarks>
    /// <param name="obj">The object to be converted.</param>
    /// <returns>
    /// An instance of <see cref="T:FontSource" />, or <c>null</c>.
    /// </returns>
    /// <exception cref="T:System.ArgumentException">
    /// Thrown, when the object cannot be converted.
    /// </exception>
    public static FontSource FromObject(object obj)
    {
        if (obj is null)
        {
            return null;
        }

        if (obj is FontSource bc)
        {
            return bc;
        }

        if (obj is IArchiveHolder x)
        {
            // An AsnObject that is not a FontSource must not be unwrapped through its archive, so
            // it falls through to the ArgumentException below.
            if (!(obj is AsnObject) && (bc = (object)x.Archive() as FontSource) != null)
            {
                return bc;
            }
        }
        else if (obj is byte[] bytes)
        {
            try
            {
                // Byte input is parsed as a full encoding; a parse failure surfaces as
                // ArgumentException so callers see one exception type.
                return (FontSource)Converter.Instance.EnsureFromBytes(bytes);
            }
            catch (IOException e)
            {
                // The inner exception is not kept; only its message text is carried over.
                throw new ArgumentException(StringTable2.Lookup(-2077921131) + e.Message);
            }
        }

        throw new ArgumentException(StringTable2.Lookup(-2077904818) + TypeNameFormatter2.akeo(obj));
    }

    /// <summary>
    /// Return a <see cref="T:FontSource" /> from the given value.
    /// </summary>
    /// <param name="value">
    /// The value to convert.
    /// </param>
    /// <returns>
    /// A <see cref="T:FontSource" />.
    /// </returns>
    public static FontSource FromBoolean(bool value)
    {
        return value ? True : False;
    }

    /// <summary>
    /// Return a <see cref="T:FontSource" /> from the given value.
    /// </summary>
    /// <param name="value">
    /// A non-zero value is converted to boolean TRUE value.
    /// </param>
    /// <returns>
    /// A <see cref="T:FontSource" />.
    /// </returns>
    public static FontSource FromInt(int value)
    {
        // Any non-zero value maps to True, for example 2 or -1.
        return (value == 0 ? False : True);
    }

    public static FontSource FromStream(SourceStream d, bool e)
    {
        return (FontSource)Converter.Instance.EnsureFromSource(d, e);
    }

    /// <summary>
    /// Get instance of <see cref="T:FontSource" /> from an <see cref="T:NodeBase2" />.
    /// </summary>
    /// <param name="obj">Tagged object.</param>
    /// <returns>See <see cref="T:FontSource" />, or <c>null</c> if the object is of another type.</returns>
    /// <exception cref="T:System.ArgumentNullException">if object is <c>null</c>.</exception>
    public static FontSource FromAsn1Object(NodeBase2 obj)
    {
        if (obj is null)
        {
            // Unlike FromObject, a null here throws instead of returning null.
            throw new ArgumentNullException(StringTable2.Lookup(-2077921115));
        }

        if ((object)obj is FontSource value)
        {
            return value;
        }

        // Other node types give null rather than an exception.
        return null;
    }

    /// <summary>
    /// Get a <see cref="T:FontSource" /> instance from the given <see cref="T:SourceStream" />.
    /// </summary>
    /// <param name="obj">The tagged object.</param>
    /// <param name="isExplicit">Whether the object is explicitly tagged.</param>
    /// <returns>See <see cref="T:FontSource" />.</returns>
    public static FontSource FromStreamLazy(SourceStream obj, bool isExplicit)
    {
        return (FontSource)Converter.Instance.ConvertFromSource(obj, isExplicit);
    }

    /// <summary>The value of this Boolean object, as bool.</summary>
    public bool IsTrue()
    {
        return contents != 0;
    }

    internal override IFrameSink CreateTagged(int e)
    {
        return new BinaryPayload2(0, 1, EncodeContents(e));
    }

    internal override IFrameSink CreateTaggedExplicit(int b, int c, int e)
    {
        return new BinaryPayload2(c, e, EncodeContents(b));
    }

    internal sealed override OrderedItem CreatePrimitive()
    {
        return new ByteReader2(0, 1, EncodeContents(3));
    }

    internal sealed override OrderedItem CreatePrimitiveTagged(int e, int f)
    {
        return new ByteReader2(e, f, EncodeContents(3));
    }

    private FontSource(bool value)
    {
        // The shared instances use 0xFF for true, the only true byte a DER encoder may emit.
        contents = (value ? byte.MaxValue : ((byte)0));
    }

    public FontSource(byte[] c)
    {
        // A Boolean body is exactly one byte; empty or longer input is rejected.
        if (c.Length != 1)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077921214), StringTable2.Lookup(-2077921128));
        }

        contents = c[0];
    }

    protected override bool IsSameValue(AsnObject d)
    {
        if (!(d is FontSource bc))
        {
            return false;
        }

        return IsTrue() == bc.IsTrue();
    }

    protected override int ComputeHashCode()
    {
        return IsTrue().GetHashCode();
    }

    public override string ToString()
    {
        if (!IsTrue())
        {
            return StringTable2.Lookup(-2076818037);
        }

        return StringTable2.Lookup(-2076818009);
    }

    internal static FontSource FromEncodedBytes(byte[] b)
    {
        if (b.Length != 1)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077921070), StringTable2.Lookup(-2077921043));
        }

        // The canonical bytes reuse the shared instances; any other non-zero byte keeps its raw
        // value in a new instance.
        switch (b[0])
        {
            case byte.MaxValue:
                return True;
            case 0:
                return False;
            default:
                return new FontSource(b);
        }
    }

    private byte[] EncodeContents(int i)
    {
        byte b = contents;
        // For encoding mode 3 a true value is always written as 0xFF, whatever byte was decoded,
        // e.g. a stored 0x01 becomes 0xFF; other modes write the stored byte unchanged.
        if (i == 3 && IsTrue())
        {
            b = byte.MaxValue;
        }

        return new byte[1] { b };
    }

    internal sealed class Converter : ValueConverter5
    {
        internal static readonly ValueConverter5 Instance = new Converter();

        private Converter()
        : base(typeof(FontSource), 1)
        {
        }
    }
}
