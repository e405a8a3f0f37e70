/*
 * Reads a settings element and its sections from markup through the context's PathDataStream.
 * ReadSettings sets a document setting from an attribute and hands each section child to
 * ReadSection. ReadSection builds a SectionRecord from block content and list children and
 * registers it in the context's section map under its id. ReadBlockContent turns child elements
 * into paragraphs, bodies and info through the importers and collects them in a NodeListHolder,
 * warning about data loss for elements it cannot keep. ApplyLastSection later copies the last
 * section's caption and timestamp into a border.
 */
using ZenbeMex;

/// <summary>
/// Reads settings, sections and block content of a document from markup.
/// </summary>
internal static class DocumentReader2
{
    internal static void ReadSettings(DocumentContext9 context)
    {
        PathDataStream reader = context.GetReader();
        // The setting becomes true only when the attribute value equals the same looked-up string
        // that is passed as the second argument.
        context.GetDocument().GetSettings().IsEnabled =
            reader.GetAttribute(StringTable2.Lookup(-2076577519), StringTable2.Lookup(-2076897078)) == StringTable2.Lookup(-2076897078);

        // ReadNextChild advances to the next child until the named element ends; anything other
        // than a section is skipped as a whole, so the next iteration starts at a sibling.
        while (reader.ReadNextChild(StringTable2.Lookup(-2076303175)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076577531))
                ReadSection(context);
            else
                reader.SkipToEnd();
        }
    }

    internal static void ReadSection(DocumentContext9 context)
    {
        PathDataStream reader = context.GetReader();
        SectionRecord section = new SectionRecord();

        // Walks the element's attributes; both prefixed forms of the id attribute set the id, so
        // when both are present the later one wins.
        while (reader.HasAttributes())
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076903949))
            {
                if (reader.GetPrefix() == StringTable2.Lookup(-2076721033))
                    section.SetId(reader.GetValue());
                if (reader.GetPrefix() == StringTable2.Lookup(-2076895158))
                    section.SetId(reader.GetValue());
            }
        }

        while (reader.ReadNextChild(StringTable2.Lookup(-2076577531)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076577496))
                section.AddPart(ReadBlockContent(context));
            else if (name == StringTable2.Lookup(-2076577447))
                section.AddPart(ReadList(reader));
            else if (name == StringTable2.Lookup(-2076577463))
                context.Warn(WarningType.DataLoss, true, StringTable2.Lookup(-2076577531));
            else
                reader.SkipToEnd();
        }

        // The section is registered only after all its children have been read, keyed by whatever
        // id the attributes gave it.
        context.GetSectionMap().Add(section.GetId(), section);
    }

    /// <summary>
    /// Builds a list whose only content is the info read from matching children; all other children
    /// are skipped.
    /// </summary>
    internal static DefaultHandler ReadList(PathDataStream reader)
    {
        DefaultHandler list = new DefaultHandler();

        while (reader.ReadNextChild(StringTable2.Lookup(-2076577447)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076577411))
                ReadInfo(reader, list);
            else
                reader.SkipToEnd();
        }

        return list;
    }

    /// <summary>
    /// Collects the block's children in document order; each branch consumes its element fully
    /// before the loop moves on.
    /// </summary>
    internal static NodeListHolder ReadBlockContent(DocumentContext9 context)
    {
        PathDataStream reader = context.GetReader();
        NodeListHolder holder = new NodeListHolder();

        while (reader.ReadNextChild(StringTable2.Lookup(-2076577496)))
        {
            string name = reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076577411))
            {
                ReadInfo(reader, holder);
            }
            else if (name == "h" || name == "p")
            {
                // The element name is passed on so the run container can be imported according to
                // which of the two elements this is.
                ReadParagraph(context, name, holder);
            }
            else if (name == StringTable2.Lookup(-2076872756))
            {
                ReadRtfBody(context, holder);
            }
            else if (name == StringTable2.Lookup(-2076873820))
            {
                ReadBody(context, holder);
            }
            else if (IsUnsupportedElement(name))
            {
                // Unsupported elements are not silently dropped: a data-loss warning comes first,
                // then the whole element is skipped.
                context.Warn(WarningType.DataLoss, true, StringTable2.Lookup(-2076577437));
                reader.SkipToEnd();
            }
            else
            {
                reader.SkipToEnd();
            }
        }

        return holder;
    }

    /// <summary>
    /// Names of elements whose content this reader cannot keep; ReadBlockContent warns about them
    /// instead of ignoring them quietly.
    /// </summary>
    private static bool IsUnsupportedElement(string name)
    {
        return name == "a" || name == "g" ||
               name == StringTable2.Lookup(-2076583653) ||
               name == StringTable2.Lookup(-2076288774) ||
               name == StringTable2.Lookup(-2076308451) ||
               name == StringTable2.Lookup(-2076282497) ||
               name == StringTable2.Lookup(-2076282442) ||
               name == StringTable2.Lookup(-2076795550) ||
               name == StringTable2.Lookup(-2076937315) ||
               name == StringTable2.Lookup(-2076717074) ||
               name == StringTable2.Lookup(-2076301569) ||
               name == StringTable2.Lookup(-2076798499) ||
               name == StringTable2.Lookup(-2076587694) ||
               name == StringTable2.Lookup(-2076282528) ||
               name == StringTable2.Lookup(-2076282481) ||
               name == StringTable2.Lookup(-2076301995) ||
               name == StringTable2.Lookup(-2076583666) ||
               name == StringTable2.Lookup(-2076301660) ||
               name == StringTable2.Lookup(-2076890855) ||
               name == StringTable2.Lookup(-2076442001) ||
               name == StringTable2.Lookup(-2077033537) ||
               name == StringTable2.Lookup(-2076904243) ||
               name == StringTable2.Lookup(-2076301654) ||
               name == StringTable2.Lookup(-2076303197) ||
               name == StringTable2.Lookup(-2076799154) ||
               name == StringTable2.Lookup(-2076303120) ||
               name == StringTable2.Lookup(-2076282423) ||
               name == StringTable2.Lookup(-2076303138) ||
               name == StringTable2.Lookup(-2076301671) ||
               name == StringTable2.Lookup(-2076282460) ||
               name == StringTable2.Lookup(-2076406256);
    }

    /// <summary>
    /// Imports the element's content into a new Body of the context document and adds that body to
    /// the holder.
    /// </summary>
    private static void ReadBody(DocumentContext9 context, NodeListHolder holder)
    {
        CompositeNode body = new Body(context.GetDocument());
        ContentImporter2.ImportContent(context, body);
        holder.GetNodes().Add(body);
    }

    private static void ReadRtfBody(DocumentContext9 context, NodeListHolder holder)
    {
        CompositeNode body = new Body(context.GetDocument());
        // Reads the body as RTF; null is passed as the third argument.
        RtfReader2.ReadDocumentPart(context, body, null);
        holder.GetNodes().Add(body);
    }

    private static void ReadParagraph(DocumentContext9 context, string name, NodeListHolder holder)
    {
        Paragraph paragraph = new Paragraph(context.GetDocument());
        // The order matters: content is imported first, then the style is looked up, the run
        // container is imported with the style's font, and only then are the paragraph style and
        // cell alignment applied.
        ParagraphImporter.ImportParagraphContent(context, paragraph);

        ParagraphStyleInfo styleInfo = (ParagraphStyleInfo)context.GetStyleTable()[context.GetStyleId(), StringTable2.Lookup(-2076890679), context.GetStyleKind(), true];
        // With no style found the font is null and the run container is imported without one.
        FontProperties font = styleInfo == null ? null : styleInfo.GetFont();

        ParagraphImporter.ImportRunContainer(context, paragraph, name, font, null);
        ParagraphImporter.ApplyParagraphStyle(context, styleInfo, paragraph);
        ParagraphImporter.ApplyCellVerticalAlignment(paragraph);
        holder.GetNodes().Add(paragraph);
    }

    private static void ReadInfo(PathDataStream reader, NodeContainerBase container)
    {
        // A fresh info object replaces any earlier one, so values from a previous info element are
        // not kept.
        container.SetInfo(new ParagraphInfo2());

        while (reader.ReadNextChild(StringTable2.Lookup(-2076577411)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076992211))
                container.GetInfo().SetCaption(reader.ReadText());
            else if (name == StringTable2.Lookup(-2076983762))
                container.GetInfo().SetTimestamp(NumberFormatter3.ParseDateTime(reader.ReadText()));
            else
                reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Only the last entry of the context's section list is used; an empty list or a null last
    /// entry leaves the target unchanged.
    /// </summary>
    internal static void ApplyLastSection(DocumentContext9 context, IParagraphSource target)
    {
        IndexedList<SectionRecord> sections = context.GetSectionList();
        if (sections.GetCount() <= 0)
            return;

        SectionRecord last = sections[sections.GetCount() - 1];
        if (last == null)
            return;

        // The last section's list is taken as a DefaultHandler, the type ReadList builds, and its
        // info supplies the caption and timestamp.
        ParagraphInfo2 info = ((DefaultHandler)last.GetList()).GetInfo();
        target.GetBorders().Add(new BorderDescriptor(BorderType2.None, info.GetCaption(), info.GetTimestamp()));
    }
}
