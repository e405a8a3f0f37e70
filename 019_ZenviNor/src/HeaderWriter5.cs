/*
 * Writes a document header through an XmlEmitter. It starts the document, writes five fixed
 * attribute pairs taken from resource strings, then writes one element per metadata field, and
 * finally ends the document. Text fields go through WriteOptionalElement, except pages, which uses
 * WriteElementString. The first date uses the emitter's DateTime overload. The other two dates go
 * through WriteDateElement, which writes a prefixed element with one fixed attribute and the date
 * as invariant-formatted text.
 */
using System;

internal static class HeaderWriter5
{
	public static void WriteHeader(XmlEmitter writer, string subject, string title, string keywords, string comments, string author, string manager, string pages, DateTime firstDate, DateTime secondDate, DateTime thirdDate, string validation)
	{
		writer.StartDocument(ResourceStrings2.GetString(-922804473));
		writer.WriteAttribute(ResourceStrings2.GetString(-922804449), ResourceStrings2.GetString(-923386859));
		writer.WriteAttribute(ResourceStrings2.GetString(-922808096), ResourceStrings2.GetString(-923410334));
		writer.WriteAttribute(ResourceStrings2.GetString(-922808079), ResourceStrings2.GetString(-922808115));
		writer.WriteAttribute(ResourceStrings2.GetString(-922808147), ResourceStrings2.GetString(-922808136));
		writer.WriteAttribute(ResourceStrings2.GetString(-922808219), ResourceStrings2.GetString(-922808203));
		writer.WriteOptionalElement(ResourceStrings2.GetString(-923409951), subject);
		writer.WriteOptionalElement(ResourceStrings2.GetString(-923409971), title);
		writer.WriteOptionalElement(ResourceStrings2.GetString(-923410015), keywords);
		writer.WriteOptionalElement(ResourceStrings2.GetString(-922808283), comments);
		writer.WriteOptionalElement(ResourceStrings2.GetString(-923409934), author);
		writer.WriteOptionalElement(ResourceStrings2.GetString(-922808269), manager);
		// Unlike its neighbouring fields, pages goes through WriteElementString rather than
		// WriteOptionalElement.
		writer.WriteElementString(ResourceStrings2.GetString(-922808309), pages);
		writer.WriteOptionalElement(ResourceStrings2.GetString(-922808295), firstDate);
		WriteDateElement(writer, ResourceStrings2.GetString(-923526314), secondDate);
		WriteDateElement(writer, ResourceStrings2.GetString(-923526312), thirdDate);
		writer.WriteOptionalElement(ResourceStrings2.GetString(-922807820), validation);
		writer.EndDocument();
	}

	private static void WriteDateElement(XmlEmitter writer, string name, DateTime value)
	{
		// The check skips any date in year 1, such as default(DateTime) or DateTime.MinValue, so
		// an unset date writes nothing. A date in year 2, for example, is written.
		if (value.Year > 1)
		{
			// The element name is a resource-string prefix followed by the caller's name, so the
			// two calls above differ only by their suffix.
			writer.WriteStartElement(ResourceStrings2.GetString(-922807870) + name);
			writer.WriteAttribute(ResourceStrings2.GetString(-922807853), ResourceStrings2.GetString(-922807900));
			writer.WriteText(TextConversion.FormatDateInvariant(value));
			writer.WriteEndElement();
		}
	}
}
