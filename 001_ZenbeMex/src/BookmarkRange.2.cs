/*
 * Parses a text reference into a rectangular cell range, optionally tied to the table that holds a
 * bookmark, and walks the cells it covers. FindRange matches the text against a compiled pattern
 * and picks the table: the bookmark's table from FindBookmarkTable, or else the context's current
 * table. CreateRange then builds the two corners, and RangeEnumerator walks them row by row with a
 * cloned cursor.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed partial class BookmarkRange : IRangeSpan, IEnumerable
{
	private sealed partial class RangeEnumerator : IEnumerator
	{
		internal RangeEnumerator(IRangeSpan range)
		{
			this.source = range;
		}

		/// <summary>
		/// Moves left to right along a row, then down; the first call clones the start so the
		/// range's own corner is not moved. Example: start column 1, end column 2. After column 2,
		/// MoveRight passes the end column, so the column resets to 0 and the cursor steps down one
		/// row and right by 1, back to column 1.
		/// </summary>
		public bool MoveNext()
		{
			bool flag;
			if (this.started)
			{
				flag = this.cursor.MoveRight(1);
			}
			else
			{
				this.started = true;
				this.cursor = this.source.GetStart().Clone();
				flag = this.cursor.HasCell();
			}
			if (flag && this.cursor.GetColumnIndex() <= this.source.GetEnd().GetColumnIndex())
			{
				return true;
			}
			this.cursor.SetColumnIndex(0);
			while (this.cursor.MoveDown(1) && this.cursor.GetRowIndex() <= this.source.GetEnd().GetRowIndex())
			{
				// A row too short to reach the start column makes MoveRight fail, so the loop
				// tries the next row instead of stopping.
				if (this.cursor.MoveRight(this.source.GetStart().GetColumnIndex()))
				{
					return true;
				}
			}
			return false;
		}

		public void Reset()
		{
			this.started = false;
		}

		public object Current
		{
			get
			{
				// There is no cursor before the first MoveNext, so null is returned.
				if (!this.started)
				{
					return null;
				}
				return this.cursor.GetCell();
			}
		}
	}

	static BookmarkRange()
	{
		BookmarkRange.rangePattern = new Regex(StringTable.GetString(1404122152), RegexOptions.IgnoreCase | RegexOptions.Compiled);
	}

	internal BookmarkRange(CursorPosition start, CursorPosition end)
	{
		this.rangeStart = start;
		this.rangeEnd = end;
	}

	/// <summary>
	/// Returns null both when the text is no range (range stays null) and on success (range set). A
	/// non-null result is an error or a zero-valued success, returned as is. With allowReversed
	/// false, an end before the start gives InvalidRange while range stays assigned.
	/// </summary>
	internal static ParseOutcome FindRange(DocumentContext context, string text, bool allowReversed, out IRangeSpan range)
	{
		range = null;
		Match match = BookmarkRange.rangePattern.Match(text);
		if (!match.Success)
		{
			return null;
		}
		System.Text.RegularExpressions.Group group = match.Groups[2];
		Table table = null;
		if (group.Success)
		{
			ParseOutcome outcome = BookmarkRange.FindBookmarkTable(context, group.Value, out table);
			if (outcome != null)
			{
				return outcome;
			}
		}
		Table table2;
		if (table != null)
		{
			table2 = table;
		}
		else
		{
			if (context.GetCurrentTable() == null)
			{
				return new ParseError(StringTable.GetString(1404122564));
			}
			table2 = context.GetCurrentTable();
		}
		// Group 4 is a single cell reference, used as both corners; group 5 marks a start and end
		// pair held in groups 6 and 7.
		System.Text.RegularExpressions.Group group2 = match.Groups[4];
		if (group2.Success)
		{
			range = BookmarkRange.CreateRange(table2, group2.Value, group2.Value);
		}
		else if (match.Groups[5].Success)
		{
			range = BookmarkRange.CreateRange(table2, match.Groups[6].Value, match.Groups[7].Value);
		}
		if (range == null)
		{
			return null;
		}
		if (!allowReversed && !range.IsOrdered())
		{
			return ParseError.InvalidRange();
		}
		return null;
	}

	private static ParseOutcome FindBookmarkTable(DocumentContext context, string name, out Table table)
	{
		table = null;
		Bookmark bookmark = BookmarkLookup.Find(context.GetDocument(), name);
		if (bookmark == null)
		{
			return new ParseError(string.Format(StringTable.GetString(1404122084), name.ToUpper()));
		}
		Table startTable = (Table)bookmark.BookmarkStart.GetAncestor(NodeType.Table);
		Table endTable = (Table)bookmark.BookmarkEnd.GetAncestor(NodeType.Table);
		bool flag = startTable != null;
		// The bookmark's end must lie in a table or in the paragraph right after the start table.
		// If it passes but the start is outside any table, a zero-valued success is returned
		// instead of a table.
		bool flag2 = endTable != null || bookmark.BookmarkEnd.GetParentParagraph().PreviousSibling == startTable;
		if (!flag2)
		{
			return new ParseError(string.Format(StringTable.GetString(1404121227), name));
		}
		if (!flag)
		{
			return new ParseSuccess(0.0);
		}
		table = startTable;
		return null;
	}

	private static IRangeSpan CreateRange(Table table, string start, string end)
	{
		CursorPosition first = CursorPosition.Parse(table, start, 0);
		// The corners differ only in the third argument, 0 versus int.MaxValue; if either parse
		// fails, no range is built.
		CursorPosition last = CursorPosition.Parse(table, end, 2147483647);
		if (first == null || last == null)
		{
			return null;
		}
		return new BookmarkRange(first, last);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return new BookmarkRange.RangeEnumerator(this);
	}

	bool IRangeSpan.HasBounds()
	{
		return true;
	}

	bool IRangeSpan.IsOrdered()
	{
		return CursorPosition.AreOrdered(this.rangeStart, this.rangeEnd);
	}

	CursorPosition IRangeSpan.GetStart()
	{
		return this.rangeStart;
	}

	CursorPosition IRangeSpan.GetEnd()
	{
		return this.rangeEnd;
	}

	ParseOutcome IRangeSpan.GetEmptyOutcome()
	{
		return new ParseSuccess(0.0);
	}

	bool IRangeSpan.IsExplicit()
	{
		return true;
	}
}
