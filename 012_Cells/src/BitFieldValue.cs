/*
 * Wraps a non-negative big number that moves through packets as a 16-bit count followed by its
 * bytes. The reader constructor decodes that form, while WriteTo and the static WriteBits emit the
 * same pair of fields from a number.
 */
using System;
using System.Security;

internal sealed class BitFieldValue : gas
{
	private readonly BigNumber2 bits;
	
	public BitFieldValue(PacketReader2 reader)
	{
		if (reader == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188311677));
		}
		// The two bytes form a bit count, high byte first, rounded up to whole bytes: a count of 9
		// gives (9 + 7) / 8 = 2 bytes, and a count of 0 gives an empty array.
		byte[] bytes = new byte[((reader.ReadByte() << 8 | reader.ReadByte()) + 7) / 8];
		reader.pfw(bytes);
		bits = new BigNumber2(1, bytes);
	}
	
	public BitFieldValue(BigNumber2 number)
	{
		if (number == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188311660));
		}
		// A number whose anwl() is below zero is rejected with ArgumentException before it is
		// stored.
		if (number.anwl() < 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188311655), StringPool.Lookup(-188311937));
		}
		bits = number;
	}
	
	public BigNumber2 GetBits()
	{
		return bits;
	}

	public override void WriteTo(PacketWriter writer)
	{
		writer.ajwt((short) bits.anwa());
		writer.bhxw(bits.anwf());
	}
	
	internal static void WriteBits(PacketWriter writer, BigNumber2 number)
	{
		writer.ajwt((short) number.anwa());
		writer.bhxw(number.anwf());
	}
}
