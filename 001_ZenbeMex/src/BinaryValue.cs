/*
 * Wraps a byte array as a value on top of Asn1Factory, built from raw bytes or from a document
 * handle's bytes. The factories share one Empty instance for zero-length input, and the Create
 * overrides return segment views over the base's egcc data.
 */
using System;

internal class BinaryValue : Asn1Factory
{
	public static readonly BinaryValue Empty;

	public BinaryValue(byte[] bytes)
		: base(bytes)
	{
	}

	public BinaryValue(IDataProvider provider)
		: this((DocumentHandleBase)provider.GetDataHandle())
	{
	}

	public BinaryValue(DocumentHandleBase handle)
		: base(handle.ToByteArray(StringTable.cgza(1246006018)))
	{
	}

	/// <summary>
	/// Null input throws; non-empty input passes through ByteUtil.bxfv before it is wrapped.
	/// </summary>
	public static BinaryValue FromBytesChecked(byte[] bytes)
	{
		if (bytes == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1245987712));
		}
		if (bytes.Length >= 1)
		{
			return new BinaryValue(ByteUtil.bxfv(bytes));
		}
		return Empty;
	}

	/// <summary>
	/// Same as FromBytesChecked, except that null input returns null instead of throwing.
	/// </summary>
	public static BinaryValue FromBytesNullable(byte[] bytes)
	{
		if (bytes == null)
		{
			return null;
		}
		if (bytes.Length >= 1)
		{
			return new BinaryValue(ByteUtil.bxfv(bytes));
		}
		return Empty;
	}

	/// <summary>
	/// Skips bxfv and the null check, so a null array throws on Length.
	/// </summary>
	internal static BinaryValue FromBytesTrusted(byte[] bytes)
	{
		if (bytes.Length >= 1)
		{
			return new BinaryValue(bytes);
		}
		return Empty;
	}

	internal override IWeighted CreatePrimitive(int tag)
	{
		return new OctetSegmentImpl(0, 4, egcc);
	}

	internal override IWeighted CreatePrimitiveRange(int tag, int offset, int length)
	{
		return new OctetSegmentImpl(offset, length, egcc);
	}

	internal sealed override ByteSequence CreateStruct()
	{
		return new ByteSlice(0, 4, egcc);
	}

	internal sealed override ByteSequence CreateStructRange(int offset, int length)
	{
		return new ByteSlice(offset, length, egcc);
	}

	/// <summary>
	/// Writes the eycs(0, 4) header and then the count, so the length comes before the data.
	/// </summary>
	internal static void WriteWithHeader(IWriter writer, byte[] buffer, int offset, int count)
	{
		writer.eycs(0, 4);
		writer.eycs(count);
		writer.Write(buffer, offset, count);
	}

	static BinaryValue()
	{
		Empty = new BinaryValue(egcb);
	}
}
