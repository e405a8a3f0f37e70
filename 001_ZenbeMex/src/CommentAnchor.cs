/*
 * Ties a comment to its range start and end markers under one id. SyncIds writes that id into each
 * piece that is present. The other methods detach and drop the markers, or test whether both
 * markers share a parent and enclose no content.
 */
using ZenbeMex;

internal sealed class CommentAnchor
{
	internal Comment comment;

	internal CommentRangeStart rangeStart;

	internal CommentRangeEnd rangeEnd;

	internal int commentId;

	internal void SyncIds()
	{
		if (comment != null)
		{
			((ISizeInfo)comment).SetId(commentId);
		}
		if (rangeStart != null)
		{
			rangeStart.Id = commentId;
		}
		if (rangeEnd != null)
		{
			rangeEnd.Id = commentId;
		}
	}

	internal void RemoveRange()
	{
		if (rangeStart != null)
		{
			if (rangeStart.ParentNode != null)
			{
				rangeStart.Remove();
			}
			rangeStart = null;
		}
		if (rangeEnd != null)
		{
			if (rangeEnd.ParentNode != null)
			{
				rangeEnd.Remove();
			}
			rangeEnd = null;
		}
	}

	internal bool HasStart()
	{
		return rangeStart != null;
	}

	internal bool HasEnd()
	{
		return rangeEnd != null;
	}

	internal bool IsInSameParent()
	{
		return HasStart() && HasEnd() && rangeStart.ParentNode == rangeEnd.ParentNode;
	}

	internal bool IsRangeEmpty()
	{
		if (!IsInSameParent())
		{
			return false;
		}
		// The walk checks the start marker itself but stops before the end marker; any node with
		// content length above zero makes the range non-empty.
		for (Node node = rangeStart; node != null && node != rangeEnd; node = node.NextSibling)
		{
			if (node.GetContentLength() > 0)
			{
				return false;
			}
		}
		return true;
	}
}
