/*
 * Reads one style element from the document reader and builds a NamedStyle object from it. A type
 * attribute first picks which NamedStyle subclass to create, and unsupported types end the import
 * with a warning. The element's attributes are then read, and then its child elements, each child
 * dispatched by name to an importer for the matching style subclass. Attributes must be read
 * before the children because ReadAttributes moves the reader back onto the element itself. The
 * finished style is then passed, with the flag, to the object returned by context.eofb().
 */
using System;
using ZenbeMex;

internal static class ElementImporter
{
    internal static void ImportDocumentContent(DocumentContext9 context, bool flag)
    {
        PathDataStream reader = context.eofa();
        string elementName = reader.GetLocalName();
        // The same attribute key is read again in ReadAttributes, where its value is passed to
        // cusv.
        NamedStyle style = CreateStyle(context, ((XmlReaderWrapper)reader).GetAttribute(StringTable2.Lookup(-2076404349), null));
        // CreateStyle returns null only for the two style types it reports as data loss; nothing
        // further is read for those.
        if (style == null)
        {
            return;
        }

        ReadAttributes(context, elementName, style);
        ReadChildElements(context, elementName, style);
        // This runs only after both attributes and children have filled the style, so the receiver
        // gets a complete object.
        context.eofb().bfvb(style, context.eoew(), flag);
    }

