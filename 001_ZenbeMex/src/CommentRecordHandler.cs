using ZenbeMex;

/// <summary>
/// Processes a Comment element and all its child nodes.
/// </summary>
internal sealed class CommentRecordHandler : FieldHandlerBase2
{
	private Comment mCurrentComment;

	internal CommentRecordHandler(ParserContext parser) : base(parser)
	{
	}

	/// <summary>
	/// Called when the parser finds opening tag for a certain element.
	/// </summary>
	internal override void StartComment(ByteBuffer3 args)
	{
		// Only an OfficeAnnotation starts a new comment. Other elements go to the base handler.
		if (CurrentElement.ElementType == NodeKind4.OfficeAnnotation)
		{
			mCurrentComment = new Comment(Document, Element.TextContent);

			// The comment joins mCommentBlocks before any child element is read, so during its
			// children it is always the last entry of that list.
			Parser.mCommentBlocks.Add(mCurrentComment);
			mCurrentComment.Initial = ColorProvider.GetInitials();
			mCurrentComment.Author = ColorProvider.GetAuthor();

			Parser.AddBlockToParent(mCurrentComment);
			return;
		}

		base.StartComment(args);
	}

	/// <summary>
	/// Called when the parser finds closing tag for a certain element.
	/// </summary>
	internal override void EndComment()
	{
		if (CurrentElement.ElementType == NodeKind4.OfficeAnnotation)
		{
			// The Comment has just ended.
			Parser.RecalculateOrderInBlock();
			// With the field cleared, TextP, TextS and CandEnhGuideAix values are ignored until
			// the next annotation starts.
			mCurrentComment = null;
			return;
		}

		base.EndComment();
	}

	/// <summary>
	/// Called when the parser finds characters inside an element.
	/// </summary>
	internal override void ApplyCommentOperation(ByteBuffer3 args)
	{
		switch (CurrentElement.ElementType)
		{
			case NodeKind4.TextP:
				{
					if (mCurrentComment != null)
					{
						int charId = NumberFormatter3.GetIntValue(args.Chars);
						// int.MinValue is skipped here and in the TextS case.
						if (charId != int.MinValue)
							Parser.AddBlockToParent(mCurrentComment, charId);
					}

					break;
				}
			case NodeKind4.TextS:
				{
					if (mCurrentComment != null)
					{
						int charId = NumberFormatter3.GetIntValue(args.Chars);
						if (charId != int.MinValue)
							mCurrentComment.Spaces(DateFormatter.FromValue(charId));
					}

					break;
				}
			case NodeKind4.CandEnhGuideAix:
				{
					if (mCurrentComment != null)
					{
						int index = NumberFormatter3.GetIntValue(args.Chars);
						// Zero and positive values leave ParentId unchanged.
						if (index < 0)
						{
							// Link to an earlier comment, counted back from the last one.
							int count = Parser.mCommentBlocks.Count;
							// The current comment is the last entry, so -1 selects the one before
							// it. For example, with 5 entries, -1 gives index 3 and -4 gives index
							// 0. Smaller values are ignored.
							if ((count + index - 1) >= 0)
							{
								var ncomment = Parser.mCommentBlocks[count + index - 1];
								mCurrentComment.ParentId = ncomment.Id;
							}
						}
					}

					break;
				}
			case NodeKind4.DcDate:
				{
					ColorProvider.SetDate(StringTable2.Lookup(-2076618870));
					break;
				}
			default:
				base.ApplyCommentOperation(args);
				break;
		}
	}

	internal override ControlWordHandler SelectHandler(ControlWord args)
	{
		// These four kinds are handled by this class. All other kinds are passed to the base
		// handler.
		switch (args.ElementType)
		{
			case NodeKind4.TextP:
			case NodeKind4.TextS:
			case NodeKind4.CandEnhGuideAix:
			case NodeKind4.DcDate:
				return this;
		}

		return base.SelectHandler(args);
	}
}
