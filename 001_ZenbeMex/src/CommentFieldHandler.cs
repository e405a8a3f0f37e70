/*
 * Handles annotation fields while reading RTF. In annotation context, starting the field creates a
 * Comment with the next id, takes initials and author from the pending field code and result, and
 * registers it with the builder. Attribute sub-contexts then fill in the reference, date and
 * parent, and the end of the field closes the comment. Other contexts go to the base handler.
 * GetHandler returns this instance for the four annotation sub-contexts, so their values come back
 * to ProcessAttribute while mComment is still set.
 */
using ZenbeMex;

internal sealed class CommentFieldHandler : FieldHandlerBase
{
	private Comment mComment;

	internal CommentFieldHandler(RtfReaderState state) : base(state)
	{
	}

	internal override void ProcessStart(ValueBuffer value)
	{
		if (GetContext().GetKind() == CompatMode.Annotation)
		{
			mComment = new Comment(GetDocument(), GetIdSource().NextCommentId());
			GetBuilder().Comments.Add(mComment);
			mComment.Initial = ReaderState.GetPendingFieldCode();
			mComment.Author = ReaderState.GetPendingFieldResult();
			GetBuilder().StartComment(mComment);
			return;
		}

		base.ProcessStart(value);
	}

	internal override void ProcessEnd()
	{
		if (GetContext().GetKind() == CompatMode.Annotation)
		{
			GetBuilder().EndComment();
			mComment = null;
			return;
		}

		base.ProcessEnd();
	}

	internal override void ProcessAttribute(ValueBuffer value)
	{
		switch (GetContext().GetKind())
		{
			case CompatMode.AnnotationReference:
				if (mComment != null)
				{
					// ParseIntOrMin gives int.MinValue for text it cannot parse. Such a value, or
					// a missing comment, reaches break, and nothing happens because the base
					// handler is only called in the default case.
					int commentId = FormatHelper.ParseIntOrMin(value.GetText());
					if (commentId != int.MinValue)
					{
						GetBuilder().InsertComment(mComment, commentId);
						return;
					}
				}
				break;
			case CompatMode.AnnotationDate:
				if (mComment != null)
				{
					int date = FormatHelper.ParseIntOrMin(value.GetText());
					if (date != int.MinValue)
					{
						mComment.SetDateTimeValue(DateFormatter2.FromPackedDate(date));
						return;
					}
				}
				break;
			case CompatMode.AnnotationParent:
				if (mComment != null)
				{
					// A negative offset counts back from the end of the comment list, where the
					// current comment sits last. For example, with 5 comments and offset -1 the
					// index is 3, the comment added just before this one. Zero, positive or
					// out-of-range offsets are ignored.
					int parentOffset = FormatHelper.ParseIntOrMin(value.GetText());
					if (parentOffset < 0)
					{
						int count = GetBuilder().Comments.Count;
						if (count + parentOffset - 1 >= 0)
						{
							Comment parent = GetBuilder().Comments[count + parentOffset - 1];
							mComment.ParentId = parent.Id;
							return;
						}
					}
				}
				break;
			case CompatMode.UnsupportedAnnotation:
				// Unsupported annotation data is dropped, and a minor formatting-loss warning is
				// raised instead.
				ReaderState.RaiseMinorFormattingLoss(StringTable.Get(1247307328));
				return;
			default:
				base.ProcessAttribute(value);
				break;
		}
	}

	internal override ChildHandler GetHandler(ChildContext context)
	{
		CompatMode kind = context.GetKind();
		if (kind == CompatMode.AnnotationReference
			|| kind == CompatMode.AnnotationDate
			|| kind == CompatMode.AnnotationParent
			|| kind == CompatMode.UnsupportedAnnotation)
		{
			return this;
		}

		return base.GetHandler(context);
	}
}
