/*
 * Turns an index field's switches into read-only settings. Separators are cut to 15 characters and
 * take a table default when absent. The level is clamped to 0..4, and the letter range is reduced
 * to its two upper-case end letters. The heading is split into fixed text or a format string. All
 * parsing happens in the constructor; the getters and Has checks only read stored results, and
 * FormatHeading fills the format with a letter when one was built.
 */
using System;
using ZenbeMex;
using ZenbeMex.Fields;

using System.Text;

internal sealed class IndexEntryInfo {
	private readonly String bookmarkName;
	private readonly int level;
	private readonly String sequenceSeparator;
	private readonly String pageNumberSeparator;
	private readonly int entryType;
	private readonly String pageRangeSeparator;
	private readonly String crossReferenceSeparator;
	private readonly String pageNumberListSeparator;
	private readonly String letterRange;
	private readonly bool runSubentriesOnSameLine;
	private readonly String sequenceName;
	private readonly bool useYomi;
	private readonly String languageId;
	private String headingText;
	private String headingFormat;
	internal IndexEntryInfo(FieldIndex field) {
				this.bookmarkName = field.BookmarkName;
		this.level = ParseLevel(field);
		this.sequenceSeparator = Truncate(field.SequenceSeparator, StringTable.GetString(1247037317));
		// The page number separator and the page number list separator fall back to the same
		// default string.
		this.pageNumberSeparator = Truncate(field.PageNumberSeparator, StringTable.GetString(1247083913));
		this.entryType = FieldUpdateHelper.GetInitialCode(field.EntryType);
		this.pageRangeSeparator = Truncate(field.PageRangeSeparator, StringTable.GetString(1247237008));
		this.crossReferenceSeparator = Truncate(field.CrossReferenceSeparator, StringTable.GetString(1247128254));
		this.pageNumberListSeparator = Truncate(field.PageNumberListSeparator, StringTable.GetString(1247083913));
		this.letterRange = NormalizeLetterRange(field.LetterRange);
		this.runSubentriesOnSameLine = field.RunSubentriesOnSameLine;
		this.sequenceName = field.SequenceName;
		this.useYomi = field.UseYomi;
		this.languageId = field.LanguageId;
				ParseHeading(field.Heading);
	}
	private static int ParseLevel(FieldIndex field) {
				var value = field.HasLevelSwitch() ? field.GetLevelSwitch().GetValueOrDefault(0) : 0;
		// Example: a level switch of 7 gives 4, -2 gives 0, and no switch gives 0, which HasLevel
		// treats as no level.
		var result = Math.Min(4, Math.Max(0, value));
		return result;
	}
	private static String Truncate(String value, String defaultValue) {
				// Example: null gives the default, a 10-character value is kept, and a
				// 20-character value keeps its first 15 characters.
				return value == null ? defaultValue : value.Length <= 15 ? value : value.Substring(0, 15);
	}
	private static String NormalizeLetterRange(String range) {
				// Null stays null, so HasLetterRange can tell an absent switch from an unusable
				// range, which becomes empty.
				if (range == null) return null;
		range = range.Trim();
		// Example: " a-z " trims to "a-z" and gives "AZ", because middle characters are ignored;
		// "z-a" gives empty because Z sorts after A, and a single character gives empty too.
		if (range.Length < 2) return string.Empty;
		var first = char.ToUpperInvariant(range[0]);
		var last = char.ToUpperInvariant(range[range.Length - 1]);
		if (first > last) return string.Empty;
		return new String(new Char[]{first, last});
	}
	/// <summary>
	/// The first A or a switches to format mode and is replaced by a table string, and later A's
	/// are copied as they are. Braces are always replaced by table strings. Any other letter met
	/// before format mode stops the scan.
	/// </summary>
	private void ParseHeading(String heading) {
				if (!StringHelper.HasText(heading)) return;
		var inFormat = false;
		var builder = new StringBuilder();
		foreach (var ch in heading) {
			switch (ch) {
				case 'A':
				case 'a':
					if (inFormat) {
						builder.Append(ch);
					} else {
						builder.Append(StringTable.GetString(1247108350));
						inFormat = true;
					}
					break;
				case '{':
					builder.Append(StringTable.GetString(1247237007));
					break;
				case '}':
					builder.Append(StringTable.GetString(1247236998));
					break;
				default:
					// A letter other than A before format mode makes the fixed letter-heading
					// marker the heading text and leaves headingFormat null.
					if (!inFormat && char.IsLetter(ch)) {
						headingText = ControlChar.LetterHeadingMarker;
						return;
					}
					builder.Append(ch);
					break;
			}
		}

		// Example: a heading with no letters, such as "--", is kept as fixed text, while "-A-"
		// yields a format.
		if (inFormat) headingFormat = builder.ToString();
		else headingText = heading;
	}
	internal String FormatHeading(char letter) {
				// Fixed text takes precedence over the format; with neither, the result is null.
				if (headingText != null) return headingText;
		if (headingFormat != null) return String.Format(headingFormat, letter);
		return null;
	}
	internal bool HasHeading() {
				return headingText != null || headingFormat != null;
	}
	internal String GetBookmarkName() {
				return this.bookmarkName;
	}
	internal bool HasBookmark() {
		return GetBookmarkName() != null;
	}
	internal int GetLevel() {
				return this.level;
	}
	internal bool HasLevel() {
				return GetLevel() > 0;
	}
	internal String GetSequenceSeparator() {
				return this.sequenceSeparator;
	}
	internal String GetPageNumberSeparator() {
				return this.pageNumberSeparator;
	}
	internal int GetEntryType() {
				return this.entryType;
	}
	internal String GetPageRangeSeparator() {
				return this.pageRangeSeparator;
	}
	internal String GetCrossReferenceSeparator() {
				return this.crossReferenceSeparator;
	}
	internal String GetPageNumberListSeparator() {
				return this.pageNumberListSeparator;
	}
	internal String GetLetterRange() {
				return this.letterRange;
	}
	internal bool HasLetterRange() {
		return GetLetterRange() != null;
	}
	internal bool HasLetterRangeText() {
		return StringHelper.HasText(GetLetterRange());
	}
	internal bool GetRunSubentriesOnSameLine() {
				return this.runSubentriesOnSameLine;
	}
	internal String GetSequenceName() {
				return this.sequenceName;
	}
	internal bool HasSequenceName() {
		return GetSequenceName() != null;
	}
	internal bool GetUseYomi() {
				return this.useYomi;
	}
	internal String GetLanguageId() {
				return this.languageId;
	}
}
