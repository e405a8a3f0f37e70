/// <summary>
/// Writes comment references inline while the document is visited and emits the queued comment
/// bodies later in one block. VisitComment queues each comment, opens its range and writes a
/// numbered reference while skipping the body. WriteComments then writes a separator, one element
/// per queued comment with optional metadata, and the comment content. Comments are numbered by
/// their position among all document comments, and every id string is built from that number.
/// </summary>
internal sealed class CommentWriter
{
	[ZenbeMex.XAttr.Marker]
	private readonly INodeVisitor3 writer;

	private readonly FieldWriter fieldWriter;

	private readonly CssClassTracker rangeTracker;

	/// <summary>
	/// Comments reached during the visit whose bodies wait for WriteComments; the list is cleared
	/// after each write.
	/// </summary>
	private readonly System.Collections.Generic.List<ZenbeMex.Comment> pendingComments;

	/// <summary>
	/// Comment ids in document order; stays null when the document holds no comments.
	/// </summary>
	private readonly IndexList commentIds;

	/// <summary>
	/// Set while WriteComments runs, so VisitComment passes comments through with Continue instead
	/// of queueing and referencing them again.
	/// </summary>
	private bool isWritingComments;

	/// <summary>
	/// The comment whose body is being written, so that FlushCurrentComment can add its
	/// back-reference once.
	/// </summary>
	private ZenbeMex.Comment currentComment;

	private readonly SaveContext2 saveContext;

	internal CommentWriter(ZenbeMex.Document document, INodeVisitor3 writer, FieldWriter fieldWriter, CssClassTracker rangeTracker, SaveContext2 saveContext)
	{
		this.writer = writer;
		this.fieldWriter = fieldWriter;
		this.rangeTracker = rangeTracker;
		this.saveContext = saveContext;
		pendingComments = new System.Collections.Generic.List<ZenbeMex.Comment>();
		ZenbeMex.NodeCollection comments = document.GetChildNodes(ZenbeMex.NodeType.Comment, true);
		int count = comments.Count;
		if (count > 0)
		{
			commentIds = new IndexList(count);
			foreach (ZenbeMex.Comment comment in comments)
			{
				commentIds.Add(comment.Id);
			}
		}
	}

	internal void WriteComments(bool writeMetadata)
	{
		isWritingComments = true;
		if (pendingComments.Count != 0)
		{
			writer.GetRoot().StartElement(StringTable.Get(1247137388), AttrKind.Empty);
			PropertyBag7 style = new PropertyBag7();
			style.Set(StringTable.Get(1247139337), 33d);
			style.Add(StringTable.Get(1247139313), 1d, LengthUnit.Point);
			style.Add(StringTable.Get(1247614536), StringTable.Get(1247104941));
			writer.GetContext().WriteAttributes(style);
			writer.GetRoot().EndElement(StringTable.Get(1247137388));
			foreach (ZenbeMex.Comment comment in pendingComments)
			{
				writer.GetRoot().StartElement(StringTable.Get(1247037694));
				writer.GetRoot().WriteAttribute(StringTable.Get(1247139446), GetCommentId(comment.Id));
				if (writeMetadata)
				{
					PropertyBag7 attributes = new PropertyBag7();
					if (StringHelper.HasText(comment.Author))
					{
						attributes.Set(StringTable.Get(1247675278), comment.Author);
					}
					// A DateTime.MinValue date counts as unset and writes no date attribute.
					if (comment.GetDateTime() != System.DateTime.MinValue)
					{
						attributes.Set(StringTable.Get(1247675219), FormatHelper.FormatDateSortable(comment.GetDateTime()));
					}
					if (StringHelper.HasText(comment.Initial))
					{
						attributes.Set(StringTable.Get(1247675253), comment.Initial);
					}
					// A ParentId of -1 is treated as no parent, so no parent reference is written.
					if (comment.ParentId != -1)
					{
						attributes.Add(StringTable.Get(1247675119), GetCommentId(comment.ParentId));
					}
					if (comment.Done)
					{
						attributes.Add(StringTable.Get(1247675083), StringTable.Get(1247739767));
					}
					// Attributes are written only when at least one was set.
					if (attributes.GetCount() != 0)
					{
						writer.GetContext().WriteAttributes(attributes);
					}
				}
				// Set before Insert, so FlushCurrentComment, if called, writes the back-reference
				// for this comment and then clears it.
				currentComment = comment;
				writer.Insert((ZenbeMex.Node)comment);
				writer.GetRoot().EndElement(StringTable.Get(1247037694));
			}
			pendingComments.Clear();
		}
		isWritingComments = false;
	}