    /// <summary>
    /// Loops as long as bcub reports another child inside elementName. When a child's name matches
    /// but the style is not the subclass that child needs, no importer is called for it.
    /// </summary>
    private static void ReadChildElements(DocumentContext9 context, string elementName, NamedStyle style)
    {
        PathDataStream reader = context.eofa();
        while (reader.bcub(elementName))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076310438))
            {
                FormattingReader.ApplyFormatting(context, style as TextBoxSettings);
            }
            else if (name == StringTable2.Lookup(-2076584080))
            {
                ParagraphStyleInfo paragraph = style as ParagraphStyleInfo;
                if (paragraph != null)
                {
                    ParagraphReader2.ReadParagraph(context, paragraph);
                }
            }
            else if (name == StringTable2.Lookup(-2076587294))
            {
                xcw section = style as xcw;
                if (section != null)
                {
                    fke.bher(context, section);
                }
            }
            else if (name == StringTable2.Lookup(-2076589633))
            {
                TableSink table = style as TableSink;
                if (table != null)
                {
                    FormattingImporter.ImportTableProperties(context, table);
                }
            }
            else if (name == StringTable2.Lookup(-2076589664))
            {
                RunSink run = style as RunSink;
                if (run != null)
                {
                    FormattingImporter.ImportStyleFlags(context, run);
                }
            }
            else if (name == StringTable2.Lookup(-2076589678))
            {
                RowSink row = style as RowSink;
                if (row != null)
                {
                    FormattingImporter.ImportRowProperties(context, row);
                }
            }
            else if (name == StringTable2.Lookup(-2076589588))
            {
                CellSink cell = style as CellSink;
                if (cell != null)
                {
                    FormattingImporter.ImportCellProperties(context, cell);
                }
            }
            else if (name == StringTable2.Lookup(-2076302852))
            {
                // The same child name means shape properties for an ElementWrapper but a drop cap
                // for a ParagraphStyleInfo.
                if (style is ElementWrapper)
                {
                    ShapePropertyImporter.ImportShape(context, (ElementWrapper)style);
                }
                else if (style is ParagraphStyleInfo)
                {
                    ParagraphReader2.ReadDropCap(context, (ParagraphStyleInfo)style);
                }
            }
            else if (name == StringTable2.Lookup(-2076309087))
            {
                LinkTarget2 target = style as LinkTarget2;
                if (target != null)
                {
                    FieldSwitchMapper.ApplyFieldSwitches(context, target);
                }
            }
            else if (name == StringTable2.Lookup(-2076589720))
            {
                // Kind and label are copied only when the style is a TypedValueHolder. The warning
                // on the next lines is raised either way.
                TypedValueHolder holder = style as TypedValueHolder;
                if (holder != null)
                {
                    holder.SetKind(ValueConverter2.bnsa(((XmlReaderWrapper)context.eofa()).GetAttribute(StringTable2.Lookup(-2076431603), null)));
                    holder.SetLabel(((XmlReaderWrapper)context.eofa()).GetAttribute(StringTable2.Lookup(-2076590072), null));
                }
                context.eoes(WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076590020), StringTable2.Lookup(-2076589992));
            }
            else if (name == StringTable2.Lookup(-2076259602) || name == StringTable2.Lookup(-2076589630))
            {
                // These two child names only report formatting loss, passing true and the parent
                // element's name.
                context.eoes(WarningType.MajorFormattingLoss, true, elementName);
            }
            else
            {
                // Any unrecognised child is skipped as a whole.
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Maps the type attribute's value to a new, empty style object. Two values give a DataLoss
    /// warning and null. Any value matching none of the listed ones throws
    /// InvalidOperationException, and the value is included in the message.
    /// </summary>
    private static NamedStyle CreateStyle(DocumentContext9 context, string styleType)
    {
        if (styleType == StringTable2.Lookup(-2076721033))
        {
            return new TextBoxSettings();
        }
        if (styleType == StringTable2.Lookup(-2076890679))
        {
            return new ParagraphStyleInfo();
        }
        if (styleType == StringTable2.Lookup(-2076890855))
        {
            return new xcw();
        }
        if (styleType == StringTable2.Lookup(-2076873820))
        {
            return new TableSink();
        }
        if (styleType == StringTable2.Lookup(-2076434273))
        {
            return new RunSink();
        }
        if (styleType == StringTable2.Lookup(-2076434368))
        {
            return new RowSink();
        }
        if (styleType == StringTable2.Lookup(-2076434292))
        {
            return new CellSink();
        }
        if (styleType == StringTable2.Lookup(-2076313213))
        {
            return new ElementWrapper();
        }
        if (styleType == StringTable2.Lookup(-2076794031))
        {
            return new LinkTarget2();
        }
        if (styleType == StringTable2.Lookup(-2076244821))
        {
            return new TypedValueHolder();
        }
        if (styleType == StringTable2.Lookup(-2076304996) || styleType == StringTable2.Lookup(-2076590010))
        {
            context.eoes(WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076589973), styleType));
            return null;
        }

        throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2076589845), styleType));
    }

    /// <summary>
    /// Walks the element's attributes until HasAttributes returns false. Each attribute is offered
    /// first to DocumentContext9.eoes, and those it accepts are not examined further here.
    /// </summary>
    private static void ReadAttributes(DocumentContext9 context, string elementName, NamedStyle style)
    {
        PathDataStream reader = context.eofa();
        // Puts the reader back on the element so that the attribute loop starts from its first
        // attribute.
        reader.MoveToElement();
        while (reader.HasAttributes())
        {
            if (DocumentContext9.eoes(reader, style))
            {
                continue;
            }

            string value = reader.GetValue();
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076404349))
            {
                style.cusv(value);
            }
            else if (name == StringTable2.Lookup(-2076581980))
            {
                style.cusw(FormatHelper3.UnescapeXmlName(value));
            }
            else if (name == StringTable2.Lookup(-2076589303))
            {
                // Applied only to paragraph styles with a value that StringHelper.IsValid accepts,
                // and stored one less than read, so 1 becomes 0 and 5 becomes 4.
                if (style is ParagraphStyleInfo && StringHelper.IsValid(value))
                {
                    ((ParagraphStyleInfo)style).cssf(reader.ValueInt() - 1);
                }
            }
            else if (name == StringTable2.Lookup(-2076589259))
            {
                style.cusx(FormatHelper3.UnescapeXmlName(value));
            }
            else if (name == StringTable2.Lookup(-2076295754))
            {
                style.cusy(FormatHelper3.UnescapeXmlName(value));
            }
            else if (name == StringTable2.Lookup(-2076589241)
                || name == StringTable2.Lookup(-2076940238)
                || name == StringTable2.Lookup(-2076589195)
                || name == StringTable2.Lookup(-2076589212)
                || name == StringTable2.Lookup(-2076589219)
                || name == StringTable2.Lookup(-2076301819))
            {
                // These six attribute names report formatting loss and are otherwise dropped.
                context.eoes(WarningType.MajorFormattingLoss, false, elementName);
            }
            else
            {
                // Every other attribute name is reported together with the element name.
                context.eoes(elementName, reader.GetLocalName());
            }
        }
    }
}
