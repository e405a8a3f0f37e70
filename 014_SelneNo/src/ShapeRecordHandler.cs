/// <summary>
/// Applies the entry's payload flags to the glyph at index and advances index by one, but only when
/// the entry metadata matches that glyph's code and the entry index is nonzero.
/// </summary>
internal sealed class ShapeRecordHandler : Binding
{
	private PayloadEntry entry;

	private BuildContext context;

	internal ShapeRecordHandler(PayloadEntry entry, BuildContext context)
	{
		this.entry = entry;
		this.context = context;
	}

	public bool TryEmit(GlyphRun2 glyphRun, ref int index)
	{
		if (!entry.GetMetadata().Matches(glyphRun.GetGlyph(index).GetCode()))
		{
			return false;
		}
		if (entry.GetIndex() == 0)
		{
			return false;
		}
		ValueHelpers.ApplyRecordFlags(entry.GetPayload(), glyphRun.GetGlyph(index).GetRecordInfo(), glyphRun);
		index++;
		return true;
	}
}
