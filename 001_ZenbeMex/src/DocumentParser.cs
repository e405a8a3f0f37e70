/*
 * Reads a token stream into document structures. ParseRoot sets a settings flag from a root
 * attribute and passes each matching child to ParseSection. ParseSection takes a name from the
 * attributes, builds a section from paragraph and block children, and registers it by that name
 * with the context. Paragraph content is dispatched by element name to paragraph, list and table
 * readers, each of which appends a node to a content block. A fixed set of names raises a
 * data-loss warning and is skipped. ParseLastRange reads the layout of the last stored section to
 * add a start marker to a host's runs.
 */
using ZenbeMex;

internal static class DocumentParser
{
    internal static void ParseRoot(DocumentContext3 context)
    {
        TokenReader4 reader = context.GetCurrentToken();
        // The same string-table entry is passed to GetAttribute and compared with its result, so
        // the flag is true only when the returned value matches that entry.
        context.GetDocument().GetSettings().IsEnabled = reader.GetAttribute(StringTable.GetString(1247335791), StringTable.GetString(1247031850)) == StringTable.GetString(1247031850);

        // Children that are not handled go to Skip so the loop can continue with the next child.
        while (reader.ReadChild(StringTable.GetString(1247345647)))
        {
            if (reader.GetLocalName() == StringTable.GetString(1247335763))
            {
                ParseSection(context);
            }
            else
            {
                reader.Skip();
            }
        }
    }

    internal static void ParseSection(DocumentContext3 context)
    {
        TokenReader4 reader = context.GetCurrentToken();
        FontDescriptor3 section = new FontDescriptor3();

        // Only attributes with the expected local name in either of two namespaces set the name.
        // If both are present, the later one in attribute order wins. If neither is present, the
        // section keeps whatever name FontDescriptor3 starts with.
        while (reader.MoveToNextAttribute())
        {
            if (reader.GetLocalName() == StringTable.GetString(1247139446))
            {
                if (reader.GetNamespace() == StringTable.GetString(1247207609))
                {
                    section.SetName(reader.GetValue());
                }
                if (reader.GetNamespace() == StringTable.GetString(1247034026))
                {
                    section.SetName(reader.GetValue());
                }
            }
        }

        while (reader.ReadChild(StringTable.GetString(1247335763)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.GetString(1247335750))
            {
                section.Add(ParseParagraphs(context));
            }
            else if (name == StringTable.GetString(1247335735))
            {
                section.Add(ParseBlock(reader));
            }
            else if (name == StringTable.GetString(1247335719))
            {
                // This child is dropped with a data-loss warning instead of being parsed.
                context.Warn(WarningType.DataLoss, true, StringTable.GetString(1247335763));
                reader.Skip();
            }
            else
            {
                reader.Skip();
            }
        }

        // Registration happens after all children are read, so the stored section is already
        // complete.
        context.ResolvedImages().Add(section.GetName(), section);
    }

    internal static LayoutBlock ParseBlock(TokenReader4 reader)
    {
        LayoutBlock block = new LayoutBlock();

        // A block reads only layout options; every other child is skipped.
        while (reader.ReadChild(StringTable.GetString(1247335735)))
        {
            if (reader.GetLocalName() == StringTable.GetString(1247335691))
            {
                ParseLayoutOptions(reader, block);
            }
            else
            {
                reader.Skip();
            }
        }

        return block;
    }

    internal static ContentBlock ParseParagraphs(DocumentContext3 context)
    {
        TokenReader4 reader = context.GetCurrentToken();
        ContentBlock content = new ContentBlock();

        while (reader.ReadChild(StringTable.GetString(1247335750)))
        {
            string elementName = reader.GetLocalName();
            // Both variables hold the same local name. elementName is handed to the paragraph
            // reader, which here receives either "h" or "p".
            string name = reader.GetLocalName();

            if (name == StringTable.GetString(1247335691))
            {
                ParseLayoutOptions(reader, content);
            }
            else if (name == "h" || name == "p")
            {
                ParseParagraph(context, elementName, content);
            }
            else if (name == StringTable.GetString(1247038764))
            {
                ParseList(context, content);
            }
            else if (name == StringTable.GetString(1247037764))
            {
                ParseTable(context, content);
            }
            else if (IsUnsupportedElement(name))
            {
                context.Warn(WarningType.DataLoss, true, StringTable.GetString(1247335673));
                reader.Skip();
            }
            else
            {
                reader.Skip();
            }
        }

        return content;
    }

