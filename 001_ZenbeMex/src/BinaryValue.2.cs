/*
 * Wraps a byte array as an immutable tagged value that converts to and from text through
 * TextConverter and compares by content. The public constructors and ToByteArray copy the array,
 * while the internal constructor and Wrap share the caller's array. Parsing from raw bytes or a
 * SourceStream goes through the single Factory2 instance, which is built with tag number 20. The
 * parameterless reader and segment builders use that same number.
 */
using System;
using System.IO;

internal sealed class BinaryValue : ByteTokenBase
{
    private readonly byte[] data;

    public BinaryValue(string text)
    {
        if (text == null)
            throw new ArgumentNullException((string)StringTable2.Lookup(-2077922928));
        this.data = TextConverter.StringToBytes(text);
    }

    public BinaryValue(byte[] data)
      : this(data, true)
    {
    }

    /// <summary>
    /// When copy is false the instance keeps the caller's array itself, so later writes to that
    /// array show up in GetText, equality and hashing.
    /// </summary>
    internal BinaryValue(byte[] data, bool copy)
    {
        if (data == null)
            throw new ArgumentNullException((string)StringTable2.Lookup(-2077922931));
        this.data = copy ? ByteArrayHelper.Clone(data) : data;
    }

    public static BinaryValue FromObject(object value)
    {
        if (value == null)
            return (BinaryValue) null;
        BinaryValue binaryValue = value as BinaryValue;
        if (binaryValue != null)
            return binaryValue;
        // An IArchiveHolder that is itself an AsnObject, or whose archive is another type, is not
        // returned here and ends at the ArgumentException at the bottom.
        IArchiveHolder holder = value as IArchiveHolder;
        if (holder != null)
        {
            if (!(value is AsnObject) && holder.Archive() is BinaryValue archived)
                return archived;
        }
        else
        {
            byte[] bytes = value as byte[];
            if (bytes != null)
            {
                // Decode failures become ArgumentException with the IOException message appended,
                // so callers catch a single exception type.
                try
                {
                    return (BinaryValue) BinaryValue.Factory2.Instance.EnsureFromBytes(bytes);
                }
                catch (IOException ex)
                {
                    throw new ArgumentException((string)StringTable2.Lookup(-2077922886) + ex.Message);
                }
            }
        }
        throw new ArgumentException((string)StringTable2.Lookup(-2077904818) + TypeNameFormatter2.GetTypeName(value));
    }

    public static BinaryValue FromStream(SourceStream source, bool explicitTag)
    {
        return (BinaryValue) BinaryValue.Factory2.Instance.EnsureFromSource(source, explicitTag);
    }

    /// <summary>
    /// Unlike FromObject, a null node throws here, and a node of another type yields null instead
    /// of an exception.
    /// </summary>
    public static BinaryValue TryCast(NodeBase2 node)
    {
        if (node == null)
            throw new ArgumentNullException((string)StringTable2.Lookup(-2077922865));
        if (node is BinaryValue binaryValue)
            return binaryValue;
        return (BinaryValue) null;
    }

    public static BinaryValue ReadLazy(SourceStream source, bool explicitTag)
    {
        return (BinaryValue) BinaryValue.Factory2.Instance.ConvertFromSource(source, explicitTag);
    }

    public override string GetText()
    {
        return TextConverter.BytesToString(this.data);
    }

    internal override IFrameSink CreateReaderFrom(int start)
    {
        // Tag class 0 and number 20 match the factory's tag, while CreateReaderRange puts a
        // caller-chosen class and number on the same bytes.
        return (IFrameSink) new BinaryPayload2(0, 20, this.data);
    }

    internal override IFrameSink CreateReaderRange(int start, int tagClass, int tagNumber)
    {
        return (IFrameSink) new BinaryPayload2(tagClass, tagNumber, this.data);
    }

    internal sealed override OrderedItem CreateSegment()
    {
        return (OrderedItem) new ByteReader2(0, 20, this.data);
    }

    internal sealed override OrderedItem CreateSegmentRange(int tagClass, int tagNumber)
    {
        return (OrderedItem) new ByteReader2(tagClass, tagNumber, this.data);
    }

    /// <summary>
    /// Returns a copy, so changes to the result cannot reach the stored bytes.
    /// </summary>
    public byte[] ToByteArray()
    {
        return ByteArrayHelper.Clone(this.data);
    }

    protected override bool EqualsCore(AsnObject other)
    {
        // HashCore hashes the same bytes that this compares, so equal values hash alike.
        return other is BinaryValue binaryValue && ByteArrayHelper.AreEqual(this.data, binaryValue.data);
    }

    protected override int HashCore()
    {
        return ByteArrayHelper.ComputeHashCode(this.data);
    }

    internal static BinaryValue Wrap(byte[] data)
    {
        return new BinaryValue(data, false);
    }

    internal sealed class Factory2 : ValueConverter5
    {
        internal static readonly ValueConverter5 Instance = (ValueConverter5) new BinaryValue.Factory2();

        private Factory2()
          : base(typeof (BinaryValue), 20)
        {
        }
    }
}
