/*
 * Walks a document with this visitor and returns one more than the highest Id seen on any comment,
 * comment range start or comment range end, so the result is above every visited Id. The visit
 * never stops early.
 */
using System.Diagnostics;
using ZenbeMex;

internal sealed class CommentIdScanner : DocumentVisitor
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int maxId = -1;

	public override VisitorAction VisitCommentRangeStart(CommentRangeStart commentRangeStart)
	{
		if (commentRangeStart.Id > this.maxId)
		{
			this.maxId = commentRangeStart.Id;
		}
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitCommentStart(Comment comment)
	{
		if (comment.Id > this.maxId)
		{
			this.maxId = comment.Id;
		}
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitCommentRangeEnd(CommentRangeEnd commentRangeEnd)
	{
		if (commentRangeEnd.Id > this.maxId)
		{
			this.maxId = commentRangeEnd.Id;
		}
		return VisitorAction.Continue;
	}

	private CommentIdScanner()
	{
	}

	internal static int CountCommentIds(DocumentBase documentBase)
	{
		CommentIdScanner scanner = new CommentIdScanner();
		documentBase.Accept(scanner);
		return scanner.maxId + 1;
	}
}
