/// <summary>
/// Maps character codes to glyph identifiers of a font and back.
/// </summary>
internal sealed class GlyphMapper : CharMap
{
	internal GlyphMapper(FontFile5 font)
	{
		this.font = font;
	}

	/// <summary>
	/// Only PackedColor glyphs are mapped; any other glyph, or a glyph with no match, gives 0. When
	/// there is a first entry that is not platform 3 encoding 0, the code is read from a reverse
	/// table. Otherwise it comes from the bpbx() name lookup.
	/// </summary>
	public uint GetGlyphId(GlyphBase glyph)
	{
		PackedColor packedColor = glyph as PackedColor;
		if (packedColor != null)
		{
			NameRecord2 entry = font.__nbbeb583b77494f4af8a3e378().bpbr().GetFirstEntry();
			if (entry != null && (entry.GetPlatformId() != 3 || entry.GetEncodingId() != 0))
			{
				// The reverse table is built on first use and then reused. Codes are cut to 16
				// bits, glyph index 0 is skipped, and when several codes map to the same glyph the
				// last one in the list wins.
				if (this.codesByGlyph == null)
				{
					this.codesByGlyph = new uint[font.__nbbeb583b77494f4af8a3e378().bpbl().ckra()];
					global::System.Collections.Generic.List<uint> list = entry.__n7a48ca671349c303325edad2();
					foreach (uint code in list)
					{
						uint glyphIndex = entry.ComputeOffset((ushort)code);
						if (glyphIndex != 0U)
						{
							this.codesByGlyph[(int)glyphIndex] = (ushort)code;
						}
					}
				}
				if (packedColor.GetValue() >= 0U && packedColor.GetValue() < font.__nbbeb583b77494f4af8a3e378().bpbl().ckra())
				{
					return this.codesByGlyph[(int)packedColor.GetValue()];
				}
			}
			else if (font.__nbbeb583b77494f4af8a3e378().bpbx() != null)
			{
				string text = font.__nbbeb583b77494f4af8a3e378().bpbx().azml(packedColor.GetValue());
				// A name equal to this decoded constant string yields 0.
				if (text != StringDecoder.DecodeString(312640842))
				{
					return (ushort)ahl.wkx().__nca944db6016bf6b0ca0406d9(text);
				}
			}
		}
		return 0U;
	}

	public void SetGlyphMapping(uint first, uint second)
	{
		// The arguments reach RelinkRange in the reverse order from how they are received.
		this.font.__nbbeb583b77494f4af8a3e378().bpbr().RelinkRange(second, first);
	}

	public GlyphBase ResolveGlyph(uint code)
	{
		return this.LookupGlyphReference(code);
	}

	public GlyphBase LookupGlyphReference(uint code)
	{
		NameRecord2 entry = null;
		if (font.__nbbeb583b77494f4af8a3e378().bpbr() != null)
		{
			entry = font.__nbbeb583b77494f4af8a3e378().bpbr().GetFirstEntry();
		}
		uint glyphIndex = 0U;
		// When an entry is present, a PackedColor is returned even if its index is 0. The bpbx()
		// path returns only nonzero indices, and when both tables are absent the lookup throws.
		if (entry != null)
		{
			glyphIndex = this.GetGlyphIndex(entry, code);
			return new PackedColor(glyphIndex);
		}
		if (font.__nbbeb583b77494f4af8a3e378().bpbx() != null)
		{
			string text = ahl.wkx().__n1f9604946483b993e1a6cbbe(code);
			glyphIndex = font.__nbbeb583b77494f4af8a3e378().bpbx().azmm(text);
			if (glyphIndex != 0U)
			{
				return new PackedColor(glyphIndex);
			}
		}
		if (font.__nbbeb583b77494f4af8a3e378().bpbr() == null && font.__nbbeb583b77494f4af8a3e378().bpbx() == null)
		{
			throw new ash(StringDecoder.DecodeString(312476414));
		}
		return null;
	}

	public GlyphBase GetGlyphAt(hze source, uint code)
	{
		qx record = source as qx;
		PackedColor result = null;
		if (record != null)
		{
			// Only the first of the returned entries is used; a source that is not a qx gives
			// null.
			NameRecord2[] array = font.__nbbeb583b77494f4af8a3e378().bpbr().GetEntries(record.qya(), record.qyc());
			result = new PackedColor(array[0].ComputeOffset(code));
		}
		return result;
	}

	/// <summary>
	/// An index at or above the font's __n3b0d8b1d80441a91acbc8683() value becomes 0. A miss for a
	/// code below 256 is retried at 61440 + code; for example, code 65 is retried at 61505.
	/// </summary>
	private uint GetGlyphIndex(NameRecord2 entry, uint code)
	{
		uint glyphIndex = entry.ComputeOffset(code);
		if ((long)glyphIndex < font.__n3b0d8b1d80441a91acbc8683())
		{
			if (glyphIndex == 0U && code < 256U)
			{
				glyphIndex = entry.ComputeOffset((ushort)(61440U + code));
			}
		}
		else
		{
			glyphIndex = 0U;
		}
		return glyphIndex;
	}

	private FontFile5 font;

	private uint[] codesByGlyph;
}
