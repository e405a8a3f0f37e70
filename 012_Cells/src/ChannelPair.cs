/*
 * Holds two BitFieldValue parts that are built either from a packet reader or from two BigNumber2
 * values. When built from a reader, the first part is always read before the second, and
 * WriteSources writes them back in the same order.
 */
using System;

internal sealed class ChannelPair : CacheEntryBase, INamedEntity
{
	private readonly BitFieldValue first;

	private readonly BitFieldValue second;

	public ChannelPair(PacketReader2 reader)
	{
		first = new BitFieldValue(reader);
		second = new BitFieldValue(reader);
	}

	public ChannelPair(BigNumber2 firstSource, BigNumber2 secondSource)
	{
		first = new BitFieldValue(firstSource);
		second = new BitFieldValue(secondSource);
	}

	public BigNumber2 GetSecondSource()
	{
		return second.GetBits();
	}

	public BigNumber2 GetFirstSource()
	{
		return first.GetBits();
	}

	public string GetName()
	{
		return StringPool.Lookup(-188312426);
	}

	/// <summary>
	/// If the base serialization throws any exception, null is returned instead.
	/// </summary>
	public override byte[] ToBytes()
	{
		try
		{
			return base.ToBytes();
		}
		catch (Exception)
		{
			return null;
		}
	}

	public override void WriteSources(PacketWriter writer)
	{
		writer.ajwx(new CacheEntryBase[2] { first, second });
	}
}
