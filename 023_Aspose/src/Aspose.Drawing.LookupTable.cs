/*
 * Loads a mapping table from a record reader and maps integer codes through sorted ranges. WriteTo
 * reads two discarded values, then 8192 single bytes, then a count and that many Start/End/Target
 * triples, and then lets the base class read its own part. GetOffset uses the ranges only.
 */
using System.Collections.Generic;

internal sealed class LookupTable : NameRecord2
	{
		private byte[] table;

		private LookupTable.MappingRange[] ranges;

		internal LookupTable(CodecOptions options)
			: base((ushort)3, (ushort)1, options)
		{
		}

		internal LookupTable(ushort platformId, ushort encodingId, CodecOptions options)
			: base(platformId, encodingId, options)
		{
		}

		internal override void WriteTo(RecordWriter6 reader)
		{
			// These two values are read only to advance past them; leaving them out would shift
			// every following read.
			reader.jow();
			reader.jow();
			this.table = new byte[8192];
			int num;
			for (num = 0; num < this.table.Length; num++)
			{
				this.table[num] = reader.jpa();
			}
			uint count = reader.jow();
			List<LookupTable.MappingRange> list = new List<LookupTable.MappingRange>();
			for (long i = 0; i < (long)count; i++)
			{
				LookupTable.MappingRange range = new LookupTable.MappingRange();
				range.Start = reader.jow();
				range.End = reader.jow();
				range.Target = reader.jow();
				list.Add(range);
			}
			this.ranges = list.ToArray();
			// The base reads after this class's fields, so the base part must come last in the
			// data.
			base.WriteTo(reader);
		}

		/// <summary>
		/// Scans linearly and returns Target + (code − Start) for the first range containing code,
		/// with both bounds inclusive. For example, Start 32, End 126, Target 3 maps code 65 to 36.
		/// </summary>
		public override int GetOffset(int code)
		{
			for (int i = 0; i < this.ranges.Length; i++)
			{
				bool flag = code >= (long)this.ranges[i].Start && code <= (long)this.ranges[i].End;
				if (flag)
				{
					return (int)((long)this.ranges[i].Target + code - (long)this.ranges[i].Start);
				}
				bool flag2 = code < (long)this.ranges[i].End;
				if (flag2)
				{
					// Stops once code falls below a range's Start, which assumes ascending ranges.
					// A code that is not found returns 0.
					bool flag3 = code < (long)this.ranges[i].Start;
					if (flag3)
					{
						break;
					}
				}
			}
			return 0;
		}

		private sealed class MappingRange
		{
			public uint Start;

			public uint End;

			public uint Target;
		}
	}
