/*
 * WriteTo skips two reader values, then reads a count and that many start, end and target triples
 * before calling the base. GetOffset maps a code through the first range that contains it and
 * returns 0 when no range matches.
 */
using System.Collections.Generic;

internal sealed class RangeMap : NameRecord2
{
	internal RangeMap(ushort platformId, ushort encodingId, CodecOptions options) : base(platformId, encodingId, options)
	{
	}

	internal override void WriteTo(RecordWriter6 reader)
	{
		reader.jow();
		reader.jow();
		uint count = reader.jow();
		List<RangeMap.RangeEntry> list = new List<RangeMap.RangeEntry>();
		long i = 0L;
		while (i < (long)((ulong)count))
		{
			RangeMap.RangeEntry entry = new RangeMap.RangeEntry();
			entry.Start = reader.jow();
			entry.End = reader.jow();
			entry.Target = reader.jow();
			list.Add(entry);
			i++;
		}
		this.entries = list.ToArray();
		base.WriteTo(reader);
	}

	/// <summary>
	/// For a range with start 10, end 20 and target 100, x = 13 gives 100 + 3 = 103. The scan stops
	/// at the first range whose start and end both exceed x.
	/// </summary>
	public override int GetOffset(int x)
	{
		for (int i = 0; i < this.entries.Length; i++)
		{
			if ((long)x >= (long)((ulong)this.entries[i].Start) && (long)x <= (long)((ulong)this.entries[i].End))
			{
				return (int)((ulong)this.entries[i].Target + (ulong)((long)x - (long)((ulong)this.entries[i].Start)));
			}
			if ((long)x < (long)((ulong)this.entries[i].End) && (long)x < (long)((ulong)this.entries[i].Start))
			{
				break;
			}
		}
		return 0;
	}

	private RangeMap.RangeEntry[] entries;

	private sealed class RangeEntry
	{
		public uint Start;

		public uint End;

		public uint Target;
	}
}
