/*
 * Reads and writes extraction templates as XML: a template root with version 1.0 and an optional
 * rectangleTolerance, wrapping an items element of barcode, field and table entries. WriteTemplate
 * sends each item to a writer for its type. ReadTemplate walks the stream with a DTD-validating
 * XmlReader and passes each start element to the matching reader, which returns null when a
 * required attribute is missing or does not parse. Each reader uses the same element and attribute
 * names as its writer, including which optional values may be absent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Templates;

internal static class TemplateSerializer
{
	/// <summary>
	/// Expects the layout WriteTemplate emits: XML declaration, a doctype named template, the
	/// template root with version 1.0, then items. Structural errors, and any ArgumentException or
	/// XmlException, surface as GalnoRasParserException.
	/// </summary>
	public static Template ReadTemplate(Stream stream)
	{
		Template result;
		try
		{
			// Whitespace is ignored so the indented output of WriteTemplate adds no whitespace
			// nodes between the elements the sequence checks below expect.
			XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
			xmlReaderSettings.IgnoreWhitespace = true;
			// DTD parsing and validation are on, with EmbeddedDtdResolver resolving the DTD named
			// in the doctype.
			xmlReaderSettings.DtdProcessing = DtdProcessing.Parse;
			xmlReaderSettings.XmlResolver = new EmbeddedDtdResolver();
			xmlReaderSettings.ValidationType = ValidationType.DTD;
			using (XmlReader xmlReader = XmlReader.Create(stream, xmlReaderSettings))
			{
				// The first node must be the XML declaration, named xml, and the second the
				// doctype named template; thanks to short-circuiting, a stream that ends early
				// also fails here.
				if (!xmlReader.Read() || xmlReader.Name != "xml" || !xmlReader.Read() || xmlReader.Name != "template" || xmlReader.NodeType != XmlNodeType.DocumentType)
				{
					throw new GalnoRasParserException("Invalid template format");
				}
				if (!xmlReader.Read() || xmlReader.Name != "template")
				{
					throw new GalnoRasParserException("Invalid template format");
				}
				// A root with no attributes, or with any version other than exactly 1.0, is
				// rejected.
				if (!xmlReader.HasAttributes || xmlReader.GetAttribute("version") != "1.0")
				{
					throw new GalnoRasParserException("The template version isn't supported");
				}
				TemplateOptions templateOptions = null;
				double templateTolerance;
				// A missing or unparsable tolerance leaves the options null; with the invariant
				// culture the decimal separator is a period whatever the machine's culture.
				if (double.TryParse(xmlReader.GetAttribute("rectangleTolerance"), NumberStyles.Any, CultureInfo.InvariantCulture, out templateTolerance))
				{
					templateOptions = new TemplateOptions(templateTolerance);
				}
				if (!xmlReader.Read() || xmlReader.Name != "items")
				{
					throw new GalnoRasParserException("Invalid template format");
				}
				List<TemplateItem> list = new List<TemplateItem>();
				// Reads to the end of the stream, and only start elements count, so end tags are
				// passed over. Any start element other than barcode, field or table, or one whose
				// reader returns null, rejects the whole template.
				while (xmlReader.Read())
				{
					if (xmlReader.IsStartElement())
					{
						TemplateItem item = null;
						if (xmlReader.Name == "barcode")
						{
							item = TemplateSerializer.ReadBarcode(xmlReader);
						}
						else if (xmlReader.Name == "field")
						{
							item = TemplateSerializer.ReadField(xmlReader);
						}
						else if (xmlReader.Name == "table")
						{
							item = TemplateSerializer.ReadTable(xmlReader);
						}
						if (item == null)
						{
							throw new GalnoRasParserException("Invalid template format");
						}
						list.Add(item);
					}
				}
				// Without a parsed tolerance, the Template constructor without options is used.
				result = ((templateOptions == null) ? new Template(list) : new Template(list, templateOptions));
			}
		}
		catch (ArgumentException)
		{
			throw new GalnoRasParserException("Invalid template format");
		}
		catch (XmlException)
		{
			throw new GalnoRasParserException("Invalid template format");
		}
		return result;
	}

	public static void WriteTemplate(Template template, Stream stream)
	{
		using (XmlWriter xmlWriter = XmlWriter.Create(stream, new XmlWriterSettings
		{
			Indent = true
		}))
		{
			xmlWriter.WriteStartDocument();
			// This doctype name is what the second check in ReadTemplate requires.
			xmlWriter.WriteDocType("template", null, "template.v1.dtd", null);
			xmlWriter.WriteStartElement("template");
			xmlWriter.WriteAttributeString("version", "1.0");
			// A tolerance of zero is not written, so it reads back as no options at all rather
			// than as a tolerance of 0.
			if (template.Options != null && template.Options.RectangleTolerance != 0.0)
			{
				xmlWriter.WriteAttributeString("rectangleTolerance", template.Options.RectangleTolerance.ToString(CultureInfo.InvariantCulture));
			}
			xmlWriter.WriteStartElement("items");
			// Items of any other TemplateItem type are skipped.
			foreach (TemplateItem templateItem in template)
			{
				if (templateItem is TemplateBarcode)
				{
					TemplateSerializer.WriteBarcode(xmlWriter, templateItem as TemplateBarcode);
				}
				else if (templateItem is TemplateField)
				{
					TemplateSerializer.WriteField(xmlWriter, templateItem as TemplateField);
				}
				else if (templateItem is TemplateTable)
				{
					TemplateSerializer.WriteTable(xmlWriter, templateItem as TemplateTable);
				}
			}
			// WriteEndDocument also closes the still-open items and template elements.
			xmlWriter.WriteEndDocument();
		}
	}

	/// <summary>
	/// Reads only attributes of the barcode element itself, so the reader stays on it. Name must be
	/// non-empty and both position and size must parse; pageIndex is optional.
	/// </summary>
	private static TemplateBarcode ReadBarcode(XmlReader reader)
	{
		if (reader.Name == "barcode" && reader.IsStartElement() && reader.HasAttributes)
		{
			string attribute = reader.GetAttribute("name");
			int? pageIndex = TemplateSerializer.ReadPageIndex(reader);
			Point point;
			Size size;
			if (!string.IsNullOrEmpty(attribute) && Point.TryParse(reader.GetAttribute("position"), out point) && Size.TryParse(reader.GetAttribute("size"), out size))
			{
				Rectangle rectangle = new Rectangle(point, size);
				return new TemplateBarcode(rectangle, attribute, pageIndex, false);
			}
		}
		return null;
	}

	/// <summary>
	/// Takes name and page index from the field element, then advances exactly one node to its
	/// child, whose name selects fixed, regex or link positioning. An empty field element, a child
	/// without attributes or an unknown child name gives null.
	/// </summary>
	private static TemplateField ReadField(XmlReader reader)
	{
		if (reader.Name == "field" && reader.IsStartElement() && reader.HasAttributes)
		{
			string attribute = reader.GetAttribute("name");
			int? pageIndex = TemplateSerializer.ReadPageIndex(reader);
			if (string.IsNullOrEmpty(attribute) || reader.IsEmptyElement || !reader.Read() || !reader.HasAttributes)
			{
				return null;
			}
			if (reader.Name == "fixed")
			{
				Point point;
				Size size;
				if (Point.TryParse(reader.GetAttribute("position"), out point) && Size.TryParse(reader.GetAttribute("size"), out size))
				{
					return new TemplateField(new TemplateFixedPosition(new Rectangle(point, size)), attribute, pageIndex, false);
				}
			}
			else if (reader.Name == "regex")
			{
				string expression = reader.GetAttribute("expression");
				if (!string.IsNullOrEmpty(expression))
				{
					bool matchCase;
					// matchCase counts only when it parses as true; a missing or invalid value
					// means false, which matches WriteField writing the attribute only when it is
					// true.
					return new TemplateField(new TemplateRegexPosition(expression, bool.TryParse(reader.GetAttribute("matchCase"), out matchCase) && matchCase), attribute, pageIndex, false);
				}
			}
			else if (reader.Name == "link")
			{
				string fieldName = reader.GetAttribute("fieldName");
				if (!string.IsNullOrEmpty(fieldName))
				{
					Size searchArea;
					TemplateLinkedPositionEdges edges;
					if (Size.TryParse(reader.GetAttribute("searchArea"), out searchArea) && TemplateLinkedPositionEdges.TryParse(reader.GetAttribute("edges"), out edges))
					{
						bool autoScale;
						// autoScale follows the same rule: only text that parses as true turns it
						// on.
						return new TemplateField(new TemplateLinkedPosition(fieldName, searchArea, edges, bool.TryParse(reader.GetAttribute("autoScale"), out autoScale) && autoScale, false), attribute, pageIndex, false);
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Like ReadField, it moves to the single child element: layout needs both separator lists,
	/// parameters needs position and size.
	/// </summary>
	private static TemplateTable ReadTable(XmlReader reader)
	{
		if (reader.Name == "table" && reader.IsStartElement() && reader.HasAttributes)
		{
			string attribute = reader.GetAttribute("name");
			int? pageIndex = TemplateSerializer.ReadPageIndex(reader);
			if (string.IsNullOrEmpty(attribute) || reader.IsEmptyElement || !reader.Read() || !reader.HasAttributes)
			{
				return null;
			}
			if (reader.Name == "layout")
			{
				IList<double> list = AreaFilter.bmur(reader.GetAttribute("verticalSeparators"));
				IList<double> list2 = AreaFilter.bmur(reader.GetAttribute("horizontalSeparators"));
				// If either separator list comes back null from AreaFilter.bmur, the table is
				// rejected.
				if (list != null && list2 != null)
				{
					return new TemplateTable(new TemplateTableLayout(list, list2), attribute, pageIndex, false);
				}
			}
			else if (reader.Name == "parameters")
			{
				// Here the vertical separators are passed on without a null check, unlike in the
				// layout branch.
				IList<double> list3 = AreaFilter.bmur(reader.GetAttribute("verticalSeparators"));
				Point point;
				Size size;
				if (Point.TryParse(reader.GetAttribute("position"), out point) && Size.TryParse(reader.GetAttribute("size"), out size))
				{
					Rectangle rectangle = new Rectangle(point, size);
					IList<double> list4 = list3;
					bool value;
					// Each optional setting becomes null when it is absent or does not parse; for
					// example, minRowCount="abc" gives null rather than an error.
					bool? hasMergedCells = (!bool.TryParse(reader.GetAttribute("hasMergedCells"), out value)) ? null : new bool?(value);
					int value2;
					int? minRowCount = (!int.TryParse(reader.GetAttribute("minRowCount"), out value2)) ? null : new int?(value2);
					int value3;
					int? minColumnCount = (!int.TryParse(reader.GetAttribute("minColumnCount"), out value3)) ? null : new int?(value3);
					int value4;
					int? minVerticalSpace = (!int.TryParse(reader.GetAttribute("minVerticalSpace"), out value4)) ? null : new int?(value4);
					return new TemplateTable(new TemplateTableParameters(rectangle, list4, hasMergedCells, minRowCount, minColumnCount, minVerticalSpace), attribute, pageIndex, false);
				}
			}
		}
		return null;
	}

	/// <summary>
	/// GetAttribute gives null for a missing attribute, and int.TryParse rejects null, so absent
	/// and malformed page indexes both read as null.
	/// </summary>
	private static int? ReadPageIndex(XmlReader reader)
	{
		int value;
		if (!int.TryParse(reader.GetAttribute("pageIndex"), out value))
		{
			return null;
		}
		return new int?(value);
	}

	private static void WriteBarcode(XmlWriter writer, TemplateBarcode barcode)
	{
		writer.WriteStartElement("barcode");
		writer.WriteAttributeString("name", barcode.Name);
		int? pageIndex = barcode.PageIndex;
		if (pageIndex != null)
		{
			// Written only when set, matching ReadPageIndex returning null for an absent
			// attribute.
			writer.WriteAttributeString("pageIndex", pageIndex.ToString());
		}
		writer.WriteAttributeString("position", barcode.Rectangle.Position.ToString());
		writer.WriteAttributeString("size", barcode.Rectangle.Size.ToString());
		writer.WriteEndElement();
	}

	private static void WriteField(XmlWriter writer, TemplateField field)
	{
		writer.WriteStartElement("field");
		writer.WriteAttributeString("name", field.Name);
		int? pageIndex = field.PageIndex;
		if (pageIndex != null)
		{
			writer.WriteAttributeString("pageIndex", pageIndex.ToString());
		}
		if (field.Position is TemplateFixedPosition)
		{
			TemplateFixedPosition templateFixedPosition = field.Position as TemplateFixedPosition;
			writer.WriteStartElement("fixed");
			writer.WriteAttributeString("position", templateFixedPosition.Rectangle.Position.ToString());
			writer.WriteAttributeString("size", templateFixedPosition.Rectangle.Size.ToString());
			writer.WriteEndElement();
		}
		else if (field.Position is TemplateRegexPosition)
		{
			TemplateRegexPosition templateRegexPosition = field.Position as TemplateRegexPosition;
			writer.WriteStartElement("regex");
			writer.WriteAttributeString("expression", templateRegexPosition.Expression);
			if (templateRegexPosition.MatchCase)
			{
				// bool.ToString gives True, which bool.TryParse accepts when reading back because
				// it ignores case.
				writer.WriteAttributeString("matchCase", templateRegexPosition.MatchCase.ToString());
			}
			writer.WriteEndElement();
		}
		else if (field.Position is TemplateLinkedPosition)
		{
			TemplateLinkedPosition templateLinkedPosition = field.Position as TemplateLinkedPosition;
			writer.WriteStartElement("link");
			writer.WriteAttributeString("fieldName", templateLinkedPosition.LinkedFieldName);
			writer.WriteAttributeString("searchArea", templateLinkedPosition.SearchArea.ToString());
			writer.WriteAttributeString("edges", templateLinkedPosition.Edges.ToString());
			if (templateLinkedPosition.AutoScale)
			{
				writer.WriteAttributeString("autoScale", templateLinkedPosition.AutoScale.ToString());
			}
			writer.WriteEndElement();
		}
		writer.WriteEndElement();
	}

	/// <summary>
	/// When both are set, layout wins over parameters; with neither, the table element gets no
	/// child.
	/// </summary>
	private static void WriteTable(XmlWriter writer, TemplateTable table)
	{
		writer.WriteStartElement("table");
		writer.WriteAttributeString("name", table.Name);
		int? pageIndex = table.PageIndex;
		if (pageIndex != null)
		{
			writer.WriteAttributeString("pageIndex", pageIndex.ToString());
		}
		if (table.Layout != null)
		{
			writer.WriteStartElement("layout");
			writer.WriteAttributeString("verticalSeparators", AreaFilter.bmuq(table.Layout.VerticalSeparators));
			writer.WriteAttributeString("horizontalSeparators", AreaFilter.bmuq(table.Layout.HorizontalSeparators));
			writer.WriteEndElement();
		}
		else if (table.Parameters != null)
		{
			writer.WriteStartElement("parameters");
			writer.WriteAttributeString("position", table.Parameters.Rectangle.Position.ToString());
			writer.WriteAttributeString("size", table.Parameters.Rectangle.Size.ToString());
			// Vertical separators are written only when bmuq yields non-empty text.
			string text = AreaFilter.bmuq(table.Parameters.VerticalSeparators);
			if (!string.IsNullOrEmpty(text))
			{
				writer.WriteAttributeString("verticalSeparators", text);
			}
			if (table.Parameters.HasMergedCells != null)
			{
				writer.WriteAttributeString("hasMergedCells", table.Parameters.HasMergedCells.ToString());
			}
			// pageIndex is reused here as a scratch variable to test each nullable count; the
			// written value comes from reading the property again.
			pageIndex = table.Parameters.MinRowCount;
			if (pageIndex != null)
			{
				writer.WriteAttributeString("minRowCount", table.Parameters.MinRowCount.ToString());
			}
			pageIndex = table.Parameters.MinColumnCount;
			if (pageIndex != null)
			{
				writer.WriteAttributeString("minColumnCount", table.Parameters.MinColumnCount.ToString());
			}
			pageIndex = table.Parameters.MinVerticalSpace;
			if (pageIndex != null)
			{
				writer.WriteAttributeString("minVerticalSpace", table.Parameters.MinVerticalSpace.ToString());
			}
			writer.WriteEndElement();
		}
		writer.WriteEndElement();
	}
}
