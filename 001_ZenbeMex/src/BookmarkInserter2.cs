/*
 * Sorts text entries into one of two run lists, chosen by the bookmark flag, and also passes each
 * entry to a bookmark session. The constructor maps a looked-up alignment property onto an
 * AlignmentKind kept in the shared diff state. InsertFieldRunIfComplete then does one of two
 * things. If both lists have entries, it inserts an empty run that carries that state; otherwise
 * it flushes the session.
 */
using ZenbeMex;

internal sealed class BookmarkInserter2
{
	private readonly DocumentBuilder builder;

	private readonly TextDiffState state;

	private readonly BookmarkSession session;

	private bool inBookmark;

	internal BookmarkInserter2(DocumentBuilder builder, PropertyBag5 properties, bool option)
	{
		this.builder = builder;
		session = new BookmarkSession(this.builder, option, false);
		inBookmark = false;
		state = new TextDiffState();
		string align = properties.GetValue(StringTable2.Lookup(-2076431603));
		// Three different looked-up strings all map to Center. A value that matches none of the
		// branches ends as DistributeSpace.
		if (align == StringTable2.Lookup(-2076939395))
		{
			state.Owner = AlignmentKind.Left;
		}
		else if (align == StringTable2.Lookup(-2076768867) || align == StringTable2.Lookup(-2076873741) || align == StringTable2.Lookup(-2076434062))
		{
			state.Owner = AlignmentKind.Center;
		}
		else if (align == StringTable2.Lookup(-2076799633))
		{
			state.Owner = AlignmentKind.Right;
		}
		else if (align == StringTable2.Lookup(-2076434143))
		{
			state.Owner = AlignmentKind.DistributeLetter;
		}
		else
		{
			state.Owner = AlignmentKind.DistributeSpace;
		}
	}

	internal void InsertFieldRunIfComplete()
	{
		// Both lists must hold at least one entry. If either is empty, nothing is inserted and the
		// session is flushed instead.
		if (state.GetRightRuns().GetCount() > 0 && state.GetLeftRuns().GetCount() > 0)
		{
			Run run = new Run(builder.Document, string.Empty, builder.GetCurrentRunProperties());
			run.GetRunProperties().SetAttribute(885, state);
			builder.InsertNode(run);
		}
		else
		{
			session.Flush();
		}
	}

	internal void AppendFieldEntry(string text, FontProperties font, BookmarkOptions options, bool option)
	{
		// Each call overwrites Start, or Length and Raise, so these hold the font size of the last
		// entry added to that side.
		if (inBookmark)
		{
			StateKey value = new StateKey
			{
				Key = text,
				State = font
			};
			state.GetLeftRuns().Add(value);
			state.Start = font.GetFontSize();
		}
		else
		{
			StateKey value2 = new StateKey
			{
				Key = text,
				State = font
			};
			state.GetRightRuns().Add(value2);
			state.Length = font.GetFontSize();
			state.Raise = font.GetFontSize();
		}
		session.Append(text, font, options, option, (Bookmark)null);
	}

	internal bool IsInBookmark()
	{
		return inBookmark;
	}

	internal void SetInBookmark(bool value)
	{
		inBookmark = value;
	}

	internal bool HasOpenBegin()
	{
		return session.HasOpenBegin();
	}

	internal bool HasOpenEnd()
	{
		return session.HasOpenEnd();
	}
}
