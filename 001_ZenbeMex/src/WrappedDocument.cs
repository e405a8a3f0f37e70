/*
 * Wraps a record or a BigNumber2 in a WrappedObject, which WriteTo writes as the single item, and
 * describes itself as application/x-pkcs12.
 */
using System;

internal sealed class WrappedDocument : BinarySerializable, IDescriptor
{
	public WrappedDocument(ISourceRecord record)
	{
		this.wrapper = new WrappedObject(record);
	}

	public WrappedDocument(BigNumber2 number)
	{
		this.wrapper = new WrappedObject(number);
	}

	public string GetDescription()
	{
		return "application/x-pkcs12";
	}

	public override byte[] ToBytes()
	{
		byte[] result;
		try
		{
			// Any exception from the base serialization yields null instead, so callers must check
			// for null.
			result = base.ToBytes();
		}
		catch (Exception)
		{
			result = null;
		}
		return result;
	}

	public override void WriteTo(BlockStreamWriter writer)
	{
		writer.WriteItem(this.wrapper);
	}

	public BigNumber2 GetWrapped()
	{
		return this.wrapper.bsij();
	}

	internal readonly WrappedObject wrapper;
}
