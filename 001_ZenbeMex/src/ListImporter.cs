/// <summary>
/// Reads list data from a document part through a TokenReader3, walking nested elements and handing
/// values to lists found by id. Each reader loops while aaux with its own element name returns
/// true, handles known child names and calls aauy for others. The child methods reuse the loader's
/// current context instead of opening one. ImportLists returns before setting
/// LayoutMode3.ListDefinitions if the part gives no reader, and pops the context when done.
/// </summary>
internal static class ListImporter
{

		internal static void ImportLists(DocumentLoader5 loader)
		{
			TokenReader3 reader = loader.OpenPartContext(loader.GetListContext().crdc());
			if (reader == null)
				return;
			loader.dawv().cetk(LayoutMode3.ListDefinitions);
			while (reader.aaux(StringTable.cgza(1247568540)))
			{
				if (reader.aavj() == StringTable.cgza(1247568564))
					ImportList(loader);
				else
					reader.aauy();
			}
			loader.PopContext();
		}

		private static void ImportList(DocumentLoader5 loader)
		{
			TokenReader3 reader = loader.CurrentContext();
			// The id comes from an attribute with a default, parsed by ContentFormatter.bphl. An
			// id with no list from GetCommentRange leads to aauy, and nothing is read for it.
			int listId = ContentFormatter.bphl(reader.aaux(StringTable.cgza(1247568507), StringTable.cgza(1247081335)));
			fpi list = loader.GetCommentRange(listId);
			if (list == null)
			{
				reader.aauy();
				return;
			}
			// An absent date attribute passes string.Empty to ParseDate, then a bool attribute
			// with default false follows through another bkkt overload.
			list.bkkt(FormatHelper.ParseDate(reader.aaux(StringTable.cgza(1247568491), string.Empty)));
			list.bkkt(reader.aaux(StringTable.cgza(1247568485), false));
			while (reader.aaux(StringTable.cgza(1247568564)))
			{
				if (reader.aavj() == StringTable.cgza(1247603485))
					ImportListContent(loader, list);
				else
					reader.aauy();
			}
		}

		private static void ImportListContent(DocumentLoader5 loader, fpi list)
		{
			TokenReader3 reader = loader.CurrentContext();
			while (reader.aaux(StringTable.cgza(1247603485)))
			{
				if (reader.aavj() == StringTable.cgza(1247603787))
					ImportListEntry(loader, list);
				else
					reader.aauy();
			}
		}

		private static void ImportListEntry(DocumentLoader5 loader, fpi list)
		{
			TokenReader3 reader = loader.CurrentContext();
			// The entry is read only when this attribute equals one fixed value. Otherwise,
			// including when it is absent and yields null, aauy is called and nothing is added.
			if (((BoolParser)reader).aaux(StringTable.cgza(1247170406), (string)null) != StringTable.cgza(1247568448))
			{
				reader.aauy();
				return;
			}
			while (reader.aaux(StringTable.cgza(1247603787)))
			{
				if (reader.aavj() == StringTable.cgza(1247568403))
					list.bkkt(ReadRecordList(loader));
				else
					reader.aauy();
			}
		}

		private static RecordList2 ReadRecordList(DocumentLoader5 loader)
		{
			TokenReader3 reader = loader.CurrentContext();
			RecordList2 records = new RecordList2();
			// Records are added in document order, and the list is returned even when empty.
			while (reader.aaux(StringTable.cgza(1247568403)))
			{
				if (reader.aavj() == StringTable.cgza(1247568387))
					records.Add(ReadRecord(loader));
				else
					reader.aauy();
			}

			return records;
		}

		private static iux ReadRecord(DocumentLoader5 loader)
		{
			TokenReader3 reader = loader.CurrentContext();
			iux record = new iux();
			// An int attribute with default 0 is set before any children are read.
			record.cczy(reader.aaux(StringTable.cgza(1247568380), 0));
			while (reader.aaux(StringTable.cgza(1247568387)))
			{
				if (reader.aavj() == StringTable.cgza(1247568353))
					record.cczz().ehca(ReadItem(loader));
				else
					reader.aauy();
			}

			return record;
		}

		private static flk ReadItem(DocumentLoader5 loader)
		{
			TokenReader3 reader = loader.CurrentContext();
			flk item = new flk();
			item.bjno(FormatHelper.ParseDate(reader.aaux(StringTable.cgza(1247568491), string.Empty)));
			while (reader.aaux(StringTable.cgza(1247568353)))
			{
				if (reader.aavj() == StringTable.cgza(1247172628))
					ReadItemAttributes(loader, item);
				else
					reader.aauy();
			}

			return item;
		}

		private static void ReadItemAttributes(DocumentLoader5 loader, flk item)
		{
			TokenReader3 reader = loader.CurrentContext();
			// Three attributes use null defaults, so absent ones reach the item as null; bjno is
			// called again here with a string after ReadItem's date.
			item.bjno(((BoolParser)reader).aaux(StringTable.cgza(1247568342), (string)null));
			item.bjnp(((BoolParser)reader).aaux(StringTable.cgza(1247568321), (string)null));
			item.bjnq(((BoolParser)reader).aaux(StringTable.cgza(1247568306), (string)null));
			// Any children of this element are passed to aauy.
			while (reader.aaux(StringTable.cgza(1247172628)))
				reader.aauy();
		}
}
