/*
 * Reads a table element into the document model. ReadTable pushes a new Table through ha, loops
 * over child elements with one cdb state shared across them, and closes the table in EndTable.
 * Known children go to their own readers. A nested table or an element named by -612983770 closes
 * the current table, is read, and is followed by a fresh Table so that reading continues.
 */
using ZenbeMex.Tables;

namespace ZenbeMex.Internal
{
	internal static class WordMLTableReader
	{
		internal static void ReadTable(BEa reader)
		{
			WordMLTableReader.StartTable(reader);
			WordMLTableReader.ReadTableContent(reader, new cdb());
			EndTable(reader);
		}

		private static void StartTable(BEa reader)
		{
			Table table = new Table(reader.AEa1RIa());
			table = phb.b<Table, ZenbeMex.DocumentBase>(table, reader.AEa1RIa());
			reader.ha(table);
		}

		private static void ReadTableContent(BEa reader, cdb tableState)
		{
			// Each pass handles one child element and stops once d rejects the table element's
			// name.
			while (reader.AEa1RIb().d(iEb.i(-613305212)))
			{
				ReadTableElement(reader, tableState);
			}
		}

		private static void ReadTableElement(BEa reader, cdb tableState)
		{
			Mua xmlReader = reader.AEa1RIb();
			xmlReader.q();
			// The data-loss warning comes first. If d rejects the current name, the table is split
			// with a paragraph between the two parts; otherwise the same element is handled again.
			if (reader.BEa1RIFa())
			{
				reader.Ua(ZenbeMex.WarningType.DataLoss, ZenbeMex.WarningSource.WordML, iEb.i(-613375307));
				bool atEnd = !xmlReader.d(xmlReader.z());
				if (atEnd)
				{
					EndTable(reader);
					reader.Oa().s(new ZenbeMex.Paragraph(reader.AEa1RIa()));
					WordMLTableReader.StartTable(reader);
					return;
				}
				ReadTableElement(reader, tableState);
				return;
			}
			string elementName = xmlReader.z();
			if (elementName == iEb.i(-613376117))
			{
				M8a.a(tableState, reader);
				return;
			}
			if (elementName == iEb.i(-613305994))
			{
				// When jb().x() is true this element's content is skipped with k instead of being
				// read into J().
				if (!reader.jb().x())
				{
					RXa.b(xmlReader, ((Table)reader.Oa()).J(), null);
					return;
				}
				xmlReader.k();
				return;
			}
			if (elementName == iEb.i(-612972835))
			{
				G8a.a(reader, tableState);
				return;
			}
			if (elementName == iEb.i(-612428241))
			{
				m8a.c(reader);
				return;
			}
			if (elementName == iEb.i(-613296850))
			{
				fYa.a(reader);
				return;
			}
			if (elementName == iEb.i(-613296866))
			{
				fYa.b(reader);
				return;
			}
			ReadOtherElement(reader, tableState);
		}

		private static void EndTable(BEa reader)
		{
			Table table = (Table)reader.Oa();
			reader.la(ZenbeMex.NodeType.Table);
			// A table that ended up with no rows is removed instead of being kept; bb runs only
			// for kept tables when jb().x() is false.
			if (table.FirstRow == null)
			{
				table.Remove();
				return;
			}
			if (!reader.jb().x())
			{
				reader.bb(table);
			}
		}

		private static void ReadOtherElement(BEa reader, cdb tableState)
		{
			Mua xmlReader = reader.AEa1RIb();
			string elementName = xmlReader.z();
			if (elementName == iEb.i(-613305212))
			{
				EndTable(reader);
				WordMLTableReader.ReadTable(reader);
				// The pushed empty Table gives ReadTableContent a target for the remaining
				// siblings and gets closed by the caller's EndTable.
				reader.ha(new Table(reader.AEa1RIa()));
				return;
			}
			if (elementName == iEb.i(-612983770))
			{
				EndTable(reader);
				E8a.v().oFa1RIc(reader);
				reader.ha(new Table(reader.AEa1RIa()));
				return;
			}
			if (elementName == iEb.i(-613379989))
			{
				xmlReader.k();
				return;
			}
			// After the warning, the unknown element's children are still read as table content
			// until d rejects its name, so they are not dropped.
			reader.Ua(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.WordML, string.Format(iEb.i(-612500467), xmlReader.y(), xmlReader.z()));
			string unexpectedName = xmlReader.z();
			while (xmlReader.d(unexpectedName))
			{
				WordMLTableReader.ReadTableElement(reader, tableState);
			}
		}
	}
}
