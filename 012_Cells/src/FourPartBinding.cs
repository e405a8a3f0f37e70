/*
 * Holds four BitFieldValue parts that are either read in order from a packet reader or built from
 * four BigNumber2 values. ApplyTo writes them back in that same order, so read and write stay in
 * step. ExportBytes turns any exception from the base export into a null result.
 */
using System;

internal sealed class FourPartBinding : CacheEntryBase, INamedEntity
{
	private readonly BitFieldValue primary;

	private readonly BitFieldValue secondary;

	private readonly BitFieldValue tertiary;

	private readonly BitFieldValue quaternary;

	public FourPartBinding(PacketReader2 reader)
	{
		primary = new BitFieldValue(reader);
		secondary = new BitFieldValue(reader);
		tertiary = new BitFieldValue(reader);
		quaternary = new BitFieldValue(reader);
	}

	public FourPartBinding(BigNumber2 first, BigNumber2 second, BigNumber2 third, BigNumber2 fourth)
	{
		primary = new BitFieldValue(first);
		secondary = new BitFieldValue(second);
		tertiary = new BitFieldValue(third);
		quaternary = new BitFieldValue(fourth);
	}

	public string GetName()
	{
		return StringPool.Lookup(-188312426);
	}

	public override byte[] ExportBytes()
	{
		byte[] result = default(byte[]);
		try
		{
			result = base.ExportBytes();
		}
		catch (Exception)
		{
			result = null;
		}
		return result;
	}

	public override void ApplyTo(PacketWriter writer)
	{
		writer.ajwx(new CacheEntryBase[] { primary, secondary, tertiary, quaternary });
	}

	public BigNumber2 GetTertiary()
	{
		return tertiary.GetBits();
	}

	public BigNumber2 GetPrimary()
	{
		return primary.GetBits();
	}

	public BigNumber2 GetSecondary()
	{
		return secondary.GetBits();
	}

	public BigNumber2 GetQuaternary()
	{
		return quaternary.GetBits();
	}
}
