/*
 * Reads a record holding a fixed 8192-byte block and a list of id ranges, then maps an id to an
 * offset through the range that contains it. Accept must run before ComputeOffset, because ranges
 * is set only there.
 */
using System.Collections.Generic;

internal sealed class CharacterRangeMap2 : NameRecord2
{
	private byte[] data;

	private CodeRange[] ranges;

	internal override void Accept(BinaryStreamReader stream)
	{
		// These two 32-bit values are read and dropped; nothing keeps them.
		stream.ReadUInt32();
		stream.ReadUInt32();
		data = new byte[8192];
		for (int i = 0; i < data.Length; i++)
		{
			data[i] = stream.ReadByte();
		}
		uint num = stream.ReadUInt32();
		List<CodeRange> readRanges = new List<CodeRange>();
		for (uint j = 0; j < num; j++)
		{
			CodeRange range = new CodeRange();
			range.Start = stream.ReadUInt32();
			range.End = stream.ReadUInt32();
			range.MappedStart = stream.ReadUInt32();
			readRanges.Add(range);
		}
		ranges = readRanges.ToArray();
		base.Accept(stream);
	}

	public override uint ComputeOffset(uint id)
	{
		for (int i = 0; i < ranges.Length; i++)
		{
			if (id >= ranges[i].Start && id <= ranges[i].End)
			{
				// Example: range 100..110 mapped to 5000 turns id 103 into 5000 + 103 - 100 =
				// 5003. An id that falls in no range gives 0.
				return ranges[i].MappedStart + id - ranges[i].Start;
			}
			// The scan stops at the first range that starts above id, so ranges after it are never
			// checked.
			if (id < ranges[i].End && id < ranges[i].Start)
			{
				break;
			}
		}
		return 0u;
	}

	private sealed class CodeRange
	{
		public uint Start;

		public uint End;

		public uint MappedStart;
	}
}
