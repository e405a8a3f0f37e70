/*
 * Holds an array of byte lookup tables and serializes only the tables that differ from the
 * identity mapping, where a table counts as changed if any byte differs from its own index.
 * IsBitSet applies that test, and both length methods and both writers use it. GetPrimaryBytes
 * writes a two-byte version 1, a four-byte mask from BuildMask, then the changed tables in index
 * order. SetKeyBytes reads that same layout back.
 */
using System;
using System.Runtime.CompilerServices;

[StringValue]
internal sealed class BlockTable : BitFieldCodec
{
	private readonly byte[][] tables;

	internal BlockTable(int count)
		: base(count)
	{
		tables = BitFieldCodec.CreateIdentityTables(count);
	}

	[SpecialName]
	internal override int GetPrimaryLength()
	{
		// Six header bytes plus 256 bytes per changed table, so two changed tables give 6 + 512 =
		// 518.
		return 6 + CountChangedTables() * 256;
	}

	[SpecialName]
	internal override int GetSecondaryLength()
	{
		// Ten header bytes (four for the signature, two for the version, four for the count) plus
		// 258 bytes per entry, so two changed tables give 10 + 516 = 526.
		return 10 + CountChangedTables() * 258;
	}

	public void SetByte(int table, byte index, byte value)
	{
		tables[table][index] = value;
	}

	public byte GetByte(int table, byte index)
	{
		return tables[table][index];
	}

	public void FillByte(int table, byte index)
	{
		tables[table][index] = index;
	}

	public void SetBlock(int table, byte[] block)
	{
		// This length check keeps replaced tables at 256 bytes, which the fixed 256-byte strides
		// in the writers and in SetKeyBytes depend on.
		if (block.Length != 256)
		{
			throw new FormatException(ResourceStrings2.GetString(-923666764));
		}
		tables[table] = block;
	}

	internal override byte[] GetPrimaryBytes()
	{
		byte[] result = new byte[GetPrimaryLength()];
		byte[] version = BigEndianConverter.Int16ToBigEndianBytes(1);
		global::System.Array.Copy(version, 0, result, 0, version.Length);
		byte[] mask = BigEndianConverter.Int32ToBigEndianBytes(BuildMask());
		global::System.Array.Copy(mask, 0, result, 2, mask.Length);
		int offset = 6;
		for (int i = 0; i < tables.Length; i++)
		{
			if (!IsBitSet(i))
			{
				continue;
			}
			byte[] table = tables[i];
			global::System.Array.Copy(table, 0, result, offset, table.Length);
			offset += 256;
		}
		return result;
	}

	internal override byte[] __nb4f3a8c9adfd72da4c7e33c7()
	{
		byte[] signature = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923424073)).GetBytes(ResourceStrings2.GetString(-923666769));
		int offset = signature.Length + 2 + 4;
		byte[] result = new byte[GetSecondaryLength()];
		global::System.Array.Copy(signature, 0, result, 0, signature.Length);
		byte[] version = BigEndianConverter.Int16ToBigEndianBytes(3);
		global::System.Array.Copy(version, 0, result, 4, version.Length);
		byte[] count = BigEndianConverter.Int32ToBigEndianBytes(CountChangedTables());
		global::System.Array.Copy(count, 0, result, 6, count.Length);
		byte[] entry = new byte[258];
		// One entry buffer is reused for every changed table, and each pass overwrites all 258
		// bytes before copying, so nothing carries over from the last entry.
		for (short i = 0; i < GetBitCount(); i++)
		{
			if (IsBitSet(i))
			{
				byte[] table = tables[i];
				byte[] index = BigEndianConverter.Int16ToBigEndianBytes(i);
				global::System.Array.Copy(index, 0, entry, 0, index.Length);
				global::System.Array.Copy(table, 0, entry, 2, table.Length);
				global::System.Array.Copy(entry, 0, result, offset, entry.Length);
				offset += 258;
			}
		}
		return result;
	}

	internal override byte[][] GetTableSet()
	{
		byte[][] result = new byte[GetCount()][];
		for (int i = 0; i < GetCount(); i++)
		{
			// The stored arrays themselves are returned, so changes made through the result also
			// change this table set.
			result[i] = tables[i];
		}
		return result;
	}

	internal override void SetKeyBytes(byte[] data)
	{
		int mask = BigEndianConverter.ReadInt32BigEndian(data, 2);
		int offset = 6;
		for (int i = 0; i < GetCount(); i++)
		{
			// Tables whose bit is clear keep their current contents, and data must hold 256 bytes
			// after offset 6 for each set bit.
			if (BitFieldCodec.TestBit(mask, i))
			{
				byte[] table = new byte[256];
				global::System.Array.Copy(data, offset, table, 0, table.Length);
				offset += 256;
				tables[i] = table;
			}
		}
	}

	protected override bool IsBitSet(int index)
	{
		byte[] table = tables[index];
		for (int i = 0; i < table.Length; i++)
		{
			if (table[i] != i)
			{
				return true;
			}
		}
		return false;
	}

	protected override int GetBitCount()
	{
		return tables.Length;
	}

	private int CountChangedTables()
	{
		int count = 0;
		for (int i = 0; i < GetBitCount(); i++)
		{
			if (IsBitSet(i))
			{
				count++;
			}
		}
		return count;
	}
}
