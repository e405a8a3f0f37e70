/// <summary>
/// Turns bookmark start and end nodes met during a document walk into writer calls on the output
/// document. Each visit first records the node in output.aimd() when ShouldTrack holds, then drops
/// it if it is skipped, and otherwise exports it at once when its fhgj() kind is 6 or queues it in
/// pending for FlushPending. HasTrackedStart and HasTrackedEnd search the recorded list, so the
/// order of visits decides which element keys an export writes.
/// </summary>
internal sealed class BookmarkVisitor
{
	[ZenbeMex.XAttr.xzi]
	private readonly Document2 output;

	/// <summary>
	/// Nodes whose export is deferred, kept in visit order; FlushPending exports them and then
	/// empties the list.
	/// </summary>
	private readonly System.Collections.Generic.List<ZenbeMex.Node> pending = new System.Collections.Generic.List<ZenbeMex.Node>();

	internal BookmarkVisitor(Document2 output)
	{
		this.output = output;
	}

	internal ZenbeMex.VisitorAction VisitBookmarkStart(ZenbeMex.BookmarkStart start)
	{
		// Recording happens before the skip check, so skipped nodes still show up in the list
		// searched by HasTrackedStart and HasTrackedEnd.
		if (ShouldTrack())
		{
			output.aimd().Add(start);
		}
		if (IsSkipped(start))
		{
			return ZenbeMex.VisitorAction.Continue;
		}
		// Kind 6 exports immediately; any other kind waits in pending until FlushPending is
		// called.
		if (start.fhgj() == (NodeKind2)6)
		{
			ExportStart(start);
		}
		else
		{
			pending.Add(start);
		}
		return ZenbeMex.VisitorAction.Continue;
	}

	private void ExportStart(ZenbeMex.BookmarkStart start)
	{
		string name = start.Name;
		// When both ends share a cell, or either lies outside a table, the second key is written
		// only if the end was recorded earlier or cannot be resolved; across different cells both
		// keys are written together.
		if (IsInSameCell(start))
		{
			WriteBookmarkElement(jqq.cgza(1247330908), name);
			ZenbeMex.BookmarkEnd bookmarkEnd = start.Bookmark.BookmarkEnd;
			if (HasTrackedEnd(start.Name) || !IsEndResolvable(bookmarkEnd))
			{
				WriteBookmarkElement(jqq.cgza(1247330874), name);
			}
		}
		else
		{
			WriteBookmarkElement(jqq.cgza(1247330908), name);
			WriteBookmarkElement(jqq.cgza(1247330874), name);
		}
	}

	internal ZenbeMex.VisitorAction VisitBookmarkEnd(ZenbeMex.BookmarkEnd end)
	{
		if (ShouldTrack())
		{
			output.aimd().Add(end);
		}
		// Unlike starts, an end whose cell range no longer holds its bookmark is dropped here,
		// neither exported nor queued.
		if (IsSkipped(end) || !IsEndResolvable(end))
		{
			return ZenbeMex.VisitorAction.Continue;
		}
		if (end.fhgj() == (NodeKind2)6)
		{
			ExportEnd(end);
		}
		else
		{
			pending.Add(end);
		}
		return ZenbeMex.VisitorAction.Continue;
	}

	private void ExportEnd(ZenbeMex.BookmarkEnd end)
	{
		// The first key is written only when a start with the same name was recorded.
		if (HasTrackedStart(end.Name))
		{
			WriteBookmarkElement(jqq.cgza(1247330908), end.Name);
		}
		WriteBookmarkElement(jqq.cgza(1247330874), end.Name);
	}

	internal void FlushPending()
	{
		foreach (ZenbeMex.Node node in pending)
		{
			switch (node.NodeType)
			{
			case ZenbeMex.NodeType.BookmarkStart:
				ExportStart((ZenbeMex.BookmarkStart)node);
				break;
			case ZenbeMex.NodeType.BookmarkEnd:
				ExportEnd((ZenbeMex.BookmarkEnd)node);
				break;
			default:
				// The visit methods only queue bookmark starts and ends, so this branch is not
				// reached through them.
				throw new System.InvalidOperationException(jqq.cgza(1246949699));
			}
		}
		// Clearing happens after the loop, so a throw part way leaves the whole list, including
		// nodes already exported, in place.
		pending.Clear();
	}

	/// <summary>
	/// Passes the key, then the bookmark name under a fixed attribute key, then a fixed string, to
	/// the output writer in that order.
	/// </summary>
	private void WriteBookmarkElement(string bookmarkId, string bookmarkName)
	{
		output.ailk().ensc(bookmarkId);
		output.ailk().ensb(jqq.cgza(1247330850), bookmarkName);
		output.ailk().brdr(jqq.cgza(1246938240));
	}

	private bool ShouldTrack()
	{
		return output.aimg() && !output.aimh() && output.ailm();
	}

	private bool IsSkipped(ZenbeMex.Node node)
	{
		// Returns true when ailo() is 5 or 6. Otherwise it returns ailm() only if the node passes
		// Document2.aikz or aill() is false, and also aimg() is false or aimh() is true; in every
		// other case it returns true.
		if (output.ailo() != (NodeType2)6 && output.ailo() != (NodeType2)5)
		{
			if (Document2.aikz(node) || !output.aill())
			{
				if (!output.aimg() || output.aimh())
				{
					return output.ailm();
				}
			}
		}
		return true;
	}

	private static bool IsInSameCell(ZenbeMex.BookmarkStart start)
	{
		ZenbeMex.Paragraph paragraph = start.Bookmark.BookmarkEnd.ParentNode as ZenbeMex.Paragraph;
		ZenbeMex.Paragraph paragraph2 = start.ParentNode as ZenbeMex.Paragraph;
		// Counts as the same cell when either paragraph is missing or outside a table; otherwise
		// the two fhln() results are compared by reference.
		return paragraph2 == null || paragraph == null || !paragraph2.IsInCell || !paragraph.IsInCell || (object)paragraph.fhln() == (object)paragraph2.fhln();
	}

	private static bool IsEndResolvable(ZenbeMex.BookmarkEnd end)
	{
		ZenbeMex.Paragraph paragraph = end.ParentNode as ZenbeMex.Paragraph;
		// An end is resolvable when its paragraph is not in a cell, or the Range of that
		// paragraph's fhln() still lists a bookmark of that name.
		return paragraph == null || !paragraph.IsInCell || paragraph.fhln().Range.Bookmarks[end.Name] != null;
	}

	private bool HasTrackedStart(string mameName)
	{
		// Linear scan of every recorded node on each call, so the cost grows with the number of
		// bookmarks seen.
		foreach (ZenbeMex.Node node in output.aimd())
		{
			ZenbeMex.BookmarkStart val = node as ZenbeMex.BookmarkStart;
			if (val != null && val.Name == mameName)
			{
				return true;
			}
		}
		return false;
	}

	private bool HasTrackedEnd(string mameName)
	{
		foreach (ZenbeMex.Node node in output.aimd())
		{
			ZenbeMex.BookmarkEnd val = node as ZenbeMex.BookmarkEnd;
			if (val != null && val.Name == mameName)
			{
				return true;
			}
		}
		return false;
	}
}
