/*
 * Keeps a cell's text together with an ordered list of layout items (paragraph nodes, runs and
 * extensions), each covering a span of that text given by a start offset (row) and a length
 * (column). Text edits such as SetText, InsertText and RemoveText rewrite the string and then
 * shift, split or drop items so that their spans stay aligned with it. Formatting either splits
 * runs at once through ApplyFormatToRuns, or is appended out of order by GetOrCreateRun and
 * recorded in pendingStart. Normalize later folds those pending runs into the ordered list, so
 * AppendText, InsertText, ApplyFormat, GetItems and GetExtensions call it first. Item 0 is
 * expected to be a paragraph node, because GetFirstParagraph casts it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

internal sealed class StyledText : CollectionBase
{
	/// <summary>
	/// Bit field read and written by the GetFlagN/SetFlagN pairs for bits 1, 2, 4 and 8.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal byte Flags;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal Workbook3 workbook;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal object owner;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string text;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal TextBodyProperties bodyProperties;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal double[] Metrics;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ItemCollection2 Decorations;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal eng extensionData;

	/// <summary>
	/// Index of the first item that GetOrCreateRun appended and Normalize has not yet merged into
	/// the ordered runs, or -1 when there is none. Every method that rebuilds the list resets it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int pendingStart = -1;

	/// <summary>
	/// The zero-length paragraph at offset 0 is added here, so item 0 exists before any text is
	/// set. SetText, ClearRuns and GetFirstParagraph read this[0] without checking Count.
	/// </summary>
	internal StyledText(Workbook3 workbook, object owner)
	{
		this.workbook = workbook;
		this.owner = owner;
		bodyProperties = new TextBodyProperties(this);
		ShapeNode2 paragraph = new ShapeNode2(0, 0, workbook.bcwg(), this);
		AddItem(paragraph);
	}

	internal short GetBorderStyle()
	{
		return (short)GetFirstParagraph().GetBorderStyle();
	}

	internal bool GetFlag8()
	{
		return (Flags & 8) != 0;
	}

	/// <summary>
	/// Clearing ANDs with the complement mask (247 leaves every bit but 8), so the other flags
	/// survive; the other setters follow the same pattern.
	/// </summary>
	internal void SetFlag8(bool value)
	{
		if (value)
		{
			Flags |= 8;
			return;
		}
		Flags &= 247;
	}

	internal bool GetFlag4()
	{
		return (Flags & 4) != 0;
	}

	internal void SetFlag4(bool value)
	{
		if (value)
		{
			Flags |= 4;
			return;
		}
		Flags &= 251;
	}

	internal bool GetFlag2()
	{
		return (Flags & 2) != 0;
	}

	internal void SetFlag2(bool value)
	{
		if (value)
		{
			Flags |= 2;
			return;
		}
		Flags &= 253;
	}

	internal bool GetFlag1()
	{
		return (Flags & 1) != 0;
	}

	internal void SetFlag1(bool value)
	{
		if (value)
		{
			Flags |= 1;
			return;
		}
		Flags &= 254;
	}

	/// <summary>
	/// Round-tripping the text through ClearRuns and SetText drops every formatting run before the
	/// source is read. The style passed on is item 1's (the first run) when the list holds more
	/// than the paragraph, and item 0's when the text was empty.
	/// </summary>
	public void Load(ch source)
	{
		string current = GetText();
		ClearRuns();
		SetText(current);
		RelationshipUpdater.lsg(source, this, this[(Count != 1) ? 1 : 0].GetOrCreateStyle(), false);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Toggle(false)]
	public TextBodyProperties ExtraState
	{
		// Parses the body properties lazily: when Label is set, it is opened, parsed into
		// bodyProperties and then cleared, so the parse runs once. A failure is logged and the
		// properties are returned as they stand; if the failure happens before Label is cleared,
		// the next read tries again.
		get
		{
			try
			{
				if (bodyProperties.Label != null)
				{
					TokenReader reader = StreamFactory.OpenFile(bodyProperties.Label, false);
					reader.ajhn(ParseMode.Default);
					reader.ajhq();
					RelationshipUpdater.lsg(reader, bodyProperties);
					bodyProperties.Label = null;
				}
			}
			catch
			{
				string message = StringPool.Lookup(-187705566);
				ErrorLogger.bxtg(message);
			}
			return bodyProperties;
		}
	}

	/// <summary>
	/// Created on first use. A collection that is not active and still holds a Caption is filled by
	/// ErrorFactory.bwjh and marked active, so that fill happens only once.
	/// </summary>
	internal ItemCollection2 GetDecorations()
	{
		if (Decorations == null)
		{
			Decorations = new ItemCollection2();
		}
		if (!Decorations.IsActive && Decorations.Caption != null)
		{
			ErrorFactory.bwjh(Decorations, this);
			Decorations.IsActive = true;
		}
		return Decorations;
	}

	/// <summary>
	/// Avoids the fill done by GetDecorations: while the caption is unprocessed, this judges by a
	/// caption length over 13 instead of counting items.
	/// </summary>
	internal bool HasDecorations()
	{
		if (Decorations == null)
		{
			return false;
		}
		if (!Decorations.IsActive && Decorations.Caption != null)
		{
			return Decorations.Caption.Length > 13;
		}
		return Decorations.Count > 0;
	}

	/// <summary>
	/// When the list is exactly the paragraph plus one item with a presenter, that item's format is
	/// the default; otherwise the first paragraph's is used. GetDefaultStyle and
	/// GetDefaultPresenter apply the same rule.
	/// </summary>
	internal FontSpec GetDefaultFormat()
	{
		if (Count == 2 && this[1].presenter != null)
		{
			return this[1].GetFormatter();
		}
		return this[0].GetFormatter();
	}

	internal void SetDefaultFormat(FontSpec format)
	{
		OnChanging();
		ApplyFormatToAll(format);
	}

	internal FormattedItem GetDefaultStyle()
	{
		if (Count == 2 && this[1].presenter != null)
		{
			return this[1].GetOrCreateStyle();
		}
		return this[0].GetOrCreateStyle();
	}

	internal void SetDefaultStyle(FormattedItem style)
	{
		OnChanging();
		ApplyFormatToAll(style);
	}

	/// <summary>
	/// One CopyContext is shared by every copy. An item whose presenter is this very instance is
	/// skipped, so the format is never copied onto itself. Container formats go into each item's
	/// style, and other formats go into its formatter.
	/// </summary>
	private void ApplyFormatToAll(FontSpec format)
	{
		bool isContainer = format.IsContainer();
		CopyContext context = new CopyContext();
		foreach (LayoutCell cell in this)
		{
			if (!ReferenceEquals(cell.presenter, format))
			{
				if (isContainer)
				{
					cell.GetOrCreateStyle().CopyFrom(format, context);
				}
				else
				{
					cell.GetFormatter().CopyFrom(format, context);
				}
			}
		}
	}

	internal FontSpec GetDefaultPresenter()
	{
		if (Count == 2 && this[1].presenter != null)
		{
			return this[1].presenter;
		}
		return this[0].presenter;
	}

	internal int GetFirstIndex()
	{
		return GetFirstParagraph().GetIndex();
	}

	public RunList CreateRunList()
	{
		return new RunList(this);
	}

	internal int CountParagraphs()
	{
		int count = 0;
		foreach (object item in this)
		{
			if (((LayoutCell)item).GetKind() == ItemKind.Paragraph)
			{
				count++;
			}
		}
		return count;
	}

	[ItemName("TextParagraph")]
	public IEnumerator GetVisibleItems()
	{
		return new VisibleItemEnumerator(this);
	}

	public string GetText()
	{
		return text;
	}

	/// <summary>
	/// Equal text returns early and keeps the runs; null or empty text leaves only the bare
	/// paragraph. The format to carry over is taken before ClearRuns wipes it: item 0's presenter
	/// when the first paragraph has length, otherwise item 1's, falling back to item 0's when that
	/// is null. The stored text is the result of NormalizeLineBreaks, so every offset refers to
	/// that string rather than the caller's value.
	/// </summary>
	public void SetText(string value)
	{
		OnChanging();
		if (text == value)
		{
			return;
		}
		text = value;
		pendingStart = -1;
		if (value == null || value == string.Empty)
		{
			ClearRuns();
			return;
		}
		FontSpec format = null;
		if (this[0].column > 0)
		{
			format = this[0].presenter;
		}
		else if (Count > 1)
		{
			format = this[1].presenter;
		}
		if (format == null && Count > 0)
		{
			format = this[0].presenter;
		}
		ClearRuns();
		if (text == null || text == string.Empty)
		{
			return;
		}
		text = NormalizeLineBreaks(text);
		InsertRuns(0, 0, text.ToCharArray(), format);
	}

	/// <summary>
	/// Normalize runs first so pending runs are merged and the last run reaches the current end.
	/// The new runs then start at the old text length and take the last item's presenter.
	/// </summary>
	public void AppendText(string value)
	{
		if (value == null || value == string.Empty)
		{
			return;
		}
		Normalize();
		value = NormalizeLineBreaks(value);
		FontSpec format = this[Count - 1].presenter;
		InsertRuns(Count, GetTextLength(), value.ToCharArray(), format);
		text += value;
	}

	/// <summary>
	/// Empty current text is handed to SetText, and an index at or past the end to AppendText.
	/// Otherwise the scan from the end finds the last item starting at or before index. A run that
	/// straddles index is split. For example, run (0,5) with InsertText(2,"xy") becomes (0,2), then
	/// the new run (2,2), then the split tail, which InsertRuns shifts from (2,3) to (4,3).
	/// </summary>
	public void InsertText(int index, string value)
	{
		if (text == null || text == string.Empty)
		{
			SetText(value);
			return;
		}
		if (value == null || value == string.Empty)
		{
			return;
		}
		if (index >= GetTextLength())
		{
			AppendText(value);
			return;
		}
		value = NormalizeLineBreaks(value);
		Normalize();
		for (int i = Count - 1; i >= 0; i--)
		{
			LayoutCell cell = this[i];
			if (cell.row <= index)
			{
				int insertAt = i;
				FontSpec format = cell.presenter;
				if (cell.GetKind() != ItemKind.Paragraph && cell.row != index)
				{
					int length = cell.column;
					cell.column = index - cell.row;
					LayoutCell split = new LayoutCell(index, length - cell.column, workbook, this);
					split.presenter = CloneFormat(format);
					InnerList.Insert(i + 1, split);
					insertAt++;
				}
				InsertRuns(insertAt, index, value.ToCharArray(), format);
				break;
			}
		}
		// The string is rebuilt from the prefix up to index, then the inserted value, then ayq.wvd
		// applied to the original text from index.
		StringBuilder builder = new StringBuilder();
		builder.Append(text, 0, index);
		builder.Append(value);
		ayq.wvd(builder, text, index);
		text = builder.ToString();
	}

	/// <summary>
	/// The format of the first item lying wholly inside the old span is captured before RemoveText
	/// discards it. The same instance is then set on the run covering the new text, which
	/// GetOrCreateRun may append as a pending run.
	/// </summary>
	public void ReplaceText(int start, int length, string value)
	{
		FontSpec format = FindFormatInRange(start, length);
		RemoveText(start, length);
		InsertText(start, value);
		if (format != null)
		{
			GetOrCreateRun(start, value.Length).presenter = format;
		}
	}

	/// <summary>
	/// The text is re-read on each pass because ReplaceText changes it. After a hit, the search
	/// resumes past the replacement, so replaced text is not rescanned: replacing "a" with "aa" in
	/// "a" finds index 0, then searches "aa" from 2 and stops.
	/// </summary>
	public void ReplaceAll(string oldValue, string newValue)
	{
		int index = -1;
		while (true)
		{
			string current = GetText();
			if (index == -1)
			{
				index = current.IndexOf(oldValue);
			}
			else
			{
				index = current.IndexOf(oldValue, index + (newValue == null ? 0 : newValue.Length));
			}
			if (index == -1)
			{
				break;
			}
			ReplaceText(index, oldValue.Length, newValue);
		}
	}

	/// <summary>
	/// The length is clamped to the text end, and removing everything from 0 goes through
	/// SetText(null). Items are walked from the end: items after the range shift left by length,
	/// items ending before start stop the walk, and overlapping items are shrunk or removed. For
	/// example, runs (0,3) and (3,3) with RemoveText(1,3) become (0,1) and (1,2), leaving "aef"
	/// from "abcdef".
	/// </summary>
	public void RemoveText(int start, int length)
	{
		int textLength = GetTextLength();
		if (textLength == 0)
		{
			return;
		}
		if (start + length > textLength)
		{
			length = textLength - start;
		}
		if (start == 0 && length >= textLength)
		{
			SetText((string)null);
			return;
		}
		int end = start + length - 1;
		for (int i = Count - 1; i >= 0; i--)
		{
			LayoutCell cell = this[i];
			int cellEnd = cell.row + cell.column - 1;
			if (start > cellEnd)
			{
				break;
			}
			if (end >= cell.row)
			{
				if (end > cellEnd)
				{
					continue;
				}
				if (start <= cell.row)
				{
					if (end == cellEnd)
					{
						RemoveAt(i);
						end = cell.row - 1;
					}
					else
					{
						int removed = end - cell.row + 1;
						cell.column -= removed;
						end = cell.row - 1;
						cell.row = cell.row + removed - length;
					}
					if (end < start)
					{
						break;
					}
					// When a run's head was removed and the range reaches further back, a
					// paragraph node directly before that run is removed as well. Item 0 is a
					// paragraph, so i - 1 stays in range.
					if (cell.GetKind() != ItemKind.Run || this[i - 1].GetKind() != ItemKind.Paragraph)
					{
						continue;
					}
					RemoveAt(i - 1);
					i--;
					continue;
				}
				int removedCount = end - start + 1;
				cell.column -= removedCount;
				break;
			}
			cell.row -= length;
		}
		StringBuilder builder = new StringBuilder();
		builder.Append(text, 0, start);
		ayq.wvd(builder, text, start + length);
		text = builder.ToString();
	}

	private static string NormalizeLineBreaks(string value)
	{
		return value.Replace(StringPool.Lookup(-187751704), StringPool.Lookup(-187721542));
	}

	/// <summary>
	/// Each new item gets its own copy, so later changes to one run do not reach its neighbours;
	/// null stays null. Containers always become a FormattedItem. Other formats keep their
	/// FormattedItem or FontSpec type, and a FontSpec is flagged by whether an owner is set.
	/// </summary>
	private FontSpec CloneFormat(FontSpec format)
	{
		if (format == null)
		{
			return null;
		}
		if (format.IsContainer())
		{
			FormattedItem style = new FormattedItem(workbook, owner);
			style.CopyFrom(format, (CopyContext)null);
			return style;
		}
		FontSpec clone = format is FormattedItem ? new FormattedItem(workbook, owner) : new FontSpec(workbook, owner, owner != null);
		clone.CopyFrom(format, (CopyContext)null);
		return clone;
	}

	/// <summary>
	/// Splits chars into runs and paragraph nodes, inserting them at index and advancing the
	/// offsets from position. Each run keeps its own '\n'. A '\n' directly after another one adds
	/// its length to the paragraph node just inserted: "a\n\nb" gives run (p,2), paragraph (p+2,1),
	/// paragraph (p+3,0) and run (p+3,1). Every item after the insertion is then shifted by
	/// chars.Length.
	/// </summary>
	private void InsertRuns(int index, int position, char[] chars, FontSpec format)
	{
		bool hadTrailing = false;
		int insertAt = index;
		// When a paragraph with length sits at index, its character is taken off here and given
		// back to the last inserted item afterwards, so the new text lands before that character.
		if (index < Count)
		{
			if (this[index].GetKind() == ItemKind.Paragraph)
			{
				hadTrailing = this[index].column > 0;
				this[index].column = 0;
				insertAt = index + 1;
			}
		}
		int lineStart = 0;
		for (int i = 0; i < chars.Length; i++)
		{
			if (chars[i] == '\n')
			{
				if (i == lineStart)
				{
					this[insertAt - 1].column++;
					position++;
				}
				else
				{
					LayoutCell run = new LayoutCell(position, i - lineStart + 1, workbook, this);
					InnerList.Insert(insertAt, run);
					run.presenter = CloneFormat(format);
					insertAt++;
					position += run.column;
				}
				ShapeNode2 paragraph = new ShapeNode2(position, 0, workbook.bcwg(), this);
				paragraph.presenter = CloneFormat(format);
				InnerList.Insert(insertAt, paragraph);
				insertAt++;
				lineStart = i + 1;
			}
			else if (i + 1 == chars.Length && i >= lineStart)
			{
				LayoutCell lastRun = new LayoutCell(position, i - lineStart + 1, workbook, this);
				InnerList.Insert(insertAt, lastRun);
				lastRun.presenter = CloneFormat(format);
				insertAt++;
				position += lastRun.column;
				break;
			}
		}
		if (hadTrailing)
		{
			this[insertAt - 1].column++;
		}
		for (int j = insertAt; j < Count; j++)
		{
			this[j].row += chars.Length;
		}
	}

	public string GetHtml()
	{
		return HtmlConverter.RenderMergedSegments(this);
	}

	public void SetHtml(string html)
	{
		OnChanging();
		if (owner != null)
		{
			HtmlConverter.SetSegmentsHtml((CellData)owner, this, html);
		}
	}

	internal ShapeNode2 GetFirstParagraph()
	{
		return (ShapeNode2)this[0];
	}

	/// <summary>
	/// Falls back to item 0, which the constructor always provides.
	/// </summary>
	internal ShapeNode2 GetLastParagraph()
	{
		for (int i = Count - 1; i >= 0; i--)
		{
			if (this[i].GetKind() == ItemKind.Paragraph)
			{
				return (ShapeNode2)this[i];
			}
		}
		return (ShapeNode2)this[0];
	}

	internal bool HasExtensions()
	{
		IEnumerator enumerator = GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				if (((LayoutCell)enumerator.Current).GetKind() == ItemKind.Extension)
				{
					return true;
				}
			}
		}
		finally
		{
			IDisposable disposable = enumerator as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
		return false;
	}

	/// <summary>
	/// With only two items, the list counts as multiple runs only when the first paragraph's aorr
	/// is set; with more than two items it always does.
	/// </summary>
	internal bool HasMultipleRuns()
	{
		if (Count == 2 && GetFirstParagraph().aorr != null)
		{
			return true;
		}
		return Count > 2;
	}

	/// <summary>
	/// Used while the paragraph is the only item: appends a prefix run, the target run and a suffix
	/// run, each starting from the default format. Only the target run gets format, through
	/// ChartFactory.vah with flags. For text length 10, start 3 and length 4, the runs are (0,3),
	/// (3,4) and (7,3).
	/// </summary>
	private LayoutCell ApplyFormatToSingleRun(int start, int length, FontSpec format, FlagSet4 flags)
	{
		int textLength = GetTextLength();
		FontSpec defaultFormat = GetDefaultFormat();
		if (start != 0)
		{
			AddRun(0, start).GetFormatter().CopyFrom(defaultFormat, (CopyContext)null);
		}
		LayoutCell run = AddRun(start, length);
		run.GetFormatter().CopyFrom(defaultFormat, (CopyContext)null);
		if (format != null)
		{
			ChartFactory.vah(run.GetFormatter(), format, flags);
		}
		int end = start + length;
		if (end != textLength)
		{
			AddRun(end, textLength - end).GetFormatter().CopyFrom(defaultFormat, (CopyContext)null);
		}
		return run;
	}

	/// <summary>
	/// Returns the formatter of the first item lying entirely inside the span. A zero-length
	/// paragraph node within the span also qualifies. Returns null when start is past the end or
	/// only the paragraph exists.
	/// </summary>
	private FontSpec FindFormatInRange(int start, int length)
	{
		int textLength = GetTextLength();
		GetDefaultFormat();
		if (start >= textLength)
		{
			return null;
		}
		if (start + length > textLength)
		{
			length = textLength - start;
		}
		if (Count == 1)
		{
			return null;
		}
		for (int i = 0; i < Count; i++)
		{
			LayoutCell cell = this[i];
			if (cell.GetRow() >= start && cell.GetColumn() + cell.GetRow() <= start + length)
			{
				return cell.GetFormatter();
			}
		}
		return null;
	}

	/// <summary>
	/// An item with exactly this start and length is returned as it is. Otherwise a new run is
	/// appended at the end of the list, out of order. Its format is copied from each formatted item
	/// covering the span, with the last one winning, or from the default. pendingStart marks the
	/// first such append so Normalize can merge it later.
	/// </summary>
	internal LayoutCell GetOrCreateRun(int start, int length)
	{
		int textLength = GetTextLength();
		FontSpec defaultFormat = GetDefaultFormat();
		if (start >= textLength)
		{
			return null;
		}
		if (start + length > textLength)
		{
			length = textLength - start;
		}
		if (Count == 1)
		{
			return ApplyFormatToSingleRun(start, length, null, null);
		}
		for (int i = 0; i < Count; i++)
		{
			LayoutCell cell = this[i];
			if (cell.GetColumn() == length && cell.GetRow() == start)
			{
				return cell;
			}
		}
		LayoutCell run = new LayoutCell(start, length, workbook);
		bool found = false;
		for (int j = 0; j < Count; j++)
		{
			LayoutCell other = this[j];
			if (other.GetRow() <= start && other.GetColumn() + other.GetRow() >= length + start && other.HasFormat())
			{
				found = true;
				run.GetFormatter().CopyFrom(other.GetFormatter(), (CopyContext)null);
			}
		}
		if (!found)
		{
			run.GetFormatter().CopyFrom(defaultFormat, (CopyContext)null);
		}
		run.GetFormatter().tjr();
		AddItem(run);
		if (pendingStart == -1)
		{
			pendingStart = Count - 1;
		}
		return run;
	}

	/// <summary>
	/// Builds at most one format per ApplyFormatToRuns call: a copy of template with source applied
	/// through the flags. Every gap run created in that call then shares the returned instance.
	/// </summary>
	private FontSpec EnsureFormat(FontSpec current, FontSpec source, FlagSet4 flags, FontSpec template)
	{
		if (current != null)
		{
			return current;
		}
		current = template is FormattedItem ? new FormattedItem(workbook, owner) : new FontSpec(workbook, owner, owner != null);
		current.CopyFrom(template, (CopyContext)null);
		current.tjr();
		ChartFactory.vah(source, current, flags);
		return current;
	}

	/// <summary>
	/// Clamps the span to the text and handles the lone-paragraph case by splitting. Otherwise
	/// Normalize runs first, because ApplyFormatToRuns walks the items in list order and expects
	/// them sorted by start.
	/// </summary>
	public void ApplyFormat(int start, int length, FontSpec format, FlagSet4 flags)
	{
		int textLength = GetTextLength();
		if (start >= textLength)
		{
			return;
		}
		GetDefaultFormat();
		if (start + length > textLength)
		{
			length = textLength - start;
		}
		if (Count == 1)
		{
			ApplyFormatToSingleRun(start, length, format, flags);
			return;
		}
		Normalize();
		ApplyFormatToRuns(start, length, format, flags);
	}

	/// <summary>
	/// Walks the items from index 1, narrowing start and length as it covers runs. Any non-run item
	/// reached before the walk ends gets the format if it has one, whatever its position. For
	/// example, a run (0,10) with span (3,4) becomes (0,3) with the old format, (3,4) with the new
	/// format, and (7,3) with the old format.
	/// </summary>
	private void ApplyFormatToRuns(int start, int length, FontSpec format, FlagSet4 flags)
	{
		int textLength = GetTextLength();
		if (start >= textLength)
		{
			return;
		}
		FontSpec defaultFormat = GetDefaultFormat();
		if (start + length > textLength)
		{
			length = textLength - start;
		}
		FontSpec shared = null;
		LayoutCell created = null;
		for (int i = 1; i < Count; i++)
		{
			LayoutCell cell = this[i];
			if (cell.GetKind() != ItemKind.Run)
			{
				if (cell.HasFormat())
				{
					ChartFactory.vah(format, cell.GetFormatter(), flags);
				}
				continue;
			}
			int end = start + length - 1;
			int cellEnd = cell.GetRow() + cell.GetColumn() - 1;
			if (end == cellEnd && cell.GetRow() == start)
			{
				ChartFactory.vah(format, cell.GetFormatter(), flags);
				return;
			}
			if (start <= cell.GetRow())
			{
				// The run starts past the span, so the span falls in a gap; a single new run with
				// the shared format fills it and the walk ends.
				if (cell.GetRow() > end)
				{
					shared = EnsureFormat(shared, format, flags, defaultFormat);
					created = InsertRun(i, start, length);
					created.presenter = shared;
					return;
				}
				// A gap before this run is filled with a shared-format run, and the span is moved
				// to start at the run.
				if (start != cell.GetRow())
				{
					shared = EnsureFormat(shared, format, flags, defaultFormat);
					created = InsertRun(i, start, cell.GetRow() - start);
					i++;
					length -= cell.GetRow() - start;
					start = cell.GetRow();
				}
				if (cellEnd > end)
				{
					created = InsertRun(i, cell.GetRow(), length);
					created.CopyFrom(cell, (CopyContext)null);
					ChartFactory.vah(format, created.GetFormatter(), flags);
					cell.row += created.GetColumn();
					cell.column -= created.GetColumn();
					return;
				}
				ChartFactory.vah(format, cell.GetFormatter(), flags);
				length -= cell.GetColumn();
				start += cell.GetColumn();
			}
			else if (start <= cellEnd)
			{
				created = InsertRun(i, cell.GetRow(), start - cell.GetRow());
				created.CopyFrom(cell, (CopyContext)null);
				i++;
				cell.row = start;
				cell.column -= created.GetColumn();
				if (cellEnd <= end)
				{
					ChartFactory.vah(format, cell.GetFormatter(), flags);
					length -= cell.GetColumn();
					start += cell.GetColumn();
				}
				else
				{
					created = InsertRun(i, start, length);
					created.CopyFrom(cell, (CopyContext)null);
					ChartFactory.vah(format, created.GetFormatter(), flags);
					cell.column -= length;
					cell.row += length;
					return;
				}
			}
			if (length == 0)
			{
				return;
			}
		}
		// Any part of the span past the last run becomes a new trailing run.
		if (length != 0)
		{
			LayoutCell run = AddRun(start, length);
			if (shared != null)
			{
				run.presenter = shared;
			}
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public LayoutCell this[int index]
	{
		get
		{
			return (LayoutCell)InnerList[index];
		}
	}

	internal int AddItem(LayoutCell item)
	{
		InnerList.Add(item);
		return Count - 1;
	}

	internal LayoutCell AddRun(int start, int length)
	{
		LayoutCell run = new LayoutCell(start, length, workbook, this);
		AddItem(run);
		return run;
	}

	/// <summary>
	/// Extension items attach to the last paragraph and ignore start and length.
	/// </summary>
	internal LayoutCell CreateItem(ItemKind kind, int start, int length)
	{
		LayoutCell item = null;
		switch (kind)
		{
		case ItemKind.Extension:
			ShapeNode2 paragraph = GetLastParagraph();
			item = new SideExtension(workbook.bcwg(), paragraph, paragraph);
			break;
		case ItemKind.Paragraph:
			item = new ShapeNode2(start, length, workbook.bcwg(), this);
			break;
		case ItemKind.Run:
			item = new LayoutCell(start, length, workbook, this);
			break;
		default:
			break;
		}
		AddItem(item);
		return item;
	}

	/// <summary>
	/// Offsets of the other items are not shifted; callers adjust them.
	/// </summary>
	internal LayoutCell InsertRun(int index, int start, int length)
	{
		LayoutCell run = new LayoutCell(start, length, workbook, this);
		InnerList.Insert(index, run);
		return run;
	}

	/// <summary>
	/// Rebuilds the list item by item according to kind. Metrics is assigned by reference, so both
	/// objects share one array.
	/// </summary>
	internal void CopyFrom(StyledText source, CopyContext context)
	{
		text = source.text;
		bodyProperties.CopyFrom(source.bodyProperties, context);
		pendingStart = source.pendingStart;
		Metrics = source.Metrics;
		InnerList.Clear();
		for (int i = 0; i < source.Count; i++)
		{
			LayoutCell item = source[i];
			CreateItem(item.GetKind(), item.GetRow(), item.GetColumn()).CopyFrom(item, context);
		}
		// When the source's paragraph and its single run share one presenter instance, the copy's
		// two items are made to share one instance as well.
		if (source.Count == 2 && source[1].GetKind() == ItemKind.Run && ReferenceEquals(source[1].presenter, source[0].presenter))
		{
			this[0].presenter = this[1].presenter;
		}
	}

	/// <summary>
	/// With includeEmpty set, every item is returned and includeTrailingParagraph has no effect.
	/// Otherwise zero-length items are skipped, and a final empty paragraph can be added back at
	/// the end.
	/// </summary>
	internal ArrayList GetItems(bool includeEmpty, bool includeTrailingParagraph)
	{
		Normalize();
		ArrayList items = new ArrayList(Count);
		foreach (LayoutCell item in this)
		{
			if (includeEmpty)
			{
				items.Add(item);
			}
			else if (item.GetColumn() != 0)
			{
				items.Add(item);
			}
		}
		if (!includeEmpty & includeTrailingParagraph)
		{
			LayoutCell last = this[Count - 1];
			if (last.GetKind() == ItemKind.Paragraph && last.column == 0)
			{
				items.Add(last);
			}
		}
		return items;
	}

	/// <summary>
	/// Same as the two-flag overload, except that zero-length extension items are kept.
	/// </summary>
	internal ArrayList GetItems(bool includeEmpty, bool includeTrailingParagraph, bool includeExtensions)
	{
		Normalize();
		ArrayList items = new ArrayList(Count);
		foreach (LayoutCell item in this)
		{
			if (includeEmpty)
			{
				items.Add(item);
			}
			else if (item.GetColumn() != 0)
			{
				items.Add(item);
			}
			else if (includeExtensions && item.GetKind() == ItemKind.Extension)
			{
				items.Add(item);
			}
		}
		if (!includeEmpty & includeTrailingParagraph)
		{
			LayoutCell last = this[Count - 1];
			if (last.GetKind() == ItemKind.Paragraph && last.column == 0)
			{
				items.Add(last);
			}
		}
		return items;
	}

	/// <summary>
	/// Applies only to standalone cells whose Effects.agil is set. A run longer than one character
	/// whose last character is '\n' before a paragraph is replaced in the result by a copy without
	/// that character, followed by a one-character break item formatted with Effects.agim. For
	/// example, run (0,4) becomes (0,3) and (3,1). The stored list itself is left unchanged.
	/// </summary>
	internal ArrayList GetItems(CellData cell)
	{
		if (!cell.IsStandalone() || cell.Effects == null || cell.Effects.agil == null)
		{
			return GetItems(false, false);
		}
		Normalize();
		ArrayList items = new ArrayList(Count);
		for (int i = 0; i < Count; i++)
		{
			LayoutCell item = this[i];
			if (i != 0 && item.GetKind() == ItemKind.Paragraph)
			{
				LayoutCell previous = this[i - 1];
				if (previous.GetKind() == ItemKind.Run && previous.column > 1 && text[item.GetRow() - 1] == '\n')
				{
					LayoutCell body = new LayoutCell(previous.row, previous.column - 1, cell.GetPresentation(), this);
					body.CopyFormatFrom(previous);
					items.RemoveAt(items.Count - 1);
					items.Add(body);
					LayoutCell lineBreak = new LayoutCell(previous.GetRow() + previous.column - 1, 1, cell.GetPresentation(), this);
					lineBreak.presenter = cell.Effects.agim;
					items.Add(lineBreak);
				}
			}
			if (item.GetColumn() != 0)
			{
				items.Add(item);
			}
		}
		return items;
	}

	internal ArrayList GetExtensions()
	{
		Normalize();
		ArrayList extensions = new ArrayList();
		for (int i = 0; i < Count; i++)
		{
			if (this[i] is SideExtension)
			{
				extensions.Add(this[i]);
			}
		}
		return extensions;
	}

	/// <summary>
	/// Each of the eight format tests sets one fixed flag of the result, and the pairs are not
	/// matched by their numbers.
	/// </summary>
	internal static FlagSet4 CreateFlagSet(FontSpec format)
	{
		FlagSet4 flags = new FlagSet4();
		if (format.tig(BorderFlags3.Flag2))
		{
			flags.Flag7(true);
		}
		if (format.tig(BorderFlags3.Flag1))
		{
			flags.Flag6(true);
		}
		if (format.tig(BorderFlags3.Flag3))
		{
			flags.Flag8(true);
		}
		if (format.tig(BorderFlags3.Flag5))
		{
			flags.Flag10(true);
		}
		if (format.tig(BorderFlags3.Flag7))
		{
			flags.Flag12(true);
		}
		if (format.tig(BorderFlags3.Flag8))
		{
			flags.Flag13(true);
		}
		if (format.tig(BorderFlags3.Flag6))
		{
			flags.Flag11(true);
		}
		if (format.tig(BorderFlags3.Flag4))
		{
			flags.Flag9(true);
		}
		return flags;
	}

	/// <summary>
	/// Pending runs are cut from the tail of the list and re-applied in order through
	/// ApplyFormatToRuns, so they split the existing runs instead of overlapping them. Afterwards,
	/// trailing runs that start at or past the text end are dropped, and the last remaining run is
	/// stretched to the end: run (5,2) with text length 8 becomes (5,3).
	/// </summary>
	internal void Normalize()
	{
		int textLength = GetTextLength();
		if (pendingStart != -1)
		{
			List<LayoutCell> pending = new List<LayoutCell>();
			for (int i = pendingStart; i < Count; i++)
			{
				pending.Add(this[i]);
			}
			InnerList.RemoveRange(pendingStart, Count - pendingStart);
			for (int i = 0; i < pending.Count; i++)
			{
				LayoutCell cell = pending[i];
				FlagSet4 flags = CreateFlagSet(cell.GetFormatter());
				int start = cell.GetRow();
				int length = cell.GetColumn();
				// Leading and trailing '\n' characters are left out of a pending run, so those
				// line breaks never get that run's format. Each leading break counted here moves
				// the start forward and shortens the length by one.
				for (int j = 0; j < cell.GetColumn(); j++)
				{
					if (text[j + cell.row] == '\n')
					{
						start++;
						length--;
					}
					else
					{
						break;
					}
				}
				// Trailing breaks are counted back from the run's last character and stop at the
				// start already advanced past any leading breaks.
				for (int j = cell.row + cell.GetColumn() - 1; j >= start; j--)
				{
					if (text[j] == '\n')
					{
						length--;
					}
					else
					{
						break;
					}
				}
				if (length > 0)
				{
					ApplyFormatToRuns(start, length, cell.GetFormatter(), flags);
				}
			}
			pendingStart = -1;
		}
		for (int i = Count - 1; i >= 0; i--)
		{
			LayoutCell last = this[i];
			if (last.GetKind() != ItemKind.Run)
			{
				break;
			}
			if (last.GetRow() >= textLength)
			{
				RemoveAt(i);
			}
			else
			{
				last.column = textLength - last.GetRow();
				return;
			}
		}
	}

	/// <summary>
	/// Compares item count, start offsets and formats through tig; lengths are not compared.
	/// </summary>
	internal bool HasSameRuns(StyledText other)
	{
		if (Count != other.Count)
		{
			return false;
		}
		for (int i = 0; i < Count; i++)
		{
			LayoutCell mine = this[i];
			LayoutCell theirs = other[i];
			if (mine.GetRow() != theirs.GetRow() || !mine.GetFormatter().tig(theirs.GetFormatter()))
			{
				return false;
			}
		}
		return true;
	}

	internal eng GetExtensionData()
	{
		if (extensionData == null)
		{
			extensionData = new eng();
		}
		return extensionData;
	}

	/// <summary>
	/// The first paragraph that is directly followed by a non-paragraph item and has flag 4096 set
	/// supplies the alignment. Otherwise the body properties do, which may trigger their lazy
	/// parse.
	/// </summary>
	internal Alignment8 GetHorizontalAlignment()
	{
		for (int i = 0; i < Count; i++)
		{
			LayoutCell item = this[i];
			if (item.GetKind() == ItemKind.Paragraph)
			{
				ShapeNode2 paragraph = (ShapeNode2)item;
				if (i + 1 < Count)
				{
					if (this[i + 1].GetKind() != ItemKind.Paragraph && paragraph.IsFlagSet(4096))
					{
						return paragraph.GetHorizontalAlign2();
					}
				}
			}
		}
		return ExtraState.GetHorizontalAlignment();
	}

	/// <summary>
	/// The alignment is written both to the body properties and to the first paragraph.
	/// </summary>
	internal void SetHorizontalAlignment(Alignment8 alignment)
	{
		OnChanging();
		ExtraState.SetHorizontalAlignment(alignment);
		GetFirstParagraph().SetHorizontalAlign2(alignment);
	}

	private int GetTextLength()
	{
		if (text == null)
		{
			return 0;
		}
		return text.Length;
	}

	internal void OnChanging()
	{
	}

	/// <summary>
	/// Keeps only item 0, at zero length, and leaves the text string as it is; callers set the text
	/// themselves.
	/// </summary>
	public void ClearRuns()
	{
		pendingStart = -1;
		InnerList.RemoveRange(1, Count - 1);
		this[0].column = 0;
	}

	/// <summary>
	/// Unlike SetText, this does no line-break handling. Items past the second are dropped, and
	/// item 1 (or a new run when there is none) is made to span the whole value from offset 0.
	/// </summary>
	internal void ResetText(string value)
	{
		text = value;
		pendingStart = -1;
		if (Count > 2)
		{
			InnerList.RemoveRange(2, Count - 2);
		}
		this[0].column = 0;
		if (Count <= 1)
		{
			LayoutCell run = new LayoutCell(0, value.Length, workbook, this);
			InnerList.Add(run);
			return;
		}
		LayoutCell existing = this[1];
		existing.row = 0;
		existing.column = value.Length;
	}

	/// <summary>
	/// Equal means the same text, the same runs under HasSameRuns, and equal body properties;
	/// reading ExtraState may trigger the lazy parse on both sides.
	/// </summary>
	public override bool Equals(object obj)
	{
		StyledText other = obj as StyledText;
		if (other == null)
		{
			return false;
		}
		if (text != other.GetText())
		{
			return false;
		}
		if (!HasSameRuns(other))
		{
			return false;
		}
		if (!ExtraState.Equals(other.ExtraState))
		{
			return false;
		}
		return true;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
}
