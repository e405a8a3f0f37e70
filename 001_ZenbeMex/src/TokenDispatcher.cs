/*
 * Reads document markup element by element and passes each one to the writer routine for its kind.
 * ProcessRemaining loops over the element at the reader's position and calls ProcessToken for each
 * child. ProcessToken compares the local name with looked-up names and calls the matching field,
 * bookmark, image, editable range, cell, block, import or run routine. Unmatched elements are
 * descended into through ProcessRemaining again, and a field handled by the shared context can
 * move the writer back up afterwards.
 */
using ZenbeMex;

internal sealed class TokenDispatcher : TokenHandlerBase2
{
	internal TokenDispatcher(FieldHandlerContext handlerContext)
	{
		this.handlerContext = handlerContext;
	}
	internal override void InsertNode(DocumentWriter3 writer, CompositeNode textParent)
	{
		writer.CopyField(textParent);
	}
	internal override void ProcessRemaining(DocumentWriter3 writer)
	{
		ReaderBase2 reader = writer.GetReader();
		// The reader moves to the element first, so that its local name can bound the loop below.
		reader.MoveToElement();
		string elementName = reader.GetLocalName();
		while (reader.HasMoreElements(elementName))
		{
			ProcessToken(writer);
		}
	}
	/// <summary>
	/// Shared field context from the constructor; its ProcessField result decides whether the
	/// writer moves up after a token.
	/// </summary>
	private readonly FieldHandlerContext handlerContext;
	internal override void ProcessToken(DocumentWriter3 writer)
	{
		ReaderBase2 reader = writer.GetReader();
		// Only the first branch sets this; when it is true, the writer is repositioned after
		// dispatch.
		bool moveUp = false;
		string text = reader.GetLocalName();
		if (text == StringTable2.Lookup(-2076887490))
		{
			moveUp = this.handlerContext.ProcessField(writer);
		}
		else if (text == StringTable2.Lookup(-2076395956))
		{
			FieldHandler2.Handle(writer);
		}
		else if (text == StringTable2.Lookup(-2076780925))
		{
			BookmarkInserter.InsertBookmark(writer);
		}
		else if (text == StringTable2.Lookup(-2076780873))
		{
			BookmarkInserter.InsertBookmarkEnd(writer);
		}
		else if (text == StringTable2.Lookup(-2076403766))
		{
			ImageHandler.HandleStart(writer);
		}
		else if (text == StringTable2.Lookup(-2076403726))
		{
			ImageHandler.HandleEnd(writer);
		}
		else if (text == StringTable2.Lookup(-2076403740))
		{
			EditableRangeInserter.InsertEditableRangeStart(writer);
		}
		else if (text == StringTable2.Lookup(-2076404204))
		{
			EditableRangeInserter.InsertEditableRangeEnd(writer);
		}
		else if (text == StringTable2.Lookup(-2076404101))
		{
			// The four cell branches call the same two routines, with true for the first pair of
			// names and false for the second pair.
			CellBorderWriter.WriteBorders(writer, true);
		}
		else if (text == StringTable2.Lookup(-2076404126))
		{
			CellBorderWriter.WriteMargins(writer, true);
		}
		else if (text == StringTable2.Lookup(-2076404085))
		{
			CellBorderWriter.WriteBorders(writer, false);
		}
		else if (text == StringTable2.Lookup(-2076404036))
		{
			CellBorderWriter.WriteMargins(writer, false);
		}
		else if (text == StringTable2.Lookup(-2076357337) || text == StringTable2.Lookup(-2076404057))
		{
			// Two names lead here, two to width below and four to alignment.
			CellBorderWriter.WriteShading(writer);
		}
		else if (text == StringTable2.Lookup(-2076357310) || text == StringTable2.Lookup(-2076404030))
		{
			CellBorderWriter.WriteWidth(writer);
		}
		else if (text == StringTable2.Lookup(-2076407468) || text == StringTable2.Lookup(-2076403998)
			|| text == StringTable2.Lookup(-2076407550) || text == StringTable2.Lookup(-2076407505))
		{
			CellBorderWriter.WriteAlignment(writer);
		}
		else if (text == StringTable2.Lookup(-2076404147))
		{
			BlockWriterFactory.GetStartWriter().Write(writer);
		}
		else if (text == StringTable2.Lookup(-2076357010))
		{
			BlockWriterFactory.GetEndWriter().Write(writer);
		}
		else if (text == StringTable2.Lookup(-2076358045))
		{
			DocumentImporter2.ImportDocument(writer);
		}
		else if (text == StringTable2.Lookup(-2076802111))
		{
			reader.GetTextBuilder().Append(BoolParser.Parse(reader, new FontProperties()));
		}
		else if (text == StringTable2.Lookup(-2076875575) || text == StringTable2.Lookup(-2076312160))
		{
			// A run can only go where the current node accepts one. If it does not, that node is
			// kept in previous and the writer moves to a new paragraph. After the run is written,
			// the current node's children from its first child on are moved to previous, and the
			// writer returns there.
			CompositeNode previous = null;
			if (!writer.GetCurrentNode().CanInsert(new Run(writer.GetDocument())))
			{
				previous = writer.GetCurrentNode();
				writer.MoveTo(new Paragraph(writer.GetDocument()));
			}
			BlockWriterFactory.GetRunWriter().Write(writer, new FontProperties());
			writer.MoveChildren(writer.GetCurrentNode().FirstChild, previous);
			if (previous != null)
			{
				writer.MoveTo(previous);
			}
		}
		else if (text == StringTable2.Lookup(-2076357972))
		{
			writer.SetFlag(false);
		}
		else
		{
			// Any other element is treated as a container, and its children are dispatched in
			// turn.
			ProcessRemaining(writer);
		}
		// After a field that asks to move up, the writer goes to the last paragraph when it stands
		// in a Body, and otherwise moves to a named position.
		if (moveUp)
		{
			if (writer.GetCurrentNode().NodeType == NodeType.Body)
			{
				writer.MoveToLastParagraph();
				return;
			}
			writer.MoveTo(StringTable2.Lookup(-2076395910));
		}
	}
}
