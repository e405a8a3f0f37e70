/// <summary>
/// Text shaper that measures and splits plain-string runs character by character. Counts are either
/// string lengths or the document's font-metric measurements, and splitting and joining move text
/// or character counts between two objects.
/// </summary>
internal sealed class TextRunOperator : TextShaper
{
	public TextRunOperator()
	{
	}

	internal override int CountSpans(TextRun4 run)
	{
		return run.Text.Length;
	}

	internal override int CountRuns(LayoutEntity entity)
	{
		return entity.Document().GetFontMetrics().MeasureString(entity.Text);
	}

	internal override int CountSpansInRange(TextRun4 run, int start, int end)
	{
		// end is inclusive, so start 2 and end 4 measure three characters.
		int num = end - start + 1;
		string value = run.Text.Substring(start, num);
		return run.Document().GetFontMetrics().MeasureString(value);
	}

	internal override int CountRunsInRange(LayoutEntity entity, int index)
	{
		char c = entity.Text[index];
		return entity.Document().GetFontMetrics().MeasureChar(c);
	}

	internal override void MergeInto(BookmarkCheck first, BookmarkCheck second, int count)
	{
		// The second count is set, not added: first 10 with count 3 gives 7 and 3.
		first.SetCharCount(first.CharCount - count);
		second.SetCharCount(count);
	}

	internal override void MergeSpans(TextRun4 source, TextRun4 target, int index)
	{
		string text = source.Text;
		// Splits at index: the source keeps the tail and the target gets the head, so "abcdef"
		// split at 2 leaves "cdef" and "ab".
		string text2 = text.Substring(0, index);
		source.SetText(text.Substring(index, text.Length - index));
		target.SetText(text2);
	}

	internal override char GetCharAt(LayoutEntity entity, int index)
	{
		return entity.Text[index];
	}

	internal override void CopySpans(TextRun4 target, TextRun4 source)
	{
		target.SetText(target.Text + source.Text);
	}

	internal override void Merge(BookmarkCheck target, BookmarkCheck source)
	{
		target.SetCharCount(target.CharCount + source.CharCount);
	}

	internal override void Prepare(LayoutEntity entity)
	{
	}

	internal override void Finish(LayoutEntity entity)
	{
	}
}
