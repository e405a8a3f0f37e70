internal sealed partial class HeaderFooterImageWriter : IRangeWriter2
{
	private readonly IFontMeasurer fontMeasurer;

	private readonly LengthKeyComparer comparer;

	public HeaderFooterImageWriter(IFontMeasurer fontMeasurer)
	{
		this.fontMeasurer = fontMeasurer;
		comparer = new LengthKeyComparer();
	}

	public void WriteRange(System.Collections.Generic.IEnumerable<ContentSource2> sources)
	{
		// For each source and each of its header/footer entries, that entry's lines go to
		// MoveFloatingImages together with the whole sources sequence.
		foreach (ContentSource2 source in sources)
		{
			foreach (System.Collections.Generic.KeyValuePair<ZenbeMex.HeaderFooterType, HeaderFooterContent> entry in source.erwa())
			{
				System.Collections.Generic.IReadOnlyList<LayoutContext8> lines = entry.Value.ehvk();
				MoveFloatingImages(source, entry.Key, lines, sources);
			}
		}
	}

	private LayoutContext8 GetTargetLine(ContentSource2 source, ZenbeMex.HeaderFooterType type)
	{
		// If idy.byku returns true, the first line of the first cell of the first erwc() element
		// is used; otherwise the last line of the last cell of the last element is used.
		// Enumerable.Last throws when a sequence is empty.
		bool useFirst = idy.byku(type);
		TextCell<LayoutContext8> cell = ((!useFirst) ? System.Linq.Enumerable.Last(System.Linq.Enumerable.Last(source.erwc()).bbgk()) : source.erwc()[0].bbgk()[0]);
		LayoutContext8 line = (useFirst ? System.Linq.Enumerable.FirstOrDefault(cell.ehvk()) : System.Linq.Enumerable.LastOrDefault(cell.ehvk()));
		// When the cell has no line, or that line's zjw() is null, fontMeasurer creates a
		// single-space line (arguments 0 and 1), which is passed to zjv with the cell and the
		// source and appended to the cell. Callers therefore always get a non-null line.
		if (line == null || line.zjw() == null)
		{
			line = fontMeasurer.bwjr(' '.ToString(), 0f, 1f);
			line.zjv(cell);
			line.zjv(source);
			cell.ehvl(line);
		}
		return line;
	}
}
