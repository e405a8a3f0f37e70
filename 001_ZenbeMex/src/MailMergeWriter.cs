/*
 * Writes mail-merge settings through an ElementWriter as one element, with an inner Odso element
 * that holds one child per field map and one per recipient. Each one-argument bjzb call in these
 * methods is matched by a bjzi call at the end of the same method or loop pass, so the element
 * nesting follows the call nesting.
 */
using ZenbeMex.Settings;
using System.Text;
internal static class MailMergeWriter
{
	internal static void WriteMailMerge(MailMergeSettings settings, ElementWriter writer)
	{
		// A document that is not a merge document produces no output at all, not even an empty
		// element.
		if (settings.MainDocumentType == MailMergeMainDocumentType.NotAMergeDocument)
		{
			return;
		}
		writer.bjzb(StringTable.cgza(1247399987));
		WriteIfNotEmpty(StringTable.cgza(1247399968), settings.ConnectString, writer);
		WriteIfNotEmpty(StringTable.cgza(1247300363), settings.DataSource, writer);
		WriteIfNotEmpty(StringTable.cgza(1247300378), settings.Query, writer);
		WriteIfNotEmpty(StringTable.cgza(1247300351), settings.HeaderSource, writer);
		WriteIfNotEmpty(StringTable.cgza(1247300321), settings.AddressFieldName, writer);
		WriteIfNotEmpty(StringTable.cgza(1247300299), settings.MailSubject, writer);
		// These one-argument bjza calls take strings already converted by DocumentFormatConverter.
		// The main type and destination are written on every call that passes the early return,
		// while the data type is skipped when it is None.
		writer.bjza(DocumentFormatConverter.MailMergeMainTypeToString(settings.MainDocumentType));
		if (settings.DataType != MailMergeDataType.None)
		{
			writer.bjza(DocumentFormatConverter.MailMergeDataTypeToString(settings.DataType));
		}
		writer.bjza(DocumentFormatConverter.MailMergeDestinationToString(settings.Destination));
		// The remaining settings are written even when they hold default values. CheckErrors is
		// passed as its integer value.
		writer.bjza(StringTable.cgza(1247294233), settings.ActiveRecord);
		writer.bjza(StringTable.cgza(1247294217), (int)settings.CheckErrors);
		writer.bjza(StringTable.cgza(1247294355), settings.DoNotSupressBlankLines);
		writer.bjza(StringTable.cgza(1247294444), settings.LinkToQuery);
		writer.bjza(StringTable.cgza(1247294201), settings.MailAsAttachment);
		writer.bjza(StringTable.cgza(1247294185), settings.ViewMergedData);
		// A null Odso skips the inner element entirely.
		if (settings.Odso != null)
		{
			WriteOdso(settings.Odso, writer);
		}
		writer.bjzi();
	}

	private static void WriteOdso(Odso odso, ElementWriter writer)
	{
		writer.bjzb(StringTable.cgza(1247399946));
		WriteIfNotEmpty(StringTable.cgza(1247401978), odso.UdlConnectString, writer);
		WriteIfNotEmpty(StringTable.cgza(1247300226), odso.TableName, writer);
		WriteIfNotEmpty(StringTable.cgza(1247300215), odso.DataSource, writer);
		// Field maps are written before the delimiter and flags, and recipients after them, so
		// this call order fixes the child order in the output.
		WriteFieldMaps(odso.FieldMapDatas, writer);
		writer.bjza(StringTable.cgza(1247294175), (int)odso.ColumnDelimiter);
		writer.bjzc(StringTable.cgza(1247294135), odso.FirstRowContainsColumnNames);
		writer.bjza(StringTable.cgza(1247294145), (int)odso.DataSourceType);
		WriteRecipients(odso.RecipientDatas, writer);
		writer.bjzi();
	}

	private static void WriteRecipients(OdsoRecipientDataCollection recipients, ElementWriter writer)
	{
		foreach (OdsoRecipientData item in recipients)
		{
			writer.bjzb(StringTable.cgza(1247401967));
			writer.bjzc(StringTable.cgza(1247294089), item.Active);
			writer.bjza(StringTable.cgza(1247294077), item.Hash, 0);
			writer.bjza(StringTable.cgza(1247294117), item.Column, 0);
			byte[] uniqueTag = item.UniqueTag;
			if (uniqueTag != null)
			{
				// The UniqueTag bytes are decoded as UTF-16 little-endian text (Encoding.Unicode).
				// A null tag writes nothing, while an empty array writes an empty string.
				writer.bjzb(StringTable.cgza(1247300064), Encoding.Unicode.GetString(uniqueTag));
			}
			writer.bjzi();
		}
	}

	private static void WriteFieldMaps(OdsoFieldMapDataCollection fieldMaps, ElementWriter writer)
	{
		foreach (OdsoFieldMapData item in fieldMaps)
		{
			writer.bjzb(StringTable.cgza(1247401942));
			writer.bjzb(StringTable.cgza(1247300129), item.Name);
			writer.bjzb(StringTable.cgza(1247300119), item.MappedName);
			writer.bjzc(StringTable.cgza(1247293891), item.fipt());
			writer.bjza(DocumentFormatConverter.FieldMappingTypeToString(item.Type));
			writer.bjza(StringTable.cgza(1247293913), item.Column);
			writer.bjza(StringTable.cgza(1247293878), (int)item.fipu());
			writer.bjzi();
		}
	}

	/// <summary>
	/// Only the exact empty string is skipped. A null value is not equal to string.Empty, so it is
	/// passed on to the writer.
	/// </summary>
	private static void WriteIfNotEmpty(string name, string value, ElementWriter writer)
	{
		if (value != string.Empty)
		{
			writer.bjzb(name, value);
		}
	}
}
