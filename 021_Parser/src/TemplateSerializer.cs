/*
 * Converts a Template to and from XML. ReadTemplate moves an XmlReader forward through a fixed
 * prologue: a first node, then a document type and root element that share one name, then a
 * required root attribute value, then a container element. After that it hands each start element
 * to ReadBarcode, ReadField or ReadTable according to its name. WriteTemplate emits the same shape
 * through WriteBarcode, WriteField and WriteTable, and both sides take element and attribute names
 * from the same ResourceStrings.azv keys. An item that cannot be read ends the whole read with a
 * GalnoRasParserException; it is not skipped.
 */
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
    /// Reads strictly in document order, and each check looks only at the node the reader was just
    /// moved to. An extra node between the prologue parts, such as a comment, therefore makes the
    /// read fail.
    /// </summary>
    public static Template ReadTemplate(Stream stream)
    {
        try
        {
            // Whitespace nodes are dropped so that each Read in the prologue lands on a node that
            // matters. The DTD is parsed and validated, and external resources go through
            // SilentXmlResolver.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            settings.DtdProcessing = DtdProcessing.Parse;
            settings.XmlResolver = new SilentXmlResolver();
            settings.ValidationType = ValidationType.DTD;

            using (XmlReader reader = XmlReader.Create(stream, settings))
            {
                // The second node must be a DocumentType whose name is the same key as the root
                // element checked next, which matches the DOCTYPE and root that WriteTemplate
                // writes.
                if (!reader.Read() || reader.Name != ResourceStrings.azv(844102965) || !reader.Read() || reader.Name != ResourceStrings.azv(844072816) || reader.NodeType != XmlNodeType.DocumentType)
                {
                    throw new GalnoRasParserException(ResourceStrings.azv(844074159));
                }

                if (!reader.Read() || reader.Name != ResourceStrings.azv(844072816))
                {
                    throw new GalnoRasParserException(ResourceStrings.azv(844074159));
                }

                // The root must carry this attribute with exactly this value. WriteTemplate always
                // writes the same pair, so its own output passes this check.
                if (!reader.HasAttributes || reader.GetAttribute(ResourceStrings.azv(844084045)) != ResourceStrings.azv(844084083))
                {
                    throw new GalnoRasParserException(ResourceStrings.azv(844084069));
                }

                // Tolerance is optional. A missing or unparsable attribute leaves options null,
                // and the return then uses the constructor without options. With NumberStyles.Any
                // and the invariant culture, "0.5" gives 0.5, while "1,5" gives 15 because the
                // comma is read as a thousands separator.
                TemplateOptions options = null;
                double tolerance;
                if (double.TryParse(reader.GetAttribute(ResourceStrings.azv(844083982)), NumberStyles.Any, CultureInfo.InvariantCulture, out tolerance))
                {
                    options = new TemplateOptions(tolerance);
                }

                // The node right after the root must be the container element; items are read only
                // after it.
                if (!reader.Read() || reader.Name != ResourceStrings.azv(844084001))
                {
                    throw new GalnoRasParserException(ResourceStrings.azv(844074159));
                }

                List<TemplateItem> items = new List<TemplateItem>();
                // The loop runs to the end of the document, not just to the container's end tag.
                // End tags and other non-start nodes are skipped, and every start element reached
                // here must be one of the three item kinds.
                while (reader.Read())
                {
                    if (!reader.IsStartElement())
                    {
                        continue;
                    }

                    TemplateItem item = null;
                    string elementName = reader.Name;
                    if (elementName == ResourceStrings.azv(844084181))
                    {
                        item = ReadBarcode(reader);
                    }
                    else if (elementName == ResourceStrings.azv(844096697))
                    {
                        // ReadField and ReadTable move the reader onto their position or shape
                        // child. The next Read here continues past that child, so the child is not
                        // taken for an item.
                        item = ReadField(reader);
                    }
                    else if (elementName == ResourceStrings.azv(844076943))
                    {
                        item = ReadTable(reader);
                    }

                    // A name matching none of the three kinds leaves item null, and so does a
                    // matching element whose attributes fail to parse. Both cases end the read
                    // with the same message.
                    if (item == null)
                    {
                        throw new GalnoRasParserException(ResourceStrings.azv(844074159));
                    }

                    items.Add(item);
                }

                return options == null ? new Template(items) : new Template(items, options);
            }
        }
        catch (System.ArgumentException)
        {
            throw new GalnoRasParserException(ResourceStrings.azv(844074159));
        }
        catch (XmlException)
        {
            throw new GalnoRasParserException(ResourceStrings.azv(844074159));
        }
    }

    /// <summary>
    /// Writes the prologue that ReadTemplate checks: a DOCTYPE and root of one name, the fixed root
    /// attribute, an optional tolerance attribute, and then a container with one element per item.
    /// </summary>
    public static void WriteTemplate(Template template, Stream stream)
    {
        using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true }))
        {
            // The XML declaration comes first, so the DOCTYPE becomes the second node, as the
            // reader expects.
            writer.WriteStartDocument();
            writer.WriteDocType(ResourceStrings.azv(844072816), null, ResourceStrings.azv(844074133), null);
            writer.WriteStartElement(ResourceStrings.azv(844072816));
            writer.WriteAttributeString(ResourceStrings.azv(844084045), ResourceStrings.azv(844084083));

            // A zero tolerance is not written, so reading the file back gives no options at all
            // rather than options holding 0. A null Options gives the same result.
            if (template.Options != null && template.Options.RectangleTolerance != 0d)
            {
                writer.WriteAttributeString(ResourceStrings.azv(844083982), template.Options.RectangleTolerance.ToString(CultureInfo.InvariantCulture));
            }

            writer.WriteStartElement(ResourceStrings.azv(844084001));

            // An item whose type is none of the three checked here produces no element.
            foreach (TemplateItem item in template)
            {
                if (item is TemplateBarcode)
                {
                    WriteBarcode(writer, item as TemplateBarcode);
                }
                else if (item is TemplateField)
                {
                    WriteField(writer, item as TemplateField);
                }
                else if (item is TemplateTable)
                {
                    WriteTable(writer, item as TemplateTable);
                }
            }

            // WriteEndDocument closes the container and root elements that are still open, so no
            // explicit end calls are needed for them.
            writer.WriteEndDocument();
        }
    }

    /// <summary>
    /// Returns null unless the reader is on a start element with the expected name and attributes,
    /// the name attribute is non-empty, and both position and size parse. It reads attributes only
    /// and does not move the reader, so any child element would be met by ReadTemplate's loop as if
    /// it were an item.
    /// </summary>
    private static TemplateBarcode ReadBarcode(XmlReader reader)
    {
        if (reader.Name == ResourceStrings.azv(844084181) && reader.IsStartElement() && reader.HasAttributes)
        {
            double? pageWidth = ReadPageWidth(reader);
            string name = reader.GetAttribute(ResourceStrings.azv(844101889));
            if (!string.IsNullOrEmpty(name))
            {
                Point position;
                Size size;
                if (Point.TryParse(reader.GetAttribute(ResourceStrings.azv(844084187)), out position) && Size.TryParse(reader.GetAttribute(ResourceStrings.azv(844096628)), out size))
                {
                    return new TemplateBarcode(new Rectangle(position, size), name, pageWidth, false);
                }
            }
        }

        return null;
    }

    /// <summary>
    /// A field is an element with its own attributes plus one child element that gives its
    /// position, in fixed-rectangle, regex or linked form. Any failure along the way returns null.
    /// </summary>
    private static TemplateField ReadField(XmlReader reader)
    {
        if (reader.Name == ResourceStrings.azv(844096697) && reader.IsStartElement() && reader.HasAttributes)
        {
            // All of the field's own attributes are read before moving on. GetAttribute reads the
            // current node, and the Read below leaves the field element.
            double? pageWidth = ReadPageWidth(reader);
            string name = reader.GetAttribute(ResourceStrings.azv(844101889));
            bool isHidden = ReadIsHidden(reader);
            string value = ReadValue(reader);

            // A self-closing field element has no position child and is rejected. So is a next
            // node without attributes, such as text or an end tag.
            if (string.IsNullOrEmpty(name) || reader.IsEmptyElement || !reader.Read() || !reader.HasAttributes)
            {
                return null;
            }

            if (reader.Name == ResourceStrings.azv(844084168))
            {
                Point position;
                Size size;
                if (Point.TryParse(reader.GetAttribute(ResourceStrings.azv(844084187)), out position) && Size.TryParse(reader.GetAttribute(ResourceStrings.azv(844096628)), out size))
                {
                    return new TemplateField(new TemplateFixedPosition(new Rectangle(position, size)), name, pageWidth, false) { IsHidden = isHidden, Value = value };
                }
            }
            else if (reader.Name == ResourceStrings.azv(844084220))
            {
                string expression = reader.GetAttribute(ResourceStrings.azv(844084192));
                if (!string.IsNullOrEmpty(expression))
                {
                    // matchCase falls back to false when the attribute is absent or is not a form
                    // bool.TryParse accepts, such as "True" or "false".
                    bool matchCase;
                    // The regex and linked branches set IsHidden and Value as the fixed branch does,
                    // so those attributes are kept for every position type.
                    return new TemplateField(new TemplateRegexPosition(expression, bool.TryParse(reader.GetAttribute(ResourceStrings.azv(844084115)), out matchCase) ? matchCase : false), name, pageWidth, false) { IsHidden = isHidden, Value = value };
                }
            }
            else if (reader.Name == ResourceStrings.azv(844072524))
            {
                string linkedFieldName = reader.GetAttribute(ResourceStrings.azv(844095668));
                Size searchArea;
                TemplateLinkedPositionEdges edges;
                // All three attributes are required: the linked field name, the search area size
                // and the edges value. If any is missing or fails to parse, the field is rejected.
                if (!string.IsNullOrEmpty(linkedFieldName) && Size.TryParse(reader.GetAttribute(ResourceStrings.azv(844084099)), out searchArea) && TemplateLinkedPositionEdges.TryParse(reader.GetAttribute(ResourceStrings.azv(844084146)), out edges))
                {
                    // autoScale defaults to false in the same way matchCase does.
                    bool autoScale;
                    return new TemplateField(new TemplateLinkedPosition(linkedFieldName, searchArea, edges, bool.TryParse(reader.GetAttribute(ResourceStrings.azv(844084134)), out autoScale) ? autoScale : false, false), name, pageWidth, false) { IsHidden = isHidden, Value = value };
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Like ReadField, a table takes its name and page width from its own attributes and its shape
    /// from one child element. That child holds either two separator lists or a rectangle with
    /// optional hints.
    /// </summary>
    private static TemplateTable ReadTable(XmlReader reader)
    {
        if (reader.Name == ResourceStrings.azv(844076943) && reader.IsStartElement() && reader.HasAttributes)
        {
            double? pageWidth = ReadPageWidth(reader);
            string name = reader.GetAttribute(ResourceStrings.azv(844101889));
            if (string.IsNullOrEmpty(name) || reader.IsEmptyElement || !reader.Read() || !reader.HasAttributes)
            {
                return null;
            }

            if (reader.Name == ResourceStrings.azv(844083798))
            {
                IList<double> verticalSeparators = DocumentUtilities.ParseDoubles(reader.GetAttribute(ResourceStrings.azv(844083781)));
                IList<double> horizontalSeparators = DocumentUtilities.ParseDoubles(reader.GetAttribute(ResourceStrings.azv(844083836)));
                // Both lists must come back from ParseDoubles as non-null; no further checks are
                // made here.
                if (verticalSeparators != null && horizontalSeparators != null)
                {
                    return new TemplateTable(new TemplateTableLayout(verticalSeparators, horizontalSeparators), name, pageWidth, false);
                }
            }
            else if (reader.Name == ResourceStrings.azv(844092173))
            {
                // Here vertical separators are optional and are passed on even when null. This
                // matches WriteTable, which leaves the attribute out when its string is empty.
                IList<double> verticalSeparators = DocumentUtilities.ParseDoubles(reader.GetAttribute(ResourceStrings.azv(844083781)));
                Point position;
                Size size;
                if (Point.TryParse(reader.GetAttribute(ResourceStrings.azv(844084187)), out position) && Size.TryParse(reader.GetAttribute(ResourceStrings.azv(844096628)), out size))
                {
                    Rectangle rectangle = new Rectangle(position, size);

                    bool mergedCells;
                    bool? hasMergedCells = bool.TryParse(reader.GetAttribute(ResourceStrings.azv(844083729)), out mergedCells) ? mergedCells : (bool?)null;

                    // Each hint stays null when its attribute is absent or fails to parse. With
                    // NumberStyles.Any, "1,000" gives 1000 and "5.0" gives 5, but "5.5" fails and
                    // gives null because an int cannot hold the fraction.
                    int rowCount;
                    int? minRowCount = int.TryParse(reader.GetAttribute(ResourceStrings.azv(844083724)), NumberStyles.Any, CultureInfo.InvariantCulture, out rowCount) ? rowCount : (int?)null;

                    int columnCount;
                    int? minColumnCount = int.TryParse(reader.GetAttribute(ResourceStrings.azv(844083774)), NumberStyles.Any, CultureInfo.InvariantCulture, out columnCount) ? columnCount : (int?)null;

                    int verticalSpace;
                    int? minVerticalSpace = int.TryParse(reader.GetAttribute(ResourceStrings.azv(844083925)), NumberStyles.Any, CultureInfo.InvariantCulture, out verticalSpace) ? verticalSpace : (int?)null;

                    return new TemplateTable(new TemplateTableParameters(rectangle, verticalSeparators, hasMergedCells, minRowCount, minColumnCount, minVerticalSpace), name, pageWidth, false);
                }
            }
        }

        return null;
    }

    /// <summary>
    /// A missing or unparsable page width gives null rather than an error, so the attribute is
    /// optional on all three item kinds.
    /// </summary>
    private static double? ReadPageWidth(XmlReader reader)
    {
        double pageWidth;
        if (double.TryParse(reader.GetAttribute(ResourceStrings.azv(844083906)), NumberStyles.Any, CultureInfo.InvariantCulture, out pageWidth))
        {
            return pageWidth;
        }

        return null;
    }

    /// <summary>
    /// Absent or unparsable means not hidden. WriteField emits this attribute only for hidden
    /// fields, so both cases round-trip.
    /// </summary>
    private static bool ReadIsHidden(XmlReader reader)
    {
        bool isHidden;
        if (bool.TryParse(reader.GetAttribute(ResourceStrings.azv(844083954)), out isHidden))
        {
            return isHidden;
        }

        return false;
    }

    /// <summary>
    /// Can return null, which the field keeps as its Value. WriteField writes the attribute only
    /// for a non-null Value, so null round-trips as a missing attribute.
    /// </summary>
    private static string ReadValue(XmlReader reader)
    {
        return reader.GetAttribute(ResourceStrings.azv(844094006));
    }

    /// <summary>
    /// Writes attributes only, which matches ReadBarcode reading no children. Position and size use
    /// their own ToString forms, which the reader hands to Point.TryParse and Size.TryParse.
    /// </summary>
    private static void WriteBarcode(XmlWriter writer, TemplateBarcode barcode)
    {
        writer.WriteStartElement(ResourceStrings.azv(844084181));
        writer.WriteAttributeString(ResourceStrings.azv(844101889), barcode.Name);
        // The invariant culture keeps the decimal separator as ".", which the reader's invariant
        // parse expects whatever the current culture is.
        if (barcode.PageWidth.HasValue)
        {
            writer.WriteAttributeString(ResourceStrings.azv(844083906), barcode.PageWidth.Value.ToString(CultureInfo.InvariantCulture));
        }

        writer.WriteAttributeString(ResourceStrings.azv(844084187), barcode.Rectangle.Position.ToString());
        writer.WriteAttributeString(ResourceStrings.azv(844096628), barcode.Rectangle.Size.ToString());
        writer.WriteEndElement();
    }

    /// <summary>
    /// Every attribute of the field element is written before its position child, because XmlWriter
    /// accepts attributes only while the start tag is still open.
    /// </summary>
    private static void WriteField(XmlWriter writer, TemplateField field)
    {
        writer.WriteStartElement(ResourceStrings.azv(844096697));
        writer.WriteAttributeString(ResourceStrings.azv(844101889), field.Name);
        if (field.IsHidden)
        {
            // Written only when true, so a visible field has no attribute and ReadIsHidden's
            // default of false applies.
            writer.WriteAttributeString(ResourceStrings.azv(844083954), ResourceStrings.azv(844083937));
        }

        if (field.Value != null)
        {
            writer.WriteAttributeString(ResourceStrings.azv(844094006), field.Value);
        }

        if (field.PageWidth.HasValue)
        {
            writer.WriteAttributeString(ResourceStrings.azv(844083906), field.PageWidth.Value.ToString(CultureInfo.InvariantCulture));
        }

        if (field.Position is TemplateFixedPosition)
        {
            TemplateFixedPosition fixedPosition = field.Position as TemplateFixedPosition;
            writer.WriteStartElement(ResourceStrings.azv(844084168));
            writer.WriteAttributeString(ResourceStrings.azv(844084187), fixedPosition.Rectangle.Position.ToString());
            writer.WriteAttributeString(ResourceStrings.azv(844096628), fixedPosition.Rectangle.Size.ToString());
            writer.WriteEndElement();
        }
        else if (field.Position is TemplateRegexPosition)
        {
            TemplateRegexPosition regexPosition = field.Position as TemplateRegexPosition;
            writer.WriteStartElement(ResourceStrings.azv(844084220));
            writer.WriteAttributeString(ResourceStrings.azv(844084192), regexPosition.Expression);
            // Written only when true. bool.ToString gives "True", which the reader's bool.TryParse
            // accepts, and a missing attribute reads back as false.
            if (regexPosition.MatchCase)
            {
                writer.WriteAttributeString(ResourceStrings.azv(844084115), regexPosition.MatchCase.ToString());
            }

            writer.WriteEndElement();
        }
        else if (field.Position is TemplateLinkedPosition)
        {
            TemplateLinkedPosition linkedPosition = field.Position as TemplateLinkedPosition;
            writer.WriteStartElement(ResourceStrings.azv(844072524));
            writer.WriteAttributeString(ResourceStrings.azv(844095668), linkedPosition.LinkedFieldName);
            writer.WriteAttributeString(ResourceStrings.azv(844084099), linkedPosition.SearchArea.ToString());
            writer.WriteAttributeString(ResourceStrings.azv(844084146), linkedPosition.Edges.ToString());
            // Same rule as MatchCase: only a true AutoScale is written, and absence reads back as
            // false.
            if (linkedPosition.AutoScale)
            {
                writer.WriteAttributeString(ResourceStrings.azv(844084134), linkedPosition.AutoScale.ToString());
            }

            writer.WriteEndElement();
        }

        // Closes the field element after its position child, so the child is nested inside it as
        // ReadField expects.
        writer.WriteEndElement();
    }

    /// <summary>
    /// Layout is checked first, so it is the one written when both Layout and Parameters are set.
    /// Each branch writes the attributes that the matching ReadTable branch parses.
    /// </summary>
    private static void WriteTable(XmlWriter writer, TemplateTable table)
    {
        writer.WriteStartElement(ResourceStrings.azv(844076943));
        writer.WriteAttributeString(ResourceStrings.azv(844101889), table.Name);
        if (table.PageWidth.HasValue)
        {
            writer.WriteAttributeString(ResourceStrings.azv(844083906), table.PageWidth.Value.ToString(CultureInfo.InvariantCulture));
        }

        if (table.Layout != null)
        {
            writer.WriteStartElement(ResourceStrings.azv(844083798));
            // DocumentUtilities.GetBoundingRectangle turns each separator list into the attribute
            // string that ReadTable later passes to ParseDoubles.
            writer.WriteAttributeString(ResourceStrings.azv(844083781), DocumentUtilities.GetBoundingRectangle((IEnumerable<double>)table.Layout.VerticalSeparators));
            writer.WriteAttributeString(ResourceStrings.azv(844083836), DocumentUtilities.GetBoundingRectangle((IEnumerable<double>)table.Layout.HorizontalSeparators));
            writer.WriteEndElement();
        }
        else if (table.Parameters != null)
        {
            writer.WriteStartElement(ResourceStrings.azv(844092173));
            writer.WriteAttributeString(ResourceStrings.azv(844084187), table.Parameters.Rectangle.Position.ToString());
            writer.WriteAttributeString(ResourceStrings.azv(844096628), table.Parameters.Rectangle.Size.ToString());

            // Vertical separators are optional for this form, so an empty string leaves the
            // attribute out and ReadTable receives no value for it.
            string verticalSeparators = DocumentUtilities.GetBoundingRectangle((IEnumerable<double>)table.Parameters.VerticalSeparators);
            if (!string.IsNullOrEmpty(verticalSeparators))
            {
                writer.WriteAttributeString(ResourceStrings.azv(844083781), verticalSeparators);
            }

            // Each optional hint is written only when it has a value, so a null hint reads back as
            // null from the missing attribute.
            if (table.Parameters.HasMergedCells.HasValue)
            {
                writer.WriteAttributeString(ResourceStrings.azv(844083729), table.Parameters.HasMergedCells.ToString());
            }

            if (table.Parameters.MinRowCount.HasValue)
            {
                writer.WriteAttributeString(ResourceStrings.azv(844083724), table.Parameters.MinRowCount.ToString());
            }

            if (table.Parameters.MinColumnCount.HasValue)
            {
                writer.WriteAttributeString(ResourceStrings.azv(844083774), table.Parameters.MinColumnCount.ToString());
            }

            if (table.Parameters.MinVerticalSpace.HasValue)
            {
                writer.WriteAttributeString(ResourceStrings.azv(844083925), table.Parameters.MinVerticalSpace.ToString());
            }

            writer.WriteEndElement();
        }

        // Closes the table element after its layout or parameters child.
        writer.WriteEndElement();
    }
}
