/*
 * Reads element streams from a TokenReader into the ItemCollection8 taken once from the context,
 * adding hqp, epz, KeyValueEntry and ColumnInfo4 objects and link numbers to its lists. Each Parse
 * method walks child elements with NodeLookup.ReadToElement and handles the names it knows. Any
 * other element goes to ajhx(). Load opens a companion part first to build the links Hashtable
 * that ParseLinks and ParseRules look up. ParseEntry indexes into groups added by ParseGroup, so
 * ParseRoot must run before ParseBlock.
 */
using System.Collections;

internal sealed class ProjectParser
{
	private ParserContext2 context;

	private ItemCollection8 items;

	internal ProjectParser(ParserContext2 context)
	{
		this.context = context;
		items = this.context.Context.apnn().bcyy();
	}

	internal void ParseRoot(TokenReader reader)
	{
		reader.ajic();
		reader.ajhq();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.ajii() == StringPool.Lookup(-187799214))
			{
				ParseGroup(reader);
			}
			else
			{
				reader.ajhx();
			}
		}
	}

	internal void ParseGroup(TokenReader reader)
	{
		hqp list = new hqp(reader.ajho(StringPool.Lookup(-187720377), null));
		// The group is added before ajig() is checked, so a group that ends early still occupies
		// the index that entries refer to.
		items.aklb().Add(list);
		if (reader.ajig())
		{
			reader.ajhx();
			return;
		}
		reader.ajhq();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.ajii() == StringPool.Lookup(-187942283))
			{
				TypeToken item = ParseItem(reader);
				list.bngn().Add(item);
			}
			else
			{
				reader.ajhx();
			}
		}
	}

	private TypeToken ParseItem(TokenReader reader)
	{
		string style = reader.ajho(StringPool.Lookup(-188017608), null);
		string listName = reader.ajho(StringPool.Lookup(-187720377), null);
		TypeToken result = new TypeToken(style, TypeToken.ParseKind(listName));
		reader.ajhx();
		return result;
	}

	internal void ParseBlock(TokenReader reader)
	{
		reader.ajic();
		reader.ajhq();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.ajii() == StringPool.Lookup(-188005396))
			{
				ParseEntry(reader);
			}
			else
			{
				reader.ajhx();
			}
		}
	}

	private void ParseEntry(TokenReader reader)
	{
		epz entry = new epz();
		// The index defaults to 0 and selects a group from items.akkv below; that group must
		// already have been added by ParseGroup.
		int index = reader.ajhn(StringPool.Lookup(-187799214), null, 0);
		entry.auni = index;
		items.aklc().Add(entry);
		if (reader.ajig())
		{
			reader.ajhx();
			return;
		}
		hqp list = items.akkv[index];
		// The array is sized to the group's item count, so extra value elements throw
		// IndexOutOfRangeException and missing ones leave trailing nulls.
		entry.aunj = new string[list.bngn().Count];
		int count = 0;
		reader.ajhq();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.ajii() == StringPool.Lookup(-187799614))
			{
				string value = reader.ajia();
				entry.aunj[count++] = value;
			}
			else
			{
				reader.ajhx();
			}
		}
	}

	internal void Load(Package package, string path, string name, int mode)
	{
		string[] array = ColorCodec.ResolvePathParts(path, name, true);
		string text = array[0];
		string text2 = array[1];
		// array[1] is opened first because ResolveEntryIndexes on it produces the links table
		// needed for array[0]; if that part is absent, the table stays empty.
		TokenReader reader = StreamFactory.OpenPart(package, text2, true);
		Hashtable hashtable = new Hashtable();
		if (reader != null)
		{
			hashtable = EntryCollection8.ResolveEntryIndexes(reader, context, context.Context, package, array[2]);
			reader.ajhn();
			context.bdip[text2] = string.Empty;
		}
		reader = StreamFactory.OpenPart(package, text, true);
		// The name of array[0] is recorded before the null check, so it is recorded even when that
		// part cannot be opened.
		context.bdip[text] = string.Empty;
		if (reader == null)
		{
			return;
		}
		try
		{
			// Mode 1 reads rules and mode 0 reads links; any other mode reads nothing, but ajhn()
			// still runs in the finally block.
			switch (mode)
			{
			case 1:
				ParseRules(reader, hashtable);
				break;
			case 0:
				ParseLinks(reader, hashtable);
				break;
			}
		}
		finally
		{
			reader.ajhn();
		}
	}

	internal void ParseLinks(TokenReader reader, Hashtable links)
	{
		reader.ajic();
		reader.ajhq();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.ajii() == StringPool.Lookup(-187848682))
			{
				// Every key must be present in links, because Hashtable returns null for a missing
				// key and the cast result is then dereferenced.
				string s = reader.ajho(StringPool.Lookup(-187707662), StringPool.Lookup(-187705481));
				int num = ((FileEntry)links[s]).Release(true);
				items.akld().bmrn(num);
			}
			// Unlike most loops here, ajhx() runs after every element, whether it matched or not.
			reader.ajhx();
		}
	}

	internal void ParseSources(TokenReader reader)
	{
		reader.ajic();
		reader.ajhq();
		while (NodeLookup.ReadToElement(reader))
		{
			string elementName = reader.ajii();
			if (elementName == StringPool.Lookup(-188006232))
			{
				// Entries from this element carry only a Value; keyed entries come from
				// ParseSource.
				KeyValueEntry entry = new KeyValueEntry();
				entry.Value = reader.ajiu();
				items.akla().Add(entry);
			}
			else if (elementName == StringPool.Lookup(-188006209))
			{
				ParseSource(reader);
			}
			else
			{
				reader.ajhx();
			}
		}
	}

	internal void ParseSource(TokenReader reader)
	{
		if (reader.ajig())
		{
			reader.ajhx();
			return;
		}
		reader.ajhq();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.ajii() == StringPool.Lookup(-187747941))
			{
				string text = reader.ajho(StringPool.Lookup(-187747854), null);
				KeyValueEntry entry = new KeyValueEntry();
				entry.Key = text;
				entry.Value = reader.ajiu();
				items.akla().Add(entry);
			}
			else
			{
				reader.ajhx();
			}
		}
	}

	internal void ParseRules(TokenReader reader, Hashtable links)
	{
		reader.ajic();
		reader.ajhq();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.ajii() == StringPool.Lookup(-188005598))
			{
				ParseRule(reader, links);
			}
			else
			{
				reader.ajhx();
			}
		}
	}

	private void ParseRule(TokenReader reader, Hashtable links)
	{
		ColumnInfo4 column = new ColumnInfo4();
		// The column is added before its children are read, so a rule that ends early at ajig()
		// still contributes an empty ColumnInfo4.
		items.akle().Add(column);
		if (reader.ajig())
		{
			reader.ajhx();
			return;
		}
		reader.ajhq();
		while (NodeLookup.ReadToElement(reader))
		{
			string elementName = reader.ajii();
			// Two child names store the linked entry's FullPath, and a third stores the number
			// from Release(true); each child is then passed to ajhx().
			if (elementName == StringPool.Lookup(-187846589))
			{
				column.name = ((FileEntry)links[reader.ajho(StringPool.Lookup(-187707662), StringPool.Lookup(-187705481))]).FullPath;
			}
			else if (elementName == StringPool.Lookup(-188005631))
			{
				column.kug = ((FileEntry)links[reader.ajho(StringPool.Lookup(-187707662), StringPool.Lookup(-187705481))]).FullPath;
			}
			else if (elementName == StringPool.Lookup(-188005572))
			{
				column.index = ((FileEntry)links[reader.ajho(StringPool.Lookup(-187707662), StringPool.Lookup(-187705481))]).Release(true);
			}
			reader.ajhx();
		}
	}
}
