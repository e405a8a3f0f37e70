/*
 * Holds a table of character-code ranges, each with a start code, end code and first glyph. A code
 * maps to a glyph by its offset inside the matching range, or to 0 when no range holds it.
 * ReadFrom fills the table, so it must run before any lookup.
 */
using System.Collections.Generic;

internal sealed class RangeCharacterMap : NameRecordBase
{
	private RangeCharacterMap.RangeEntry[] entries;

	internal override void ReadFrom(BinaryStreamReader3 buffer)
	{
		// Two 32-bit header values are read and discarded before the range count.
		buffer.ReadUInt32();
		buffer.ReadUInt32();
		uint count = buffer.ReadUInt32();
		List<RangeCharacterMap.RangeEntry> readEntries = new List<RangeCharacterMap.RangeEntry>();
		for (uint i = 0; i < count; i++)
		{
			readEntries.Add(new RangeCharacterMap.RangeEntry()
			{
				StartValue = buffer.ReadUInt32(),
				EndValue = buffer.ReadUInt32(),
				StartGlyph = buffer.ReadUInt32()
			});
		}
		this.entries = readEntries.ToArray();
		base.ReadFrom(buffer);
	}

	public override int __n9239fa412b6fa6567ddce7e7(int characterCode)
	{
		for (int i = 0; i < this.entries.Length; i++)
		{
			if (characterCode >= this.entries[i].StartValue && characterCode <= this.entries[i].EndValue)
			{
				// With range 65..90 starting at glyph 10, code 67 maps to 10 + 67 - 65 = 12.
				return (int)(this.entries[i].StartGlyph + (long)characterCode - this.entries[i].StartValue);
			}
			// The scan stops once the code is below a range's start, which assumes ranges in
			// ascending order. A negative code stops at the first entry.
			if (characterCode < this.entries[i].EndValue && characterCode < this.entries[i].StartValue)
			{
				break;
			}
		}
		return 0;
	}

	private sealed class RangeEntry

	{
		public uint StartValue;

		public uint EndValue;

		public uint StartGlyph;
	}
}
