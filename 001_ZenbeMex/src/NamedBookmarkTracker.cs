/*
 * Processes nodes while tracking the bookmark named bookmarkName, capturing what lies between its
 * start and end markers. Capture begins before the start node is processed and ends after the end
 * node is processed, so both markers fall inside it. Names are compared with ordinal,
 * case-sensitive string equality. IsMatched reports whether the named start was met.
 */
using System.Diagnostics;

internal sealed class NamedBookmarkTracker : BookmarkVisitorBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isMatched;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string bookmarkName;

	internal NamedBookmarkTracker(BarcodeResult result, string bookmarkName)
		: base(result, VisitorMode.Selective, false)
	{
		this.bookmarkName = bookmarkName;
	}

	protected override void ProcessCurrentNode()
	{
		if (IsBookmarkStart())
		{
			BeginCapture();
			base.ProcessCurrentNode();
			SetMatched(true);
		}
		else if (IsBookmarkEnd())
		{
			base.ProcessCurrentNode();
			EndCapture();
		}
		else
		{
			base.ProcessCurrentNode();
		}
	}

	private bool IsBookmarkStart()
	{
		if (CurrentNode().NodeType == ZenbeMex.NodeType.BookmarkStart)
		{
			return ((ZenbeMex.BookmarkStart)CurrentNode()).Name == bookmarkName;
		}
		return false;
	}

	private bool IsBookmarkEnd()
	{
		if (CurrentNode().NodeType == ZenbeMex.NodeType.BookmarkEnd)
		{
			return ((ZenbeMex.BookmarkEnd)CurrentNode()).Name == bookmarkName;
		}
		return false;
	}

	internal bool IsMatched()
	{
		return isMatched;
	}

	private void SetMatched(bool value)
	{
		isMatched = value;
	}
}
