/*
 * Collects bookmark and comment-range boundary nodes and dispatches them later, in queue order.
 * Queue accepts any node without checking it. Flush sends bookmark starts and ends to the
 * BookmarkVisitor and comment-range starts and ends to the document visitor, then empties the
 * queue.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;

internal sealed class MarkerDispatcher
{
	/// <summary>
	/// Initializes a new instance of the class.
	/// </summary>
	internal MarkerDispatcher(DocumentVisitorBase visitor, BookmarkVisitor bookmarks)
	{
		mVisitor = visitor;
		mBookmarks = bookmarks;
	}

	internal void Queue(Node node)
	{
		mPendingNodes.Add(node);
	}

	/// <summary>
	/// Nodes are dispatched in the order they were queued.
	/// </summary>
	internal void Flush()
	{
		foreach (Node node in mPendingNodes)
		{
			switch (node.NodeType)
			{
				case NodeType.BookmarkStart:
					mBookmarks.aoxx((BookmarkStart)node);
					break;
				case NodeType.BookmarkEnd:
					mBookmarks.aoxx((BookmarkEnd)node);
					break;
				case NodeType.CommentRangeStart:
					mVisitor.VisitCommentRangeStart((CommentRangeStart)node);
					break;
				case NodeType.CommentRangeEnd:
					mVisitor.VisitCommentRangeEnd((CommentRangeEnd)node);
					break;
				default:
					// If an unsupported node type is queued, Flush throws here before the Clear
					// below runs, so this node and any nodes after it stay queued.
					throw new InvalidOperationException("Invalid node type.");
			}
		}

		// Clearing makes each queued node dispatch once per Flush.
		mPendingNodes.Clear();
	}

	[ZenbeMex.XAttr.LinkAttribute]
	private readonly DocumentVisitorBase mVisitor;

	private readonly BookmarkVisitor mBookmarks;

	private readonly List<Node> mPendingNodes = new List<Node>();
}
