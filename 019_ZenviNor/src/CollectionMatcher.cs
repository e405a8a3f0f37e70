/// <summary>
/// Looks up the key of the run entry at the current index in the record's owner list. When the key
/// is found, it replaces that entry with an integer key taken from the record's indices at the same
/// position and advances the index. When it is absent, it returns false and leaves the run
/// unchanged. A position past the last index throws a format exception.
/// </summary>
internal sealed class CollectionMatcher : IMatcher
{
	private IndexedRecord4 record;

	private ElementBase element;

	internal CollectionMatcher(IndexedRecord4 record, ElementBase element)
	{
		this.record = record;
		this.element = element;
	}

	public bool TryMatch(GlyphRun run, ref int index)
	{
		int num = record.GetOwner().IndexOf(run.GetRun(index).GetKey());
		if (num == -1)
		{
			return false;
		}
		return ReplaceAt(run, ref index, num);
	}

	private bool ReplaceAt(GlyphRun run, ref int index, int position)
	{
		if (position > record.GetIndexCount() - 1)
		{
			throw new DwfFormatException(string.Format(ResourceStrings2.GetString(-923715637), record.GetTypeName()));
		}
		run.GetRuns()[index] = new SequencedEntry(new IntegerKey(record.GetIndices()[position]));
		index++;
		return true;
	}
}
