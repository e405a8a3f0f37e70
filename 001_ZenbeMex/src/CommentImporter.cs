/*
 * Reads comment definitions from a part into the document being loaded, and turns range start and
 * end markers in the body into nodes with a parsed id and flags. ImportComments opens the part,
 * and for each child element of the expected name builds a Comment with its range id, author,
 * initials and date. It passes each comment to the state tracker, registers it with the loader,
 * and pops the part context once the loop ends. Any other element is skipped whole.
 */
using System;
using ZenbeMex;

internal static class CommentImporter {
	internal static void ImportComments(DocumentLoader5 loader) {
				var reader = loader.OpenPartContext(loader.GetListContext().GetCommentsPartName());
		// With no part to read, the method returns before the loop and before PopContext.
		if (reader == null) return;
		while (reader.ReadToNextElement(StringTable.GetString(1246931204))) {
			if (reader.GetLocalName() == StringTable.GetString(1247568261)) {
				var info = new EditableRangeInfo(reader);
				var comment = new Comment(loader.GetDocument(), new PropertyBag4());
				((ISizeInfo)comment).SetRangeId(info.GetRangeId());
				comment.Author = info.GetAuthor();
				comment.Initial = info.GetInitials();
				// DateTime.MinValue means no date was given, so the comment keeps its default;
				// otherwise the stored value is only marked as local time and is not converted.
				if (info.GetDate() != DateTime.MinValue)
					comment.SetDateTimeInternal(DateTime.SpecifyKind(info.GetDate(), DateTimeKind.Local));
				ServiceLocator.GetStateTracker().ProcessComment((DocumentBuilder3)loader, (CompositeNode)comment);
				loader.RegisterComment(comment);
			} else {
				reader.Skip();
			}
		}

		loader.PopContext();
	}
	internal static void InsertCommentRangeStart(DocumentBuilder3 builder) {
				var reader = builder.CurrentContext();
		var id = reader.GetIdAttribute();
		// A marker with no id text is dropped rather than inserted.
		if (!StringHelper.HasText(id)) return;
		var rangeStart = new CommentRangeStart(builder.GetDocument(), FormatHelper.ParseInt(id));
		rangeStart.SetRangeFlags(ReadRangeFlags(reader));
		builder.InsertNode(rangeStart);
	}
	internal static void InsertCommentRangeEnd(DocumentBuilder3 builder) {
				var reader = builder.CurrentContext();
		var id = reader.GetIdAttribute();
		if (!StringHelper.HasText(id)) return;
		var rangeEnd = new CommentRangeEnd(builder.GetDocument(), FormatHelper.ParseInt(id));
		rangeEnd.SetRangeFlags(ReadRangeFlags(reader));
		builder.InsertNode(rangeEnd);
	}
	private static BookmarkFlags ReadRangeFlags(TokenReader3 reader) {
				// A missing attribute reaches the parser as null.
				return EnumMappings2.ParseShadingKind(((BoolParser)reader).GetAttribute(StringTable.GetString(1247568247), null));
	}
}
