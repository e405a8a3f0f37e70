/*
 * Writes a manifest part that lists every entry in the name table as one element. Each element
 * carries the entry's name, directory and full path, plus its extension when present. Priority is
 * fixed at 99.
 */
using System.Diagnostics;
using System.IO;

internal sealed class ManifestWriter : ContentBase
{
	internal ManifestWriter(NameTable2 nameTableVar)
	{
		this.nameTable = nameTableVar;
	}

	internal override int Priority
	{
		get
		{
			return 99;
		}
	}

	internal override void WriteTo(ArchiveWriter archiveWriter)
	{
		// With an empty name table no part is created at all.
		if (this.nameTable.GetCount() == 0)
		{
			return;
		}
		MarkupWriter writer = StreamFactory.CreatePartWriter(this.PartName, archiveWriter, true);
		writer.WriteStartDocument(true);
		writer.WriteStartElement(StringPool.Lookup(-187698823));
		writer.WriteAttributeString(null, StringPool.Lookup(-187696177), null, StringPool.Lookup(-187698859));
		foreach (FileEntry entry in this.nameTable.Entries.Values)
		{
			ManifestWriter.WriteEntry(writer, entry);
		}
		writer.WriteEndElement();
		writer.WriteEndDocument();
		writer.Close();
	}

	internal static void WriteEntry(MarkupWriter writer, FileEntry entry)
	{
		writer.WriteStartElement(StringPool.Lookup(-187698920));
		writer.WriteAttribute(StringPool.Lookup(-187696273), entry.Name);
		writer.WriteAttribute(StringPool.Lookup(-187698699), entry.Directory);
		writer.WriteAttribute(StringPool.Lookup(-187695179), entry.FullPath);
		// The extension attribute is left out for null or empty values rather than written blank.
		if (!string.IsNullOrEmpty(entry.Extension))
		{
			writer.WriteAttribute(StringPool.Lookup(-187695147), entry.Extension);
		}
		writer.WriteEndElement();
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NameTable2 nameTable;
}
