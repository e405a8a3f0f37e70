/*
 * Reads the comment id from the range end given at construction, but writes go to the range end
 * stored through SetRangeEnd, so setting CommentId does nothing until SetRangeEnd has supplied a
 * non-null value.
 */
using ZenbeMex;

internal sealed class CommentRangeEndWrapper : DocumentNodeItem, IIndexed, IStyledChange
{
	private readonly CommentRangeEnd commentRangeEnd;

	private CommentRangeEnd rangeEnd;

	internal CommentRangeEndWrapper(CommentRangeEnd commentRangeEnd)
		: base(commentRangeEnd)
	{
		this.commentRangeEnd = commentRangeEnd;
	}

	internal CommentRangeEnd GetRangeEnd()
	{
		return rangeEnd;
	}

	internal void SetRangeEnd(CommentRangeEnd value)
	{
		rangeEnd = value;
	}

	public int CommentId
	{
		get
		{
			return commentRangeEnd.Id;
		}
		set
		{
			if (GetRangeEnd() != null)
			{
				GetRangeEnd().Id = value;
			}
		}
	}
}
