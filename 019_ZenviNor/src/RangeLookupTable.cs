/*
 * Reads a fixed byte table and a list of ranges, where each range maps a span of values onto a
 * consecutive output span. The lookup override walks the ranges in order. It returns the mapped
 * value for the first range containing the input, and 0 when no range matches.
 */
using System.Collections.Generic;

internal sealed class RangeLookupTable : NameRecordBase
{
	private byte[] table;

	private Range2[] ranges;

	internal override void ReadFrom(BinaryStreamReader3 reader)
	{
		reader.ReadUInt32();
		reader.ReadUInt32();
		// The table is always 8192 bytes, read one byte at a time.
		table = new byte[8192];
		for (int i = 0; i < table.Length; i++)
		{
			table[i] = reader.ReadUInt8();
		}
		uint count = reader.ReadUInt32();
		List<Range2> list = new List<Range2>();
		for (uint i = 0; i < count; i++)
		{
			Range2 range = new Range2();
			range.Start = reader.ReadUInt32();
			range.End = reader.ReadUInt32();
			range.MappedStart = reader.ReadUInt32();
			list.Add(range);
		}
		ranges = list.ToArray();
		// The base class reads its own part after these fields, so this order must match the
		// stream.
		base.ReadFrom(reader);
	}

	public override int __n9239fa412b6fa6567ddce7e7(int value)
	{
		for (int i = 0; i < ranges.Length; i++)
		{
			if (value >= ranges[i].Start && value <= ranges[i].End)
			{
				// For example, range 100..110 with MappedStart 500 maps 103 to 503.
				return (int)(ranges[i].MappedStart + value - ranges[i].Start);
			}
			// The search stops at the first range starting above the value, so ranges are expected
			// in ascending order.
			if (value < ranges[i].End && value < ranges[i].Start)
			{
				break;
			}
		}
		return 0;
	}

	private sealed class Range2
	{
		public uint Start;

		public uint End;

		public uint MappedStart;
	}
}
