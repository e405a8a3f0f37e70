/*
 * Reads a document part of a package and applies its settings to one view of the workbook.
 * LoadDocument must load the entry table first, because ReadSheetView resolves child references
 * through that table to file entries. It then maps each entry's bare file name to an index through
 * the fileIndexes table given at construction.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

internal sealed class ResourceMapLoader
{
	[Tracked]
	private Workbook3 workbook;

	[Tracked]
	private Hashtable fileIndexes;

	private Hashtable entries;

	internal ResourceMapLoader(Workbook3 workbook, Hashtable fileIndexes)
	{
		this.workbook = workbook;
		this.fileIndexes = fileIndexes;
	}

	private void LoadEntryTable(Package package, string partName)
	{
		string text = ColorCodec.agrm(partName);
		TokenReader reader = StreamFactory.OpenPart(package, text, true);
		entries = EntryCollection8.ReadEntryTable(reader);
		reader.ajhn();
	}

	internal void LoadDocument(Package package, string partName)
	{
		LoadEntryTable(package, partName);
		string text = ColorCodec.agsa(partName);
		TokenReader reader = StreamFactory.OpenPart(package, text, true);
		if (reader == null)
		{
			// A missing document part is not an error, and the view is left unchanged.
			return;
		}
		reader.ajic();
		reader.ajhq();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.ajii() == StringPool.Lookup(-187969886))
			{
				ReadSheetView(reader);
			}
			else
			{
				// Elements other than the one handled are skipped whole.
				reader.ajhx();
			}
		}
		reader.ajhn();
	}

	private void ReadSheetView(TokenReader reader)
	{
		// Settings go only to the view at the index btlp reports, not to every view.
		int index = workbook.bcvn().btlp();
		ViewSelection view = workbook.bcvn()[index];
		if (reader.ajif())
		{
			while (reader.ajie())
			{
				string text = reader.ajii();
				if (text == StringPool.Lookup(-187976529))
				{
					view.SetTemplate(reader.ajiq());
				}
				else if (text == StringPool.Lookup(-187950990))
				{
					view.SetEnabled(reader.ajhr(true));
				}
				else if (text == StringPool.Lookup(-187870036))
				{
					view.SetWidth(reader.ajhn(0.0));
				}
				else if (text == StringPool.Lookup(-187952098))
				{
					view.SetIndex(reader.ajho(1));
				}
				else if (text == StringPool.Lookup(-187748123))
				{
					view.SetVisible(reader.ajhr(false));
				}
			}
			reader.ajid();
		}
		if (reader.ajig())
		{
			reader.ajhx();
			return;
		}
		reader.ajhq();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.ajii() == StringPool.Lookup(-187958493))
			{
				// Only the file name of FullPath is used as the key, so entries in different
				// folders with the same name resolve to the same index. An unknown name leaves
				// biog unchanged.
				string fileName = Path.GetFileName(((FileEntry)entries[reader.ajho(StringPool.Lookup(-187707662), null)]).FullPath);
				object fileIndex = fileIndexes[fileName];
				if (fileIndex != null)
				{
					view.biog = (int)fileIndex;
				}
			}
			reader.ajhx();
		}
	}
}
