/*
 * Wraps a BitFieldValue that is read from a PacketReader2 or built from a BigNumber2. Visit writes
 * it with writer.ajww, and GetStore returns its bits.
 */
using System;

internal sealed class StoreAdapter : CacheEntryBase, INamedEntity
{
	internal BitFieldValue bitField;

	public StoreAdapter(PacketReader2 reader)
	{
		bitField = new BitFieldValue(reader);
	}

	public StoreAdapter(BigNumber2 value)
	{
		bitField = new BitFieldValue(value);
	}

	public string GetName()
	{
		return StringPool.Lookup(-188312426);
	}

	public override byte[] Serialize()
	{
		byte[] result;
		// Any exception from the base serialization yields null instead of propagating.
		try
		{
			result = base.Serialize();
		}
		catch (Exception)
		{
			result = null;
		}

		return result;
	}

	public override void Visit(PacketWriter writer)
	{
		writer.ajww(bitField);
	}

	public BigNumber2 GetStore()
	{
		return bitField.GetBits();
	}
}
