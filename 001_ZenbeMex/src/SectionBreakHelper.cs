/// <summary>
/// Handles a continuous section break while reading. In a table cell, or for one named element, it
/// only processes field codes into the parent. Otherwise it moves the current section's body into a
/// clone of that section and marks the clone continuous. It reads attributes and column settings
/// into the clone's properties, then processes field codes into the new body while the section is
/// on the context's stack.
/// </summary>
internal static class SectionBreakHelper
{
    internal static void InsertContinuousSection(DocumentContext9 context, SectionInfo sectionInfo, ZenbeMex.CompositeNode parent, string elementName)
    {
        if (ShouldProcessInPlace(parent, elementName))
        {
            FieldResultUpdater.ProcessFieldCodes(context, StringTable2.Lookup(-2076890855), parent);
            return;
        }
        ZenbeMex.Section section = CreateSectionFromBody(sectionInfo);
        SectionProperties properties = section.fifw();
        properties.ehmt(ZenbeMex.SectionStart.Continuous);
        ReadAttributes(context, properties);
        xcw columns = (xcw)(object)context.eofb().bfvb(context.eofe(), StringTable2.Lookup(-2076890855), context.eoew());
        // This assignment runs on every call that reaches it and yields false when no column
        // settings are found, so an earlier true value is overwritten.
        context.eoey().CompatibilityOptions.NoColumnBalance = columns != null && columns.eysp();
        if (columns != null && columns.eyso() != null)
        {
            columns.eyso().CopyEntriesTo((PropertyMap)properties);
        }
        // The push comes before field codes are processed and the pop after, so only processing in
        // between sees this section on the stack. eoeu is set before processing and eoew after.
        context.eofl().Push(section);
        context.eoeu(true);
        FieldResultUpdater.ProcessFieldCodes(context, StringTable2.Lookup(-2076890855), section.Body);
        context.eoew(true);
        context.eofl().Pop();
    }

    internal static ZenbeMex.Section CreateSectionFromBody(SectionInfo sectionInfo)
    {
        ZenbeMex.Body body = sectionInfo.GetSection().Body;
        if (body == null)
        {
            ZenbeMex.Section emptySection = sectionInfo.GetSection().Clone();
            emptySection.AppendChild<ZenbeMex.Body>(new ZenbeMex.Body(sectionInfo.GetSection().Document));
            return emptySection;
        }
        // The existing body is detached from the source section and appended to the clone, so the
        // source is left without it. With no body, a new empty one for the same document is
        // appended instead.
        body.Remove();
        ZenbeMex.Section section = sectionInfo.GetSection().Clone();
        section.AppendChild<ZenbeMex.Body>(body);
        return section;
    }

    private static bool ShouldProcessInPlace(ZenbeMex.CompositeNode parent, string elementName)
    {
        return elementName == StringTable2.Lookup(-2076434292) || parent is ZenbeMex.Tables.Cell;
    }

    private static void ReadAttributes(DocumentContext9 context, SectionProperties properties)
    {
        PathDataStream reader = context.eofa();
        while (reader.HasAttributes())
        {
            // Attributes that eoes(reader) accepts are passed over; the rest are sorted by local
            // name.
            if (!context.eoes(reader))
            {
                string name = reader.GetLocalName();
                if (name == StringTable2.Lookup(-2076586743))
                {
                    // Only one specific value acts, setting a context flag and clearing a section
                    // property; other values are ignored without a warning.
                    if (reader.GetValue() == StringTable2.Lookup(-2076897078))
                    {
                        context.eofo(true);
                        properties.ehns(false);
                    }
                }
                else if (name == StringTable2.Lookup(-2076309955)
                    || name == StringTable2.Lookup(-2076440638)
                    || name == StringTable2.Lookup(-2076914704)
                    || name == StringTable2.Lookup(-2076586695)
                    || name == StringTable2.Lookup(-2076586708)
                    || name == StringTable2.Lookup(-2076903949))
                {
                    // Each of the six listed names raises a major formatting loss warning and is
                    // otherwise dropped; any other name is reported with its local name.
                    context.eoes(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076586682));
                }
                else
                {
                    context.eoes(StringTable2.Lookup(-2076586682), reader.GetLocalName());
                }
            }
        }
        // Puts the reader back on the element once its attributes are consumed.
        reader.MoveToElement();
    }
}
