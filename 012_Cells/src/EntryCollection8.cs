/*
 * Reads FileEntry records from a TokenReader into a list or a table and searches such collections
 * by Name, by Directory or by a kind test. ReadEntryList and ReadEntryTable position the reader,
 * pass each matching child element to ReadEntry and skip the rest. ResolveEntryIndexes builds on
 * the table: it loads data from the package for selected entries and caches the resulting indexes
 * in the parser context. The Hashtable searches scan values in enumeration order, so when several
 * entries match, which one is returned does not follow key order.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class EntryCollection8
{
	/// <summary>
	/// Cuts off the end of name the suffix that PathUtil.avzm returns, inserts one pool string
	/// before that suffix and appends another after it.
	/// </summary>
	internal static string WrapSuffix(string name)
	{
		string extensionFromFileName = PathUtil.avzm(name);
		return name.Substring(0, name.Length - extensionFromFileName.Length) + StringPool.Lookup(-187695493) + extensionFromFileName + StringPool.Lookup(-187695607);
	}

	internal static ArrayList ReadEntryList(TokenReader baseXmlReader)
	{
		// The bool FindStartNode returns is ignored; the ajig check below decides whether the
		// method returns null.
		EntryCollection8.FindStartNode(baseXmlReader);
		if (baseXmlReader.ajig())
		{
			return null;
		}
		ArrayList arrayList = new ArrayList();
		baseXmlReader.ajhq();
		while (NodeLookup.ReadToElement(baseXmlReader))
		{
			if (baseXmlReader.ajii() != StringPool.Lookup(-187698920))
			{
				baseXmlReader.ajhx();
			}
			else
			{
				FileEntry value = EntryCollection8.ReadEntry(baseXmlReader);
				arrayList.Add(value);
			}
		}
		return arrayList;
	}

	internal static Hashtable ReadEntryTable(TokenReader baseXmlReader)
	{
		EntryCollection8.FindStartNode(baseXmlReader);
		if (baseXmlReader.ajig())
		{
			return null;
		}
		Hashtable hashtable = new Hashtable();
		baseXmlReader.ajhq();
		while (NodeLookup.ReadToElement(baseXmlReader))
		{
			if (baseXmlReader.ajii() == StringPool.Lookup(-187698920))
			{
				FileEntry entry = EntryCollection8.ReadEntry(baseXmlReader);
				// Entries without a Name are dropped, and a later entry with the same Name
				// replaces an earlier one.
				if (entry.Name != null)
				{
					hashtable[entry.Name] = entry;
				}
			}
			else
			{
				baseXmlReader.ajhx();
			}
		}
		return hashtable;
	}

	internal static Hashtable ResolveEntryIndexes(TokenReader baseXmlReader, ParserContext2 context, Workbook workbook, Package package, string defaultDir)
	{
		Hashtable hashtable = EntryCollection8.ReadEntryTable(baseXmlReader);
		if (hashtable == null)
		{
			return hashtable;
		}
		foreach (object obj in hashtable.Keys)
		{
			string key = (string)obj;
			FileEntry entry = (FileEntry)hashtable[key];
			string text = entry.Directory;
			// Only entries whose Directory equals one of three pool strings are resolved; other
			// entries are left untouched.
			if (text != StringPool.Lookup(-187706089) && text != StringPool.Lookup(-187705945) && text != StringPool.Lookup(-187917116))
			{
				continue;
			}
			// Any exception for one entry is swallowed, so fields set before the failure stay set
			// and the loop moves on. Only values are changed, never keys, so the Keys enumeration
			// stays valid.
			try
			{
				int num = -1;
				byte[] array = null;
				string text2 = entry.FullPath;
				// When FullPath equals this pool string, num stays -1, so Size becomes -1 and no
				// Stream is set.
				if (entry.FullPath != StringPool.Lookup(-187854747))
				{
					text2 = ColorCodec.agrk(defaultDir, entry.FullPath, false)[0];
					object obj2 = null;
					if (context != null)
					{
						// context.bdhy maps a resolved path to its index, so a path shared by
						// several entries is loaded and registered only once. Without a context,
						// each entry is loaded again.
						obj2 = context.bdhy[text2];
					}
					if (obj2 == null)
					{
						array = Compressor.nqy(package, text2, false);
						num = workbook.GetWorksheets().bcxu().ywr().bqtn(array, text2);
						if (context != null)
						{
							context.bdhy.Add(text2, num);
						}
					}
					else
					{
						num = (int)obj2;
					}
				}
				// Size receives the index, not a byte count.
				entry.Size = num;
				if (num != -1)
				{
					entry.Stream = workbook.GetWorksheets().bcxu().ywr()[num];
				}
				if (workbook.ExternalLinks != null)
				{
					workbook.ExternalLinks.aqeg.Add(Path.GetFileName(entry.FullPath));
				}
			}
			catch
			{
			}
		}
		return hashtable;
	}

	private static FileEntry ReadEntry(TokenReader baseXmlReader)
	{
		// Throws FormulaException with InvalidData when ajif() is false. Otherwise it assigns the
		// four known attributes by name and ignores any others.
		if (!baseXmlReader.ajif())
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187960009));
		}
		FileEntry entry = new FileEntry();
		while (baseXmlReader.ajie())
		{
			if (baseXmlReader.ajii() == StringPool.Lookup(-187696273))
			{
				entry.Name = baseXmlReader.ajiq();
			}
			else if (baseXmlReader.ajii() == StringPool.Lookup(-187698699))
			{
				entry.Directory = baseXmlReader.ajiq();
			}
			else if (baseXmlReader.ajii() == StringPool.Lookup(-187695179))
			{
				entry.FullPath = baseXmlReader.ajiq();
			}
			else if (baseXmlReader.ajii() == StringPool.Lookup(-187695147))
			{
				entry.Extension = baseXmlReader.ajiq();
			}
		}
		baseXmlReader.ajid();
		baseXmlReader.ajhx();
		return entry;
	}

	private static bool FindStartNode(TokenReader baseXmlReader)
	{
		baseXmlReader.ajic();
		if (baseXmlReader.ajik() != NodeKind2.Element)
		{
			return false;
		}
		return baseXmlReader.ajii() == StringPool.Lookup(-187698823);
	}

	/// <summary>
	/// Despite its name, this matches on Directory and returns the FullPath of the first match in
	/// enumeration order. It returns null for a null or empty table or when nothing matches.
	/// </summary>
	internal static string FindPathByName(Hashtable linksById, string linkId)
	{
		if (linksById == null || linksById.Count == 0)
		{
			return null;
		}
		IEnumerator enumerator = linksById.Values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			FileEntry entry = (FileEntry)enumerator.Current;
			// An entry with a null Directory is skipped.
			if (entry.Directory != null && entry.Directory.Equals(linkId))
			{
				return entry.FullPath;
			}
		}
		return null;
	}

	internal static FileEntry TakeByName(Hashtable linksById, string linkId, bool removeFromList)
	{
		if (linksById == null || linksById.Count == 0)
		{
			return null;
		}
		IEnumerator enumerator = linksById.Values.GetEnumerator();
		FileEntry found = null;
		while (enumerator.MoveNext())
		{
			FileEntry entry = (FileEntry)enumerator.Current;
			if (entry.Directory != null && entry.Directory.Equals(linkId))
			{
				found = entry;
				break;
			}
		}
		// Removal happens after the loop, so the enumerator is not advanced after the table
		// changes. It removes by Name, which matches the keys ReadEntryTable uses.
		if (removeFromList && found != null)
		{
			linksById.Remove(found.Name);
		}
		return found;
	}

	internal static FileEntry FindByNameKind(Hashtable linksById, EntryKind2 kind, bool removeFromList)
	{
		if (linksById == null || linksById.Count == 0)
		{
			return null;
		}
		IEnumerator enumerator = linksById.Values.GetEnumerator();
		switch (kind)
		{
		case EntryKind2.Ole10:
			while (enumerator.MoveNext())
			{
				FileEntry entry = (FileEntry)enumerator.Current;
				if (jyv.cbjl(entry.Directory))
				{
					// Each removal inside a loop is followed at once by a return, so the
					// enumerator is never advanced after the table changes.
					if (removeFromList)
					{
						linksById.Remove(entry.Name);
					}
					return entry;
				}
			}
			return null;
		case EntryKind2.Ole20:
			while (enumerator.MoveNext())
			{
				FileEntry entry2 = (FileEntry)enumerator.Current;
				if (jyv.cbjk(entry2.Directory))
				{
					if (removeFromList)
					{
						linksById.Remove(entry2.Name);
					}
					return entry2;
				}
			}
			return null;
		case EntryKind2.OlePackage2007:
			while (enumerator.MoveNext())
			{
				FileEntry entry3 = (FileEntry)enumerator.Current;
				if (jyv.cbjm(entry3.Directory))
				{
					if (removeFromList)
					{
						linksById.Remove(entry3.Name);
					}
					return entry3;
				}
			}
			return null;
		case EntryKind2.OleNativePackage2007:
			while (enumerator.MoveNext())
			{
				FileEntry entry4 = (FileEntry)enumerator.Current;
				if (entry4.Directory == StringPool.Lookup(-187896907))
				{
					if (removeFromList)
					{
						linksById.Remove(entry4.Name);
					}
					return entry4;
				}
			}
			return null;
		case EntryKind2.OlePackage:
			while (enumerator.MoveNext())
			{
				FileEntry entry5 = (FileEntry)enumerator.Current;
				if (entry5.Directory == StringPool.Lookup(-187923579))
				{
					if (removeFromList)
					{
						linksById.Remove(entry5.Name);
					}
					return entry5;
				}
			}
			return null;
		default:
			return null;
		}
	}

	internal static FileEntry FindByKey(Hashtable externalLinks, string id)
	{
		if (externalLinks == null || externalLinks.Count == 0)
		{
			return null;
		}
		IEnumerator enumerator = externalLinks.Values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			FileEntry entry = (FileEntry)enumerator.Current;
			// Linear scan that compares Name using ordinal string equality.
			if (entry.Name == id)
			{
				return entry;
			}
		}
		return null;
	}

	internal static FileEntry FindInList(ArrayList externalLinks, string id)
	{
		if (externalLinks == null || externalLinks.Count == 0)
		{
			return null;
		}
		IEnumerator enumerator = externalLinks.GetEnumerator();
		while (enumerator.MoveNext())
		{
			FileEntry entry = (FileEntry)enumerator.Current;
			if (entry.Name == id)
			{
				return entry;
			}
		}
		return null;
	}

	internal static ArrayList FindAllByName(Hashtable externalLinks, string rid)
	{
		// Returns an empty list, never null, when there is no table or nothing matches. Matches
		// are sorted with the shared static entryComparer.
		ArrayList list = new ArrayList();
		if (externalLinks == null || externalLinks.Count == 0)
		{
			return list;
		}
		IEnumerator enumerator = externalLinks.Values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			FileEntry entry = (FileEntry)enumerator.Current;
			if (entry.Directory != null && entry.Directory.Equals(rid))
			{
				list.Add(entry);
			}
		}
		list.Sort(EntryCollection8.entryComparer);
		return list;
	}

	internal static IComparer entryComparer = new igx();
}