	internal ZenbeMex.VisitorAction VisitComment(ZenbeMex.Comment comment)
	{
		if (isWritingComments)
		{
			return ZenbeMex.VisitorAction.Continue;
		}
		rangeTracker.Reset();
		// Excluded comments are still queued and referenced but open no range; EndVisitComment
		// applies the same test, so starts and ends stay paired.
		if (!saveContext.IsExcluded(comment))
		{
			rangeTracker.StartRange(GetRangeId(comment.Id), ZenbeMex.NodeType.Comment);
		}
		pendingComments.Add(comment);
		WriteCommentReference(GetCommentLabel(comment), GetReferenceId(comment.Id), comment.Font);
		// Skipping the node keeps the body out of the main flow; WriteComments writes it later.
		return ZenbeMex.VisitorAction.SkipThisNode;
	}

	internal ZenbeMex.VisitorAction EndVisitComment(ZenbeMex.Comment comment)
	{
		if (!saveContext.IsExcluded(comment))
		{
			rangeTracker.EndRange(GetRangeId(comment.Id), ZenbeMex.NodeType.Comment);
		}
		return ZenbeMex.VisitorAction.Continue;
	}

	internal ZenbeMex.VisitorAction VisitCommentRangeStart(ZenbeMex.CommentRangeStart rangeStart)
	{
		// Range markers use the comment's range id, so a marker pair and its comment refer to the
		// same numbered range.
		rangeTracker.StartRange(GetRangeId(rangeStart.Id), ZenbeMex.NodeType.CommentRangeStart);
		return ZenbeMex.VisitorAction.Continue;
	}

	internal ZenbeMex.VisitorAction VisitCommentRangeEnd(ZenbeMex.CommentRangeEnd rangeEnd)
	{
		rangeTracker.EndRange(GetRangeId(rangeEnd.Id), ZenbeMex.NodeType.CommentRangeEnd);
		return ZenbeMex.VisitorAction.Continue;
	}

	internal void FlushCurrentComment()
	{
		if (currentComment != null)
		{
			WriteCommentReference(GetCommentLabel(currentComment), GetBackReferenceId(currentComment.Id), currentComment.Font);
			currentComment = null;
		}
	}

	private void WriteCommentReference(string label, string anchorId, ZenbeMex.Font font)
	{
		fieldWriter.StartAnchor(anchorId, true, false);
		writer.GetRoot().StartElement(StringTable.Get(1247103157));
		PropertyBag7 style = new PropertyBag7();
		style.Add(StringTable.Get(1247139333), DefaultColor.Value);
		writer.GetContext().WriteAttributes(font, ScriptClass.Ascii, ApplyFlags.None, style, writer.IsAttached());
		writer.GetRoot().WriteText(label);
		writer.GetRoot().EndElement(StringTable.Get(1247103157));
		fieldWriter.EndAnchor();
	}

	private string GetCommentLabel(ZenbeMex.Comment comment)
	{
		string number = NumberFormatter2.Format(GetCommentNumber(comment.Id), ZenbeMex.NumberStyle.Arabic, true);
		// The label joins the comment's initials with its 1-based Arabic number; for example, the
		// second comment in the document gets number 2.
		return string.Format(StringTable.Get(1247800274), (object)comment.Initial, (object)number);
	}

	/// <summary>
	/// Range, reference, comment and back-reference ids differ only in their prefix, so all four
	/// ids of one comment carry the same number.
	/// </summary>
	private string GetRangeId(int id)
	{
		return StringTable.Get(1247676355) + GetCommentNumber(id).ToString();
	}

	private string GetReferenceId(int id)
	{
		return StringTable.Get(1247676384) + GetCommentNumber(id).ToString();
	}

	private string GetCommentId(int id)
	{
		return StringTable.Get(1247677601) + GetCommentNumber(id).ToString();
	}

	private string GetBackReferenceId(int id)
	{
		return StringTable.Get(1247676371) + GetCommentNumber(id).ToString();
	}

	private int GetCommentNumber(int id)
	{
		// Numbers are 1-based positions in document order: for ids [7, 3, 9], id 3 gets 2.
		return commentIds.IndexOf(id) + 1;
	}
}
