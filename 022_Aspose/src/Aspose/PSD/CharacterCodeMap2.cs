/*
 * Holds a character-code to glyph-index table in the MappingBase dictionary, which is filled by
 * two readers registered with the base in the constructor. One reader handles a contiguous run of
 * codes, the other handles ranges whose codes share one glyph. Lookups and key or value
 * enumeration go straight to the base's dictionary.
 */
using System.Collections.Generic;

namespace Aspose.PSD
{
	internal sealed class CharacterCodeMap2 : MappingBase
	{
		internal CharacterCodeMap2(long offset, long length)
			: base(offset, length, "Character-to-glyph mapping")
		{
			afts(new MappingBase.fcg(ReadTrimmedTable));
			afts(new MappingBase.fcf(ReadSegmentGroups));
		}

		public int GetEntryCount()
		{
			return afto;
		}

		protected sealed override string GetTableName()
		{
			return "Character-to-glyph mapping";
		}

		public bool ContainsKey(EquatableKey key)
		{
			return aftn.ContainsKey(key);
		}

		public bool ContainsValue(ushort value)
		{
			return aftn.ContainsValue(value);
		}

		public int GetMappedValue(EquatableKey key)
		{
			// A result of -1 means the code has no mapping, and it is reported as glyph 0.
			int num = afts(key);
			if (num != -1)
			{
				return num;
			}
			return 0;
		}

		public IEnumerable<EquatableKey> GetKeys()
		{
			return aftn.Keys;
		}

		public IEnumerable<int> GetValues()
		{
			return aftn.Values;
		}

		private void ReadTrimmedTable(BigEndianReader2 reader)
		{
			// The layout is the first code, an entry count, then one 16-bit glyph index per
			// consecutive code; first 32 with count 3 maps codes 32, 33 and 34.
			ushort firstCode = reader.ReadUInt16Raw();
			ushort entryCount = reader.ReadUInt16Raw();
			for (int i = 0; i < entryCount; i++)
			{
				ushort code = (ushort)(firstCode + i);
				int glyphIndex = reader.ReadUInt16Raw();
				afts(new OffsetValue(code), glyphIndex);
			}
		}

		private void ReadSegmentGroups(BigEndianReader2 reader)
		{
			int groupCount = reader.ReadUInt16Raw();
			for (int i = 0; i < groupCount; i++)
			{
				// Each group holds start, end and glyph, and every code from start to end
				// inclusive gets that glyph; 65..67 with glyph 5 maps 65, 66 and 67 to 5.
				uint startCode = reader.ReadUInt16Raw();
				uint endCode = reader.ReadUInt16Raw();
				uint glyphIndex = reader.ReadUInt16Raw();
				// endCode + 1 is computed in uint, so an end of 65535 still stops at 65536. A
				// start above the end adds nothing.
				for (uint code = startCode; code < endCode + 1; code++)
				{
					afts(new OffsetValue(code), (int)glyphIndex);
				}
			}
		}
	}
}