    private static bool IsUnsupportedElement(string name)
    {
        return name == "a" || name == "g" ||
            name == StringTable.GetString(1247761636) ||
            name == StringTable.GetString(1247263810) ||
            name == StringTable.GetString(1247105220) ||
            name == StringTable.GetString(1247208258) ||
            name == StringTable.GetString(1247346093) ||
            name == StringTable.GetString(1247262717) ||
            name == StringTable.GetString(1247341888) ||
            name == StringTable.GetString(1247761686) ||
            name == StringTable.GetString(1247761661) ||
            name == StringTable.GetString(1247344955) ||
            name == StringTable.GetString(1247346044) ||
            name == StringTable.GetString(1247346122) ||
            name == StringTable.GetString(1247021916) ||
            name == StringTable.GetString(1247618107) ||
            name == StringTable.GetString(1247010215) ||
            name == StringTable.GetString(1247139200) ||
            name == StringTable.GetString(1247346136) ||
            name == StringTable.GetString(1247345617) ||
            name == StringTable.GetString(1247257198) ||
            name == StringTable.GetString(1247345574) ||
            name == StringTable.GetString(1247761599) ||
            name == StringTable.GetString(1247345612) ||
            name == StringTable.GetString(1247346191) ||
            name == StringTable.GetString(1247761610) ||
            name == StringTable.GetString(1247649964) ||
            name == StringTable.GetString(1247346057) ||
            name == StringTable.GetString(1247771708) ||
            name == StringTable.GetString(1247748227) ||
            name == StringTable.GetString(1247761709);
    }

    private static void ParseTable(DocumentContext3 context, ContentBlock content)
    {
        // Tables and lists are each read into a fresh Body bound to the context's document, and
        // that body is added to the content as a single node.
        CompositeNode body = new Body(context.GetDocument());
        TableImporter.ImportContent(context, body);
        content.GetNodes().Add(body);
    }

    private static void ParseList(DocumentContext3 context, ContentBlock content)
    {
        CompositeNode body = new Body(context.GetDocument());
        ListRenderer.WriteNodes(context, body, null);
        content.GetNodes().Add(body);
    }

    private static void ParseParagraph(DocumentContext3 context, string elementName, ContentBlock content)
    {
        Paragraph paragraph = new Paragraph(context.GetDocument());
        ParagraphReader.Initialize(context, paragraph);

        // The style is looked up by the context's pending text and style type. A null result
        // leaves the properties null, and ReadContent then receives null.
        FormatState3 style = (FormatState3)context.GetStyles()[context.GetPendingText(), StringTable.GetString(1247021708), context.GetStyleType(), true];
        PropertyBag4 properties = style == null ? null : style.GetProperties();

        ParagraphReader.ReadContent(context, paragraph, elementName, properties, null);
        // ApplyStyle runs after ReadContent with the same style, and Complete runs last before the
        // paragraph is appended.
        ParagraphReader.ApplyStyle(context, style, paragraph);
        ParagraphReader.Complete(paragraph);
        content.GetNodes().Add(paragraph);
    }

    private static void ParseLayoutOptions(TokenReader4 reader, ILayoutHolder holder)
    {
        // Each call replaces the holder's layout with a fresh LayoutOptions. If a block or content
        // has several options elements, only the last one takes effect.
        holder.SetLayout(new LayoutOptions());

        while (reader.ReadChild(StringTable.GetString(1247335691)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.GetString(1246936208))
            {
                holder.GetLayout().SetAuthor(reader.ReadString());
            }
            else if (name == StringTable.GetString(1246925201))
            {
                // The date text is parsed by FormatHelper.ParseDate, while the author text is
                // stored as read.
                holder.GetLayout().SetDate(FormatHelper.ParseDate(reader.ReadString()));
            }
            else
            {
                reader.Skip();
            }
        }
    }

    internal static void ParseLastRange(DocumentContext3 context, IParagraphHost host)
    {
        NodeList2<FontDescriptor3> sections = context.GetImageStore();

        // Nothing is added to the host when no sections are stored or the last entry is null.
        if (sections.GetCount() <= 0)
            return;

        FontDescriptor3 section = sections[sections.GetCount() - 1];

        if (section == null)
            return;

        // The last section's block is cast to LayoutBlock, and its author and date become a start
        // field marker in the host's runs.
        LayoutOptions layout = ((LayoutBlock)section.GetBlock()).GetLayout();
        host.GetRuns().Add(new CloneableEntry(FieldMarkerType.Start, layout.GetAuthor(), layout.GetDate()));
    }
}
