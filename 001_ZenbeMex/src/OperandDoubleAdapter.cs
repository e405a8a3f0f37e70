/*
 * Represents an ASN.1 boolean as a single content byte, where zero is false and any other value is
 * true. The factory methods return the shared False and True instances wherever the input is
 * canonical; only FromBytes and the byte-array constructor keep a non-canonical byte. DER output
 * always normalises true to 255, while other encodings write the stored byte unchanged. Equality
 * and hashing compare truth values, so a stored 1 and a stored 255 are equal.
 */
using System;
using System.IO;

internal sealed class OperandDoubleAdapter : Asn1Object
{
    private const int DerEncoding = 3;

    private readonly byte value;

    /// <summary>
    /// Keeps the single content byte as given; contents of any other length throw
    /// ArgumentException.
    /// </summary>
    public OperandDoubleAdapter(byte[] contents)
    {
        if (contents.Length != 1)
        {
            throw new ArgumentException(StringTable.GetString(1245989439), StringTable.GetString(1245989397));
        }
        value = contents[0];
    }

    private OperandDoubleAdapter(bool flag)
    {
        value = flag ? (byte)255 : (byte)0;
    }

    public static readonly OperandDoubleAdapter False = new OperandDoubleAdapter(false);
    public static readonly OperandDoubleAdapter True = new OperandDoubleAdapter(true);

    /// <summary>
    /// Returns null for null and the same instance for an adapter. An IDataProvider that is not
    /// itself an Asn1Object is unwrapped through GetDataHandle. A byte array is decoded by the
    /// shared converter, with IOException rethrown as ArgumentException. Every other case,
    /// including a provider whose handle is not an adapter, throws ArgumentException naming the
    /// type.
    /// </summary>
    public static OperandDoubleAdapter FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }

        OperandDoubleAdapter adapter = obj as OperandDoubleAdapter;
        if (adapter != null)
        {
            return adapter;
        }

        IDataProvider provider = obj as IDataProvider;
        if (provider != null)
        {
            if (!(obj is Asn1Object))
            {
                object handle = provider.GetDataHandle();
                OperandDoubleAdapter handleAdapter = handle as OperandDoubleAdapter;
                if (handleAdapter != null)
                {
                    return handleAdapter;
                }
            }
        }
        else
        {
            byte[] bytes = obj as byte[];
            if (bytes != null)
            {
                try
                {
                    return (OperandDoubleAdapter)BooleanValueConverter.Instance.FromBytes(bytes);
                }
                catch (IOException e)
                {
                    throw new ArgumentException(StringTable.GetString(1245989378) + e.Message);
                }
            }
        }
        throw new ArgumentException(StringTable.GetString(1246005819) + StringUtil.GetTypeName(obj));
    }

    public static OperandDoubleAdapter FromBool(bool flag)
    {
        if (!flag)
        {
            return False;
        }
        return True;
    }

    /// <summary>
    /// Any non-zero number, negatives included, maps to True.
    /// </summary>
    public static OperandDoubleAdapter FromInt(int number)
    {
        if (number == 0)
        {
            return False;
        }
        return True;
    }

    public static OperandDoubleAdapter FromSource(ValueSource2 source, bool explicitly)
    {
        return (OperandDoubleAdapter)BooleanValueConverter.Instance.ConvertWith(source, explicitly);
    }

    public static OperandDoubleAdapter FromNode(DocumentHandleBase node)
    {
        if (node == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1245989330));
        }
        // A node that is not an adapter yields null rather than an exception.
        OperandDoubleAdapter adapter = (object)node as OperandDoubleAdapter;
        if (adapter != null)
        {
            return adapter;
        }
        return null;
    }

    public static OperandDoubleAdapter ReadFrom(ValueSource2 source, bool explicitly)
    {
        return (OperandDoubleAdapter)BooleanValueConverter.Instance.Evaluate(source, explicitly);
    }

    public bool IsTrue()
    {
        return value != 0;
    }

    /// <summary>
    /// Tag class 0 with tag number 1 is the universal ASN.1 BOOLEAN tag; CreateRangeContent uses
    /// the caller's tag instead.
    /// </summary>
    internal override IWeighted CreateContent(int encoding)
    {
        return new OctetSegmentImpl(0, 1, GetContents(encoding));
    }

    internal override IWeighted CreateRangeContent(int encoding, int tagClass, int tagNo)
    {
        return new OctetSegmentImpl(tagClass, tagNo, GetContents(encoding));
    }

    internal sealed override ByteSequence CreateSerializer()
    {
        return new ByteSlice(0, 1, GetContents(DerEncoding));
    }

    internal sealed override ByteSequence CreateSerializerRange(int tagClass, int tagNo)
    {
        return new ByteSlice(tagClass, tagNo, GetContents(DerEncoding));
    }

    protected override bool IsEqualTo(Asn1Object other)
    {
        OperandDoubleAdapter adapter = other as OperandDoubleAdapter;
        if (adapter == null)
        {
            return false;
        }
        return IsTrue() == adapter.IsTrue();
    }

    protected override int GetHashCodeCore()
    {
        return IsTrue().GetHashCode();
    }

    public override string ToString()
    {
        if (!IsTrue())
        {
            return StringTable.GetString(1247241259);
        }
        return StringTable.GetString(1247241223);
    }

    /// <summary>
    /// The length must be exactly 1. Bytes 0 and 255 return the shared instances; any other byte,
    /// such as 1, gets a new instance that still reads as true.
    /// </summary>
    internal static OperandDoubleAdapter FromBytes(byte[] contents)
    {
        if (contents.Length != 1)
        {
            throw new ArgumentException(StringTable.GetString(1245989327), StringTable.GetString(1245989274));
        }
        switch (contents[0])
        {
            case 255:
                return True;
            case 0:
                return False;
        }
        return new OperandDoubleAdapter(contents);
    }

    /// <summary>
    /// Only DER output is normalised: a stored 1 is written as 255 under DerEncoding but stays 1
    /// under other encodings.
    /// </summary>
    private byte[] GetContents(int encoding)
    {
        byte result = value;
        if (encoding == DerEncoding && IsTrue())
        {
            result = 255;
        }
        return new byte[] { result };
    }

    /// <summary>
    /// Shared singleton converter that FromObject, FromSource and ReadFrom use to build adapters
    /// from bytes and sources.
    /// </summary>
    internal sealed class BooleanValueConverter : TypedValueBase
    {
        private BooleanValueConverter() : base(typeof(OperandDoubleAdapter), 1)
        {
        }

        internal static readonly TypedValueBase Instance = new BooleanValueConverter();
    }
}
