/*
 * Writes one record through XmlDocumentWriter as a root element with five fixed attributes, then
 * child elements in a fixed order, then FinishDocument. Every element and attribute name comes
 * from a StringTable lookup. Most strings go through WriteElementIfNotEmpty. The last two dates go
 * through WriteDateField, which drops unset dates. Arguments are positional, so swapping two of
 * them moves data under another element name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ZenbeMex;

internal static class CertificateWriter
{
	public static void WriteCertificateInfo(XmlDocumentWriter writer, string value1, string value2, string value3, string value4, string rawText, string value5, string value6, DateTime date1, DateTime date2, DateTime date3, string value7, string value8, string value9, string value10)
	{
		writer.WriteRootStart(StringTable.cgza(1247107840));
		writer.WriteAttribute(StringTable.cgza(1247107816), StringTable.cgza(1247107801));
		writer.WriteAttribute(StringTable.cgza(1247107723), StringTable.cgza(1247107716));
		writer.WriteAttribute(StringTable.cgza(1247107677), StringTable.cgza(1247107649));
		writer.WriteAttribute(StringTable.cgza(1247107617), StringTable.cgza(1247107604));
		writer.WriteAttribute(StringTable.cgza(1247107561), StringTable.cgza(1247107545));
		writer.WriteElementIfNotEmpty(StringTable.cgza(1247107497), value1);
		writer.WriteElementIfNotEmpty(StringTable.cgza(1247107482), value2);
		writer.WriteElementIfNotEmpty(StringTable.cgza(1247107465), value3);
		writer.WriteElementIfNotEmpty(StringTable.cgza(1247107448), value4);
		// rawText is written escaped between explicit start and end tags, and only when
		// StringHelper.dwlf accepts it.
		if (StringHelper.dwlf(rawText))
		{
			writer.WriteStartElement(StringTable.cgza(1247107438));
			writer.WriteEscapedText(rawText);
			writer.WriteEndElement(StringTable.cgza(1247107438));
		}
		writer.WriteElementIfNotEmpty(StringTable.cgza(1247107409), value5);
		// value6 goes through WriteElement, not the IfNotEmpty helper used for the strings around
		// it.
		writer.WriteElement(StringTable.cgza(1247107385), value6);
		writer.WriteDateElement(StringTable.cgza(1247107375), date1);
		WriteDateField(writer, StringTable.cgza(1247107346), date2);
		WriteDateField(writer, StringTable.cgza(1247107340), date3);
		writer.WriteElementIfNotEmpty(StringTable.cgza(1247107325), value7);
		writer.WriteElementIfNotEmpty(StringTable.cgza(1247107299), value8);
		writer.WriteElementIfNotEmpty(StringTable.cgza(1247107284), value9);
		writer.WriteElementIfNotEmpty(StringTable.cgza(1247107258), value10);
		writer.FinishDocument();
	}

	public static void WriteDateField(XmlDocumentWriter writer, string name, DateTime date)
	{
		// default(DateTime) and DateTime.MinValue have Year 1, so an unset date writes nothing;
		// new DateTime() is skipped, while a date in year 2 or later writes the element.
		if (date.Year > 1)
		{
			writer.WriteStartElement(StringTable.cgza(1247107241) + name);
			writer.WriteAttribute(StringTable.cgza(1247107226), StringTable.cgza(1247107211));
			writer.Seek(FormatHelper.FormatDateLong(date));
			writer.EndElement();
		}
	}
}
