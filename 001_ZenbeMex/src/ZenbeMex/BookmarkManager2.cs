/*
 * Records bookmark start and end requests by name and applies them to the DocumentBuilder in
 * batches. SyncParagraph flushes the queues once the builder is inside a new paragraph that
 * already has content. Finish must run last: it ends every bookmark still open, then removes the
 * same-name duplicate starts and ends that DuplicateBookmarkCollector finds.
 */
using System;
using System.Collections.Generic;

namespace ZenbeMex;

internal sealed partial class BookmarkManager2
{
	private sealed partial class DuplicateBookmarkCollector : DocumentVisitor
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly List<Node> duplicates;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly Dictionary<string, BookmarkStart> starts = new Dictionary<string, BookmarkStart>();

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly Dictionary<string, BookmarkEnd> ends = new Dictionary<string, BookmarkEnd>();

		internal DuplicateBookmarkCollector()
		{
			duplicates = new List<Node>();
		}

		public override VisitorAction VisitBookmarkStart(BookmarkStart bookmarkStart)
		{
			BookmarkStart value;
			// When a name repeats, the new start is dropped if an end with that name was already
			// seen; otherwise the earlier start is dropped. For example, Start X, End X, Start X,
			// End X drops the second start and, through VisitBookmarkEnd, the first end. That
			// leaves one bookmark running from the first start to the last end.
			if (starts.TryGetValue(bookmarkStart.Name, out value))
			{
				if (ends.ContainsKey(bookmarkStart.Name))
				{
					ddjm().Add(bookmarkStart);
				}
				else
				{
					ddjm().Add(value);
				}
			}
			starts[bookmarkStart.Name] = bookmarkStart;
			return VisitorAction.Continue;
		}

		public override VisitorAction VisitBookmarkEnd(BookmarkEnd bookmarkEnd)
		{
			BookmarkEnd value;
			if (ends.TryGetValue(bookmarkEnd.Name, out value))
			{
				ddjm().Add(value);
			}
			ends[bookmarkEnd.Name] = bookmarkEnd;
			return VisitorAction.Continue;
		}
	}

	private readonly DocumentBuilder builder;

	private Paragraph lastParagraph;

	private readonly List<string> pendingStarts = new List<string>();

	private readonly List<string> pendingEnds = new List<string>();

	private readonly List<string> openBookmarks = new List<string>();

	internal BookmarkManager2(DocumentBuilder builder)
	{
		this.builder = builder;
	}

	internal void QueueBookmark(string name, bool isStart)
	{
		// Names are cut to their first 40 characters, so names that differ only after that point
		// count as one.
		name = name.Substring(0, Math.Min(name.Length, 40));
		if (isStart)
		{
			// A start whose name has a pending end cancels that end and is not queued, so the
			// bookmark simply stays open.
			if (!pendingEnds.Remove(name))
			{
				int num = 0;
				// Starts whose names also have pending ends stay in front. With starts [A, B] and
				// ends [A], a new start C goes in at index 1, giving [A, C, B].
				while (num < pendingStarts.Count && pendingEnds.Contains(pendingStarts[num]))
				{
					num++;
				}
				pendingStarts.Insert(num, name);
			}
		}
		else
		{
			pendingEnds.Add(name);
		}
	}

	internal void SyncParagraph()
	{
		if (!builder.IsAtStartOfParagraph && builder.CurrentParagraph != lastParagraph)
		{
			ApplyPendingBookmarks();
			lastParagraph = builder.CurrentParagraph;
		}
	}

	internal void Finish()
	{
		CloseOpenBookmarks();
		RemoveDuplicateBookmarks();
	}

	internal void ApplyPendingBookmarks()
	{
		foreach (string item in pendingStarts)
		{
			builder.StartBookmark(item);
			openBookmarks.Add(item);
		}
		pendingStarts.Clear();
		foreach (string item2 in pendingEnds)
		{
			builder.EndBookmark(item2);
			openBookmarks.Remove(item2);
		}
		pendingEnds.Clear();
	}

	private void CloseOpenBookmarks()
	{
		foreach (string item in openBookmarks)
		{
			builder.EndBookmark(item);
		}
		openBookmarks.Clear();
	}

	private void RemoveDuplicateBookmarks()
	{
		DuplicateBookmarkCollector collector = new DuplicateBookmarkCollector();
		builder.Document.Accept(collector);
		foreach (Node item in collector.ddjm())
		{
			item.Remove();
		}
	}
}
