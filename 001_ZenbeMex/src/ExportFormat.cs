/*
 * Picks an export writer by name: one string-table name yields TextExport, another yields
 * BinaryExport, and any other name throws InvalidOperationException that quotes it. CreateFrom
 * reads the name from settings with null as the default, then configures the new format from the
 * same settings.
 */
using System;
using System.IO;

internal abstract class ExportFormat
{
	internal static ExportFormat Create(string name)
	{
		if (!(name == StringTable.Get(1247319370)))
		{
			if (name != StringTable.Get(1247317834))
			{
				throw new InvalidOperationException(string.Format(StringTable.Get(1247314936), name));
			}
			return new BinaryExport();
		}
		return new TextExport();
	}

	internal static ExportFormat CreateFrom(BoolParser settings)
	{
		ExportFormat format = Create(settings.GetValue(StringTable.Get(1247319386), null));
		format.Configure(settings);
		return format;
	}

	internal abstract MemoryStream WriteToMemory(Stream stream);

	internal abstract void WriteTo(XmlDocumentWriter writer);

	protected abstract void Configure(BoolParser settings);
}
