/*
 * Parses a tagged section of a byte buffer into a run of four-byte records and an optional table
 * of 16-bit values. The constructor stores sEditors and calls ParseHeader. GetCount and the byte
 * accessors then index records from DataOffset.
 */
using System.Text;

internal sealed class IndexedTableReader : ExecutableBase
{
	internal uint DataOffset;

	internal uint EndOffset;

	internal uint TableOffset;

	internal ushort[] IndexTable;

	internal IndexedTableReader(byte[] xml, string sEditors)
		: base(xml)
	{
		axtx = sEditors;
		ParseHeader();
	}

	/// <summary>
	/// Header at 256 with length 64 gives data 268 to 320, so (320 - 268) / 4 = 13 records; if the
	/// tag did not match, both offsets stay 0 and the count is 0.
	/// </summary>
	internal uint GetCount()
	{
		return (EndOffset - DataOffset) / 4u;
	}

	internal byte GetFirstByte(int cityCount)
	{
		return axty[DataOffset + cityCount * 4];
	}

	internal byte GetSecondByte(int cityCount)
	{
		return axty[DataOffset + cityCount * 4 + 1];
	}

	internal byte GetThirdByte(int cityCount)
	{
		return axty[DataOffset + cityCount * 4 + 2];
	}

	internal byte GetFourthByte(int cityCount)
	{
		return axty[DataOffset + cityCount * 4 + 3];
	}

	internal bool HasIndexTable()
	{
		if (IndexTable == null)
		{
			return false;
		}
		return true;
	}

	internal void ParseHeader()
	{
		string text = StringPool.Lookup(-187948067);
		uint headerOffset = PeLayout.bvmy;
		if (Encoding.ASCII.GetString(axty, (int)headerOffset, 4) != text)
		{
			return;
		}
		DataOffset = headerOffset + 12;
		EndOffset = headerOffset + BinaryUtil.ReadUInt32(axty, headerOffset + 4);
		TableOffset = BinaryUtil.ReadUInt32(axty, headerOffset + 8);
		// Read from fixed positions 164, 168 and 176, regardless of where the tag was found.
		uint kind = BinaryUtil.ReadUInt32(axty, 164u);
		uint count = BinaryUtil.ReadUInt32(axty, 168u);
		uint tableStart = BinaryUtil.ReadUInt32(axty, 176u);
		if (PeLayout.bvms == 65002 || kind != 0 || count > 0)
		{
			// Summed in 64 bits so a large count or start cannot wrap; a table that would run past
			// the buffer leaves IndexTable null.
			if ((ulong)tableStart + 4uL + (ulong)count * 2uL > (ulong)axty.Length)
			{
				return;
			}
			IndexTable = new ushort[count];
			for (uint i = 0u; i < count; i++)
			{
				IndexTable[i] = BinaryUtil.ReadUInt16(axty, tableStart + 4 + i * 2);
			}
		}
	}
}
