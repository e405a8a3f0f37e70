/// <summary>
/// Maps character codes to glyph indices through the source's character map table, and builds
/// forward and reverse lists from the glyph and code tables.
/// </summary>
internal sealed class CharIndexMap : CharMapBase
{
	public CharIndexMap(Builder builder)
		: base(builder)
	{
	}

	public override int LookupIndex(int code)
	{
		// Codes missing from the mapping resolve to index 0.
		if (!GetSource().GetCharMapTable().GetMapping().ContainsKey(code))
		{
			return 0;
		}
		return GetSource().GetCharMapTable().GetMapping()[code];
	}

	public override IndexedList<int> ForwardMapping()
	{
		IndexedList<int> result = new IndexedList<int>(GetSource().GetGlyphTable().Count());
		for (int i = 0; i < GetSource().GetGlyphTable().Count(); i++)
		{
			int key = GetSource().GetGlyphTable().GetKey(i);
			int code = GetSource().GetGlyphTable().GetValue(i);
			int index = LookupIndex(code);
			result[key] = index;
		}
		return result;
	}

	public override IndexedList<int> ReverseMapping()
	{
		IndexedList<int> result = new IndexedList<int>(GetSource().GetCodeTable().Count());
		for (int i = 0; i < GetSource().GetCodeTable().Count(); i++)
		{
			int code = GetSource().GetCodeTable().GetKey(i);
			int index = LookupIndex(code);
			// If two codes share an index the later code overwrites the earlier one, and every
			// unmapped code lands in slot 0.
			result[index] = code;
		}
		return result;
	}
}
