/*
 * Reads a stream of child elements and hands each one to a handler chosen by comparing its local
 * name against looked-up names. The handlers cover tables, bookmarks, images, editable ranges,
 * cell borders and block content, and they all write through the same writer. ProcessNodeLoop and
 * DispatchElement call each other: an unrecognised name goes back to ProcessNodeLoop, which walks
 * that element's own children and dispatches each one. All handlers share the writer's reader
 * (akhr), so how far each handler moves it decides where the next dispatch starts.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal static class ElementDispatcher
{
	internal static void ProcessNodeLoop(DocumentWriter3 writer, TableProperties properties)
	{
		ReaderBase2 reader = writer.akhr();
		// The reader is moved onto the element node before its local name is read, so the captured
		// name belongs to the containing element.
		reader.MoveToElement();
		string elementName = reader.GetLocalName();
		// The name is captured once, before the loop, so the loop keeps testing the container's
		// name even after handlers read nested elements.
		while (reader.bcub(elementName))
		{
			DispatchElement(writer, properties);
		}
	}

	internal static void DispatchElement(DocumentWriter3 writer, TableProperties properties)
	{
		string name = writer.akhr().GetLocalName();
		// The branches form an else-if chain, so only the first match runs. Some branches accept
		// two or four names and send them all to the same handler.
		if (name == StringTable2.Lookup(-2076357320))
		{
			TablePropertyReader.WriteRowPropertiesList(writer, properties);
		}
		else if (name == StringTable2.Lookup(-2076357334))
		{
			TableHandler2.dyum(writer, properties);
		}
		else if (name == StringTable2.Lookup(-2076406527))
		{
			BlockWriterFactory.azqc().cehx(writer);
			// After the block writer runs, the writer's current node (dzba) is checked. If it is a
			// Row, its LastCell goes to dzaq. A null current node skips this.
			if (writer.dzba() != null && writer.dzba().NodeType == NodeType.Row)
			{
				writer.dzaq(((Row)writer.dzba()).LastCell);
			}
		}
		else if (name == StringTable2.Lookup(-2076780925))
		{
			BookmarkInserter.InsertBookmark(writer);
		}
		else if (name == StringTable2.Lookup(-2076780873))
		{
			BookmarkInserter.eljl(writer);
		}
		else if (name == StringTable2.Lookup(-2076403766))
		{
			ImageHandler.arqe(writer);
		}
		else if (name == StringTable2.Lookup(-2076403726))
		{
			ImageHandler.arqf(writer);
		}
		else if (name == StringTable2.Lookup(-2076403740))
		{
			EditableRangeInserter.InsertEditableRangeStart(writer);
		}
		else if (name == StringTable2.Lookup(-2076404204))
		{
			EditableRangeInserter.InsertEditableRangeEnd(writer);
		}
		else if (name == StringTable2.Lookup(-2076404101))
		{
			// cizl and cizm are each reached from two names: one passes true and the other passes
			// false.
			CellBorderWriter.cizl(writer, true);
		}
		else if (name == StringTable2.Lookup(-2076404126))
		{
			CellBorderWriter.cizm(writer, true);
		}
		else if (name == StringTable2.Lookup(-2076404085))
		{
			CellBorderWriter.cizl(writer, false);
		}
		else if (name == StringTable2.Lookup(-2076404036))
		{
			CellBorderWriter.cizm(writer, false);
		}
		else if (name == StringTable2.Lookup(-2076357337) || name == StringTable2.Lookup(-2076404057))
		{
			CellBorderWriter.cizn(writer);
		}
		else if (name == StringTable2.Lookup(-2076357310) || name == StringTable2.Lookup(-2076404030))
		{
			CellBorderWriter.cizo(writer);
		}
		else if (name == StringTable2.Lookup(-2076407468) || name == StringTable2.Lookup(-2076403998) || name == StringTable2.Lookup(-2076407550) || name == StringTable2.Lookup(-2076407505))
		{
			CellBorderWriter.cizp(writer);
		}
		else if (name == StringTable2.Lookup(-2076404147))
		{
			BlockWriterFactory.azpr(properties).aydd(writer);
		}
		else if (name == StringTable2.Lookup(-2076357010))
		{
			BlockWriterFactory.azpt(properties).bjvb(writer);
		}
		else if (name == StringTable2.Lookup(-2076887490))
		{
			ProcessDetachedCell(writer);
		}
		else
		{
			// Any name not listed recurses into ProcessNodeLoop, which dispatches the element's
			// children instead of dropping them.
			ProcessNodeLoop(writer, properties);
		}
	}

	/// <summary>
	/// Builds a temporary Cell from writer.akhs() and passes it to dzap. It then runs the azpy
	/// block writer, calls dzap with NodeType.Cell, and points dzaq at the cell's first paragraph.
	/// The cell is removed from its parent only at the end, after those steps have used it.
	/// </summary>
	private static void ProcessDetachedCell(DocumentWriter3 writer)
	{
		Cell cell = new Cell(writer.akhs());
		writer.dzap(cell);
		BlockWriterFactory.azpy().ceas(writer);
		writer.dzap(NodeType.Cell);
		writer.dzaq(cell.FirstParagraph);
		cell.Remove();
	}
}
