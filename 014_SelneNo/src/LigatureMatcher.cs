/// <summary>
/// Replaces glyphs with a ligature. TryMatch looks up the current glyph's profile through
/// collection.GetParent().bwla and returns false on -1. FindLigature then tests each entry of that
/// set, in order, against the following glyphs and takes the first match. The first glyph becomes
/// the entry's key. Without marks, the next count-1 glyphs are removed. With marks, glyphs that
/// ValueHelpers.IsMatch skips are kept and only the others are removed. In both cases index moves
/// one past the ligature.
/// </summary>
internal sealed class LigatureMatcher : Binding
{
	private EntryCollection collection;

	private BuildContext context;

	internal LigatureMatcher(EntryCollection collection, BuildContext context)
	{
		this.collection = collection;
		this.context = context;
	}

	public bool TryMatch(GlyphRun2 run, ref int index)
	{
		int num = collection.GetParent().bwla(run.GetGlyph(index).GetProfile());
		if (num == -1)
		{
			return false;
		}
		bool flag = default(bool);
		IndexedValues entry = FindLigature(run, index, num, out flag);
		if (entry == null)
		{
			return false;
		}
		if (!flag)
		{
			run.GetGlyphs()[index] = new ProfileContext(entry.GetKey());
			run.GetGlyphs().RemoveRange(index + 1, entry.GetCount() - 1);
			index++;
		}
		else
		{
			run.GetGlyphs()[index] = new ProfileContext(entry.GetKey());
			int i = index + 1;
			int num2 = 1;
			while (num2 < entry.GetCount())
			{
				while (ValueHelpers.IsMatch(run.GetGlyph(i).GetProfile(), run.GetFont().__nbbeb583b77494f4af8a3e378().bpbc(), context, context.bffm()))
				{
					i++;
				}
				run.GetGlyphs().RemoveRange(i, 1);
				num2++;
			}
			index++;
		}
		return true;
	}

	private IndexedValues FindLigature(GlyphRun2 run, int index, int setIndex, out bool hasMarks)
	{
		hasMarks = false;
		alv ligatureSet = collection[setIndex];
		bool ignoreWidthExtension = false;
		foreach (IndexedValues entry in ligatureSet.xpl())
		{
			if (InstructionPatternMatcher.Matches(run, index + 1, entry.GetValues(), !ignoreWidthExtension, true, context, context.bffm(), out hasMarks))
			{
				return entry;
			}
		}
		return null;
	}
}
