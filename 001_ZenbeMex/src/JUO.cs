/*
 * Writes the document's custom properties into a customXml part, adding one docCustomProperty
 * element for each property that XCk.u accepts. Each element carries a running nameId, the
 * property name and an objID, and then a typed value element. WriteValue picks that value element
 * from the property's type. Nothing is written when XCk.O rejects the property collection.
 */
using System;
using ZenbeMex;
using ZenbeMex.Properties;

internal static class JUO
{
	internal static void d(iUR context)
	{
		Document document = context.p();
		if (!XCk.O(document.CustomDocumentProperties))
		{
			// The method returns here before context.X is called, so a rejected collection
			// produces no customXml writer at all.
			return;
		}
		VCk writer = context.X("customXml", "customXml", context.V().g());
		writer.N();
		// nameId goes up only for accepted properties, so skipped ones leave no gap: three
		// accepted properties get 2, 3 and 4.
		int nameId = 2;
		foreach (DocumentProperty item in document.CustomDocumentProperties)
		{
			if (XCk.u(item))
			{
				writer.jpiFv("docCustomProperty");
				writer.jpiFY("uri", "http://schemas.microsoft.com/office/2006/customDocumentPropertyExtension");
				writer.jpiFY("nameId", bu.j(nameId));
				writer.jpiFY("name", item.Name);
				writer.O("objID", item.n());
				WriteValue(item, writer);
				writer.jpiFO();
				nameId++;
			}
		}
		writer.jpiFm();
	}

	private static void WriteValue(DocumentProperty property, kUR writer)
	{
		switch (property.Type)
		{
		case PropertyType.Boolean:
			writer.jpiFv("boolean");
			writer.jpiFb(property.ToBool() ? "true" : "false");
			writer.jpiFO();
			break;
		case PropertyType.Number:
			writer.jpiFv("decimal");
			writer.jpiFb(bu.j(property.ToInt()));
			writer.jpiFO();
			break;
		case PropertyType.Double:
			writer.jpiFv("double");
			writer.jpiFb(bu.A3(property.ToDouble()));
			writer.jpiFO();
			break;
		case PropertyType.String:
			writer.jpiFv("lpwstr");
			writer.e((string)property.Value);
			writer.jpiFO();
			break;
		case PropertyType.DateTime:
			writer.jpiFv("dateTime");
			writer.jpiFb(bu.e(property.ToDateTime()));
			writer.jpiFO();
			break;
		default:
			// Any other property type throws, which abandons the part while elements are still
			// open.
			throw new InvalidOperationException();
		}
	}
}
