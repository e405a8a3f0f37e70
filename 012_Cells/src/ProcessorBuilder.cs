/*
 * Moves stored parts between an archive, the workbook's DefinedNames and its custom properties.
 * ImportEntries turns each subfolder of one archive folder into a ResourceEntry on DefinedNames,
 * then removes that folder. SaveAll parses each stored entry, picks out up to three kinds by root
 * element, and removes them once a main entry exists. The main entry is then loaded into custom
 * properties, followed by either settings entries or link values taken from document info.
 */
using System.IO;
using System.Collections;

internal sealed class ProcessorBuilder
{
	internal ProcessorBuilder(Workbook workbook)
	{
		this.workbook = workbook;
	}

	internal void ImportEntries(Archive vc)
	{
		if (vc != null)
		{
			string key2 = StringPool.Lookup(-187697146);
			if (vc.GetFolders().ContainsKey(key2))
			{
				// Each subfolder holds up to two optional streams, copied into the entry as byte
				// arrays. Non-folder values are ignored.
				foreach (object obj in ((ResourceFolder)vc.GetFolders()[key2]).Values)
				{
					ResourceFolder folder = obj as ResourceFolder;
					if (folder != null)
					{
						ResourceEntry entry = new ResourceEntry();
						MemoryStream memoryStream = (MemoryStream)folder[StringPool.Lookup(-187814673)];
						if (memoryStream != null)
						{
							entry.UserFormContent = memoryStream.ToArray();
						}
						memoryStream = (MemoryStream)folder[StringPool.Lookup(-188008524)];
						if (memoryStream != null)
						{
							entry.UserFormActiveXContent = memoryStream.ToArray();
						}
						this.workbook.DefinedNames.AppendEntry(entry);
					}
				}
				// The folder is removed after import, so a later pass over the archive does not
				// see these entries.
				vc.GetFolders().Remove(key2);
			}
		}
	}

	internal void SaveAll()
	{
		DefinedNameCollection definedNames = this.workbook.DefinedNames;
		if (definedNames == null || definedNames.Count == 0)
		{
			return;
		}
		TokenReader mainReader = null;
		TokenReader settingsReader = null;
		bool[] array = new bool[definedNames.Count];
		int i;
		// The scan runs from last to first, so if a kind appears more than once, the lowest-index
		// entry ends up as its reader. Every matching entry is marked.
		for (i = definedNames.Count - 1; i >= 0; i--)
		{
			TokenReader reader = new TokenReader(new MemoryStream(definedNames[i].GetContent()));
			reader.SetSkipWhitespace(true);
			this.PrepareReader(reader);
			string elementName = reader.GetElementName();
			// A main or settings match falls through to the marking line. Any other root name is
			// left in place.
			if (!(elementName == StringPool.Lookup(-187963906)))
			{
				if (!(elementName == StringPool.Lookup(-188020322)))
				{
					if (!(elementName == StringPool.Lookup(-187814692)))
					{
						continue;
					}
					settingsReader = reader;
				}
			}
			else
			{
				mainReader = reader;
			}
			array[i] = true;
		}
		if (mainReader != null)
		{
			// Marked entries are removed only when a main entry exists. Removing backwards keeps
			// the remaining indices valid.
			for (int j = definedNames.Count - 1; j >= 0; j--)
			{
				if (array[j])
				{
					definedNames.RemoveAt(j);
				}
			}
			this.WriteRecord(mainReader);
			// Without a settings entry, link targets are resolved against the document info
			// instead.
			if (settingsReader == null)
			{
				this.ApplyLinkValues(this.workbook.GetDocumentInfo());
			}
			else
			{
				this.ReadItems(settingsReader);
			}
		}
		// An emptied collection is replaced with null, so later code sees no defined names at all.
		if (definedNames.Count == 0)
		{
			this.workbook.DefinedNames = null;
		}
	}

	internal void WriteRecord(TokenReader dd)
	{
		CustomPropertyReader propertyReader = new CustomPropertyReader(this.workbook.CustomProperties);
		TokenReader controlNode = dd;
		propertyReader.Read(controlNode);
	}

	private void ApplyLinkValues(CellMap codeTreeAS)
	{
		foreach (LinkEntry entry in this.workbook.CustomProperties)
		{
			NoteItem item = codeTreeAS[entry.GetLinkTarget()];
			if (item != null)
			{
				// A linked entry whose value is still unset takes the item's text as its new
				// target, but only when that text is non-empty.
				if (entry.LinkFormat != null && entry.LinkValue == null)
				{
					string text = item.ToString();
					if (!string.IsNullOrEmpty(text))
					{
						entry.SetLinkTarget(text);
					}
				}
				// The item's name is added unless the entry's properties hold the one specific
				// marker value. Entries with no properties always add it.
				if (entry.Properties == null || (string)entry.Properties[StringPool.Lookup(-187963946)] != StringPool.Lookup(-187809282))
				{
					codeTreeAS.AddName(item.GetName());
				}
			}
		}
	}

	internal void ReadItems(TokenReader dd)
	{
		if (dd.IsEmptyElement())
		{
			dd.Skip();
			return;
		}
		dd.ReadStartElement();
		while (NodeLookup.ReadToElement(dd))
		{
			if (dd.GetElementName() == StringPool.Lookup(-188008723))
			{
				this.ReadEntries(dd, this.workbook.CustomProperties);
			}
		}
	}

	/// <summary>
	/// Each child element names a custom property to look up. Its class id attribute is recorded,
	/// and its text, if any, becomes the link target.
	/// </summary>
	internal void ReadEntries(TokenReader dd, CustomProperties cList)
	{
		if (dd.IsEmptyElement())
		{
			dd.Skip();
			return;
		}
		dd.ReadStartElement();
		while (NodeLookup.ReadToElement(dd))
		{
			LinkEntry entry = cList.Find(dd.GetElementName());
			entry.ClassId = dd.GetAttribute(StringPool.Lookup(-187696177), null);
			if (entry.ClassId != null)
			{
				// A later entry with the same class id overwrites the earlier one in the map.
				this.entriesByClassId[entry.ClassId] = entry;
			}
			// Set on every pass, so after the loop this holds the class id of the last child read.
			cList.LastClassId = entry.ClassId;
			entry.SetElementName(dd.GetElementName());
			if (!dd.IsEmptyElement())
			{
				entry.SetLinkTarget(dd.ReadElementText());
			}
			else
			{
				dd.Skip();
			}
		}
	}

	private bool PrepareReader(TokenReader dd)
	{
		// Moves the reader to the root element, so GetElementName in SaveAll reads the document's
		// top element.
		NodeKind2 kind = dd.MoveToContent();
		return true;
	}

	[Tracked]
	private Workbook workbook;

	private Hashtable entriesByClassId = new Hashtable();
}
