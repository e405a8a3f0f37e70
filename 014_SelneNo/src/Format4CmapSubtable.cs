/*
 * Reads and writes an OpenType cmap format 4 subtable, which maps 16-bit character codes to glyph
 * ids through sorted segments. While the table is not flagged new, lookups and code listing walk
 * the parsed segment arrays. Reset expands those arrays into the sorted glyphMap and sets the
 * flag, after which the map serves lookups and edits. GetRawData writes the map back out with one
 * segment per code.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class Format4CmapSubtable : NameRecord2
{
	private ushort segmentCount;

	private ushort[] endCodes;

	private ushort[] startCodes;

	private ushort[] idDeltas;

	private ushort[] glyphIds;

	private ushort[] idRangeOffsets;

	private RecordTable.RecordEntry entry;

	private SortedList<uint, uint> glyphMap = new SortedList<uint, uint>();

	internal Format4CmapSubtable(RecordTable table)
		: base(3, 1, table)
	{
	}

	internal Format4CmapSubtable(ushort platformId, ushort encodingId, RecordTable table)
		: base(platformId, encodingId, table)
	{
	}

	internal override void Accept(BinaryStreamReader reader)
	{
		// Reading starts at the length field. The language field and the three search fields are
		// skipped, and segCountX2 is halved.
		ushort length = reader.ReadUInt16();
		reader.ReadUInt16();
		this.segmentCount = (ushort)(reader.ReadUInt16() / 2);
		reader.ReadUInt16();
		reader.ReadUInt16();
		reader.ReadUInt16();
		this.endCodes = new ushort[(int)this.segmentCount];
		for (int i = 0; i < this.endCodes.Length; i++)
		{
			this.endCodes[i] = reader.ReadUInt16();
		}

		reader.ReadUInt16();
		this.startCodes = new ushort[(int)this.segmentCount];
		this.idDeltas = new ushort[(int)this.segmentCount];
		this.idRangeOffsets = new ushort[(int)this.segmentCount];
		for (int i = 0; i < this.startCodes.Length; i++)
		{
			this.startCodes[i] = reader.ReadUInt16();
		}

		for (int i = 0; i < this.idDeltas.Length; i++)
		{
			this.idDeltas[i] = reader.ReadUInt16();
		}

		for (int i = 0; i < this.idRangeOffsets.Length; i++)
		{
			this.idRangeOffsets[i] = reader.ReadUInt16();
		}

		// The bytes left after the 16 fixed bytes and the four segment arrays hold glyph ids. For
		// example, length 48 with 2 segments gives (48-32)/2 = 8 ids.
		int glyphCount = Math.Max(0, (int)((length - (8 * this.segmentCount + 16)) / 2));
		this.glyphIds = new ushort[glyphCount];
		for (int i = 0; i < glyphCount; i++)
		{
			this.glyphIds[i] = reader.ReadUInt16();
		}

		base.Accept(reader);
	}

	internal override void SetRange(uint code, uint glyph)
	{
		// The first glyph set for a code wins, and later calls for that code are ignored.
		if (!this.glyphMap.ContainsKey(code))
		{
			this.glyphMap.Add(code, glyph);
		}
	}

	internal override void __n4f2f1c12cc48c5bf31cafe2a(uint code)
	{
		// The code is cut to its low 16 bits before removal, so 0x10041 removes key 0x41.
		this.glyphMap.Remove((uint)(ushort)code);
	}

	internal override void GetRawData(out byte[] data, out uint length)
	{
		bool hasWideCodes = false;
		if (this.glyphMap.Count > 0)
		{
			hasWideCodes = this.glyphMap.Keys[this.glyphMap.Count - 1] > 65535u;
		}

		int count = this.glyphMap.Count;
		// More than 6551 entries, or any key above 0xFFFF, hands off to CharacterRangeMap, but
		// only if Apply supplied an entry.
		if (count > 6551L | hasWideCodes)
		{
			if (this.entry != null)
			{
				CharacterRangeMap rangeMap = new CharacterRangeMap(this);
				rangeMap.GetRawData(out data, out length);
				this.entry.agxg(rangeMap);
				return;
			}
		}

		using (MemoryStream stream = new MemoryStream())
		{
			using (BinaryStreamWriter2 writer = new BinaryStreamWriter2(stream, true))
			{
				writer.WriteUInt16(4);
				writer.WriteUInt16(0);
				writer.WriteUInt16(0);
				// Adds the 0xFFFF terminator segment that format 4 requires, and that segment
				// stays in the map afterwards.
				this.SetRange(65535u, 0u);
				count = this.glyphMap.Count;
				writer.WriteUInt16((ushort)(count * 2));
				// For example, count 5 gives searchRange 8, entrySelector 2 and rangeShift 2.
				ushort searchRange = (ushort)(2d * Math.Pow(2d, Math.Floor(Math.Log((double)count, 2d))));
				writer.WriteUInt16(searchRange);
				writer.WriteUInt16((ushort)Math.Log((double)(searchRange / 2f), 2d));
				writer.WriteUInt16((ushort)(2 * count - searchRange));
				// Each code becomes its own segment, with equal start and end codes and an idDelta
				// of 0.
				foreach (uint key in this.glyphMap.Keys)
				{
					writer.WriteUInt16((ushort)key);
				}

				writer.WriteUInt16(0);
				foreach (uint key in this.glyphMap.Keys)
				{
					writer.WriteUInt16((ushort)key);
				}

				foreach (uint key in this.glyphMap.Keys)
				{
					writer.WriteUInt16(0);
				}

				int index = 0;
				foreach (uint key in this.glyphMap.Keys)
				{
					// This is always 2*count, because segment i sits count-i slots before the
					// glyph array and must reach entry i.
					int rangeOffset = (count - index + index) * 2;
					writer.WriteUInt16((ushort)rangeOffset);
					index++;
				}

				foreach (uint key in this.glyphMap.Keys)
				{
					ushort code = (ushort)key;
					writer.WriteUInt16((ushort)this.glyphMap[(uint)code]);
				}

				// The total length is known only now, so it is patched over the placeholder at
				// byte offset 2.
				length = (ushort)stream.Position;
				writer.SetPosition(2L);
				writer.WriteUInt16((ushort)length);
			}

			stream.Close();
			data = stream.ToArray();
		}
	}

	public override uint ComputeOffset(uint code)
	{
		if (this.GetTable().IsNew())
		{
			if (this.glyphMap.ContainsKey((uint)(ushort)code))
			{
				return (ushort)this.glyphMap[(uint)(ushort)code];
			}
		}
		else
		{
			for (int i = 0; i < this.segmentCount; i++)
			{
				// Segments are sorted by endCode, so the first segment with endCode >= code
				// decides. If that segment starts above the code, the code falls in a gap and the
				// result is 0.
				if (code <= this.endCodes[i] && this.startCodes[i] <= code)
				{
					if (this.idRangeOffsets[i] > 0)
					{
						// For example, with 3 segments, i=1, offset 6, start 65 and code 67, the
						// index is 3 + 2 - 2 = 3.
						int index = (int)(this.idRangeOffsets[i] / 2 + (long)(ulong)(code - this.startCodes[i]) - (this.segmentCount - i));
						if (index >= 0 && index < this.glyphIds.Length)
						{
							uint rawGlyph = (uint)this.glyphIds[index];
							// Glyph 0 stays 0, and any other glyph adds idDelta mod 65536.
							return rawGlyph == 0u ? 0u : (rawGlyph + (uint)this.idDeltas[i]) & 65535u;
						}
					}
					else
					{
						// For example, delta 65533 and code 65 wrap to 62.
						return (ushort)(this.idDeltas[i] + code & 65535u);
					}
				}
				else if (code <= this.endCodes[i])
				{
					break;
				}
			}
		}

		return 0u;
	}

	public override List<uint> __n7a48ca671349c303325edad2()
	{
		List<uint> codes = new List<uint>();
		if (this.GetTable().IsNew())
		{
			foreach (uint key in this.glyphMap.Keys)
			{
				ushort code = (ushort)key;
				codes.Add(code);
			}

			// Drops the terminator that GetRawData added.
			if (codes.Count != 0 && codes[codes.Count - 1] == 65535u)
			{
				codes.RemoveAt(codes.Count - 1);
			}
		}
		else
		{
			// Skips the final terminator segment.
			for (int i = 0; i < this.segmentCount - 1; i++)
			{
				for (ushort code = this.startCodes[i]; code <= this.endCodes[i]; code++)
				{
					codes.Add(code);
				}
			}
		}

		return codes;
	}

	/// <summary>
	/// Must run after Accept, and it maps codes by the same rules as ComputeOffset.
	/// </summary>
	internal override void Reset()
	{
		int glyph = 0;
		for (int i = 0; i < this.segmentCount - 1; i++)
		{
			for (ushort code = this.startCodes[i]; code <= this.endCodes[i]; code++)
			{
				char character = (char)code;
				if (this.idRangeOffsets[i] > 0)
				{
					glyph = (int)(this.idRangeOffsets[i] / 2 + (character - this.startCodes[i]) - (this.segmentCount - i));
					if (glyph >= 0 && glyph < this.glyphIds.Length)
					{
						glyph = this.glyphIds[glyph];
						if (glyph != 0)
						{
							glyph = (glyph + this.idDeltas[i]) % 65536;
						}
					}
					else
					{
						glyph = 0;
					}
				}
				else
				{
					glyph = (this.idDeltas[i] + character) % 65536;
				}

				this.SetRange(character, (ushort)glyph);
			}
		}

		this.GetTable().SetNew(true);
	}

	internal SortedList<uint, uint> GetGlyphMap()
	{
		return this.glyphMap;
	}

	internal override void Apply(RecordTable.RecordEntry entry)
	{
		// Only GetRawData reads this, for its hand-off.
		this.entry = entry;
	}
}
