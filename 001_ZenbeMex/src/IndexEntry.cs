/*
 * Captures the index-entry settings of a FieldXE once, at construction, into read-only fields that
 * the getters return as stored. The Has methods only test whether the page-range bookmark name or
 * the page-number replacement was null.
 */
using ZenbeMex.Fields;

internal sealed class IndexEntry
{
	internal IndexEntry(FieldXE field)
	{
		this.primaryRange = field.ffuc();
		this.text = field.Text;
		this.isBold = field.IsBold;
		this.isItalic = field.IsItalic;
		this.entryType = field.EntryType;
		// The level is derived from the stored entry type, so entryType must already be assigned
		// when this line runs; vtw.eqko maps the type to an int.
		this.entryLevel = vtw.eqko(this.GetEntryType());
		this.pageRangeBookmark = field.PageRangeBookmarkName;
		this.secondaryRange = field.ffud();
		this.pageNumberReplacement = field.PageNumberReplacement;
		this.yomi = field.Yomi;
	}

	internal BarcodeResult GetPrimaryRange()
	{
		return this.primaryRange;
	}

	internal string GetText()
	{
		return this.text;
	}

	internal bool IsBold()
	{
		return this.isBold;
	}

	internal bool IsItalic()
	{
		return this.isItalic;
	}

	internal string GetEntryType()
	{
		return this.entryType;
	}

	internal int GetEntryLevel()
	{
		return this.entryLevel;
	}

	internal string GetPageRangeBookmark()
	{
		return this.pageRangeBookmark;
	}

	/// <summary>
	/// An empty bookmark name still counts as present here; only null counts as absent.
	/// </summary>
	internal bool HasPageRangeBookmark()
	{
		return this.GetPageRangeBookmark() != null;
	}

	internal BarcodeResult GetSecondaryRange()
	{
		return this.secondaryRange;
	}

	internal string GetPageNumberReplacement()
	{
		return this.pageNumberReplacement;
	}

	internal bool HasPageNumberReplacement()
	{
		return this.GetPageNumberReplacement() != null;
	}

	internal string GetYomi()
	{
		return this.yomi;
	}

	private readonly BarcodeResult primaryRange;

	private readonly string text;

	private readonly bool isBold;

	private readonly bool isItalic;

	private readonly string entryType;

	private readonly int entryLevel;

	private readonly string pageRangeBookmark;

	private readonly BarcodeResult secondaryRange;

	private readonly string pageNumberReplacement;

	private readonly string yomi;
}
