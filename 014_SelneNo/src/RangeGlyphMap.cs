/*
 * Maps a contiguous run of codes to glyph ids. Accept skips two 16-bit values, reads the first
 * code, the entry count and that many ids, then hands the reader to the base. Codes outside
 * [firstCode, firstCode + entryCount) map to 0; for example, firstCode 32 with 3 entries maps 33
 * to glyphIds[1].
 */
using System.Collections.Generic;

internal sealed class RangeGlyphMap : NameRecord2
{
	private ushort firstCode;

	private ushort entryCount;

	private ushort[] glyphIds;

	internal override void Accept(BinaryStreamReader reader)
	{
		reader.ReadUInt16();
		reader.ReadUInt16();
		firstCode = reader.ReadUInt16();
		entryCount = reader.ReadUInt16();
		glyphIds = new ushort[entryCount];
		for (var index = 0; index < entryCount; ++index)
		{
			glyphIds[index] = reader.ReadUInt16();
		}

		base.Accept(reader);
	}

	public override uint ComputeOffset(uint code)
	{
		if (code < firstCode)
		{
			return 0U;
		}

		if (code >= (ulong)firstCode + entryCount)
		{
			return 0U;
		}

		return glyphIds[code - firstCode];
	}

	public override List<uint> __n7a48ca671349c303325edad2()
	{
		var list = new List<uint>();
		// Lists every code the map covers, in ascending order.
		for (uint index = firstCode, num = (uint)(firstCode + entryCount); index < num; ++index)
		{
			list.Add(index);
		}

		return list;
	}
}
