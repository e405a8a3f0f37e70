/*
 * Appends the sections of each source document to a target document, building one SectionMerger,
 * and with it one NodeImporter and one MergeOptions, per source. MergeDocuments first adjusts the
 * end of the target and then calls MergeSections. It adds paragraphs after a justified last
 * paragraph or a paragraph-anchored shape, and takes the source's compatibility value while the
 * target is empty. MergeSections imports each section, unlinks or trims headers and footers so
 * earlier ones do not carry into new sections, and updates NUMPAGES fields. It may then copy the
 * footnote separator and one setting, and finally removes collected XML mappings.
 */
using ZenbeMex;
using ZenbeMex.Markup;
using ZenbeMex.Notes;

internal sealed class SectionMerger
{
    readonly NodeImporter importer;
    /// <summary>
    /// Shared by every instance and filled once by the static constructor, so all imports use the
    /// same options.
    /// </summary>
    static readonly ImportFormatOptions importOptions;
    /// <summary>
    /// Passed into each section import and read afterwards through bpzl, bpzm and bpzk, so it
    /// carries state from the imports to the steps that follow them.
    /// </summary>
    readonly MergeOptions mergeOptions = new MergeOptions();

    SectionMerger(DocumentBase target, DocumentBase source)
    {
        importer = new NodeImporter(source, target, ImportFormatMode.KeepSourceFormatting, importOptions);
    }

    static SectionMerger()
    {
        ImportFormatOptions options = new ImportFormatOptions();
        options.fgey(true);
        options.IgnoreHeaderFooter = false;
        options.IgnoreTextBoxes = false;
        options.KeepSourceNumbering = true;
        importOptions = options;
    }

    internal static void MergeDocuments(ZenbeMex.Document target, Document[] sources)
    {
        foreach (var source in sources)
        {
            SectionMerger merger = new SectionMerger(target, source);
            AddParagraphAfterJustified(target);
            if (IsEmpty(target))
            {
                // Only while the target is still empty does it take the source's compatibility
                // value; once content exists, later sources leave it alone.
                target.fdfb().cwkz = source.CompatibilityOptions.finl();
            }

            AddParagraphAfterAnchoredShape(target);
            merger.MergeSections();
        }
    }

    void MergeSections()
    {
        Section section;
        int index;
        UniqueSet<HeaderFooterType> unlinkedTypes;
        HeaderFooter headerFooter;
        FootnoteSeparator sourceSeparator;
        bool importSeparator;
        bool copySetting;
        FootnoteSeparator importedSeparator;
        NoteAndFormFieldVisitor visitor;
        // Only NUMPAGES fields are updated, first in all of the target's existing headers and
        // footers and then in each appended section.
        FieldTypeSet fieldTypes = new FieldTypeSet(ZenbeMex.Fields.FieldType.FieldNumPages);
        UpdateHeaderFooterFields(GetTargetDocument(), fieldTypes);
        Section lastSection = GetTargetDocument().LastSection;
        unlinkedTypes = null;
        foreach (var sourceSection in GetSourceDocument().Sections)
        {
            section = (Section)importer.fhia(sourceSection, true, mergeOptions);
            GetTargetDocument().AppendChild(section);
            if (sourceSection.fimz())
            {
                // The set is replaced, not extended, each time such a section is met, so only the
                // types unlinked by the most recent one are tracked.
                unlinkedTypes = UnlinkHeadersFooters(section.HeadersFooters);
                section.PageSetup.SectionStart = SectionStart.NewPage;
                section.PageSetup.RestartPageNumbering = true;
            }
            else
            {
                for (index = section.HeadersFooters.Count - 1; index >= 0; index--)
                {
                    headerFooter = section.HeadersFooters[index];
                    // A linked header or footer of a type that was just unlinked is dropped, and
                    // the type leaves the set, so only the first following section that links that
                    // type is affected.
                    if (headerFooter.IsLinkedToPrevious && unlinkedTypes != null && unlinkedTypes.eiea(headerFooter.HeaderFooterType))
                    {
                        unlinkedTypes.eieb(headerFooter.HeaderFooterType);
                        section.HeadersFooters.RemoveAt(index);
                    }
                }

                // HasHeaderContent also looks at earlier sections; if none of them supplies
                // content, the header distance is zeroed, and footers work the same way.
                if (!HasHeaderContent(section))
                {
                    section.PageSetup.HeaderDistance = 0.0;
                }

                if (!HasFooterContent(section))
                {
                    section.PageSetup.FooterDistance = 0.0;
                }
            }

            UpdateHeaderFooterFields(section, fieldTypes);
        }

        FootnoteSeparator targetSeparator = GetTargetDocument().FootnoteSeparators[FootnoteSeparatorType.FootnoteSeparator];
        sourceSeparator = GetSourceDocument().FootnoteSeparators[FootnoteSeparatorType.FootnoteSeparator];
        // The separator is imported only when the source has one, the merge options allow it and
        // it differs from the target's, which may itself be null.
        importSeparator = sourceSeparator != null && mergeOptions.bpzl() && !SeparatorsEqual(targetSeparator, sourceSeparator);
        copySetting = mergeOptions.bpzm() && !(GetTargetDocument().fdfb().cwjr == GetSourceDocument().fdfb().cwjr);
        if (importSeparator || copySetting)
        {
            // The visitor walks the whole target, and its two results separately veto importing
            // the separator and copying the setting.
            visitor = new NoteAndFormFieldVisitor(lastSection);
            GetTargetDocument().Accept(visitor);
            if (importSeparator && !visitor.cjrc())
            {
                importedSeparator = (FootnoteSeparator)importer.ImportNode(sourceSeparator, true);
                importedSeparator.fhfs(GetTargetDocument());
                GetTargetDocument().FootnoteSeparators.fhjm(importedSeparator);
            }

            if (copySetting && !visitor.cjrd())
            {
                GetTargetDocument().fdfb().cwjr = GetSourceDocument().fdfb().cwjr;
            }
        }

        // XML mappings are removed only after every section has been imported, and fhid runs last.
        RemoveXmlMappings();
        importer.fhid();
    }

    static void UpdateHeaderFooterFields(ZenbeMex.Document document, FieldTypeSet fieldTypes)
    {
        foreach (Node node in document.Sections)
        {
            UpdateHeaderFooterFields((Section)node, fieldTypes);
        }
    }

    static void UpdateHeaderFooterFields(Section section, FieldTypeSet fieldTypes)
    {
        foreach (HeaderFooter headerFooter in section.HeadersFooters)
        {
            FieldUpdater3.ehwp(new NodeRange(headerFooter, headerFooter), fieldTypes);
        }
    }

    /// <summary>
    /// Two null separators count as equal, and null against non-null as different; otherwise fhjk
    /// on the first separator decides.
    /// </summary>
    static bool SeparatorsEqual(FootnoteSeparator first, FootnoteSeparator second)
    {
        if (first != null)
        {
            return first.fhjk(second);
        }

        return second == null;
    }

    static bool ContainsHeader(UniqueSet<HeaderFooterType> types)
    {
        foreach (HeaderFooterType type in types)
        {
            switch (type)
            {
                case HeaderFooterType.HeaderEven:
                case HeaderFooterType.HeaderFirst:
                case HeaderFooterType.HeaderPrimary:
                    return true;
            }
        }

        return false;
    }

    static bool ContainsFooter(UniqueSet<HeaderFooterType> types)
    {
        foreach (HeaderFooterType type in types)
        {
            switch (type)
            {
                case HeaderFooterType.FooterEven:
                case HeaderFooterType.FooterFirst:
                case HeaderFooterType.FooterPrimary:
                    return true;
            }
        }

        return false;
    }

    static UniqueSet<HeaderFooterType> CollectHeaderFooterTypes(ZenbeMex.Document document)
    {
        UniqueSet<HeaderFooterType> types = new UniqueSet<HeaderFooterType>();
        foreach (Node node in document.Sections)
        {
            foreach (HeaderFooterType type in CollectHeaderFooterTypes((Section)node))
            {
                types.eidy(type);
            }
        }

        return types;
    }

    static UniqueSet<HeaderFooterType> CollectHeaderFooterTypes(Section section)
    {
        UniqueSet<HeaderFooterType> types = new UniqueSet<HeaderFooterType>();
        foreach (HeaderFooter headerFooter in section.HeadersFooters)
        {
            types.eidy(headerFooter.HeaderFooterType);
        }
        return types;
    }

    /// <summary>
    /// For each header or footer type used anywhere in the target, a new section that lacks it or
    /// links it to the previous one gets its own through LinkToPrevious(type, false). The returned
    /// set names those types so that following sections can drop their linked copies. When fgdz is
    /// false but the target has headers, the header distance is zeroed, and footers are handled the
    /// same way through fgea.
    /// </summary>
    UniqueSet<HeaderFooterType> UnlinkHeadersFooters(HeaderFooterCollection headersFooters)
    {
        HeaderFooter headerFooter;
        UniqueSet<HeaderFooterType> targetTypes;
        UniqueSet<HeaderFooterType> unlinked = new UniqueSet<HeaderFooterType>();
        targetTypes = CollectHeaderFooterTypes(GetTargetDocument());
        if (!headersFooters.fgdz() && ContainsHeader(targetTypes))
        {
            headersFooters.fgeb().PageSetup.HeaderDistance = 0.0;
        }

        if (!headersFooters.fgea() && ContainsFooter(targetTypes))
        {
            headersFooters.fgeb().PageSetup.FooterDistance = 0.0;
        }

        foreach (HeaderFooterType type in targetTypes)
        {
            headerFooter = headersFooters[type];
            if (headerFooter == null || headerFooter.IsLinkedToPrevious)
            {
                headersFooters.LinkToPrevious(type, false);
                unlinked.eidy(type);
                // The entry is looked up again after unlinking, and its first paragraph is used
                // without a null check, so this relies on the unlinked header or footer having
                // one.
                headerFooter = headersFooters[type];
                headerFooter.FirstParagraph.fhlv()[190] = 0;
                headerFooter.FirstParagraph.fhlv()[130] = BoolValue.bdni;
            }
        }
        return unlinked;
    }

    /// <summary>
    /// Walks back through previous siblings, and the first section holding a non-empty header or
    /// footer of the type decides. More than one child means content; otherwise its first paragraph
    /// must have children. For example, a single empty paragraph in section 3 gives false, even if
    /// section 1 has text.
    /// </summary>
    static bool HasContent(Section section, HeaderFooterType type)
    {
        for (; section != null; section = (Section)section.PreviousSibling)
        {
            HeaderFooter headerFooter = section.HeadersFooters[type];
            if (headerFooter != null && headerFooter.HasChildNodes)
            {
                if (headerFooter.Count > 1)
                {
                    return true;
                }

                return headerFooter.FirstParagraph != null && headerFooter.FirstParagraph.HasChildNodes;
            }
        }

        return false;
    }

    static bool HasHeaderContent(Section section)
    {
        return HasContent(section, HeaderFooterType.HeaderFirst) || HasContent(section, HeaderFooterType.HeaderPrimary) || HasContent(section, HeaderFooterType.HeaderEven);
    }

    static bool HasFooterContent(Section section)
    {
        return HasContent(section, HeaderFooterType.FooterFirst) || HasContent(section, HeaderFooterType.FooterPrimary) || HasContent(section, HeaderFooterType.FooterEven);
    }

    /// <summary>
    /// When the last paragraph is justified and fhmx is false, an empty paragraph with four
    /// formatting values set to zero is appended after it.
    /// </summary>
    static void AddParagraphAfterJustified(ZenbeMex.Document document)
    {
        if (document.LastSection == null || document.LastSection.Body == null)
        {
            return;
        }

        ZenbeMex.Paragraph lastParagraph = document.LastSection.Body.LastParagraph;
        if (lastParagraph == null || lastParagraph.fhmx())
        {
            return;
        }

        if (lastParagraph.fhlu().cghg() == ParagraphAlignment.Justify)
        {
            ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph(document);
            paragraph.fhlu().cghw(0);
            paragraph.fhlu().cghu(0);
            paragraph.fhlv().dhcq(0);
            paragraph.fhlv().dhcb(0);
            document.LastSection.Body.AppendChild(paragraph);
        }
    }

    void RemoveXmlMappings()
    {
        foreach (ZenbeMex.Markup.StructuredDocumentTag tag in mergeOptions.bpzk())
        {
            RemoveXmlMapping(tag);
        }
    }

    void RemoveXmlMapping(ZenbeMex.Markup.StructuredDocumentTag tag)
    {
        // Only mappings whose fhdz value matches one string-table entry are removed; all others
        // stay.
        if (tag.XmlMapping.fhdz() != StringTable.cgza(1247084814))
        {
            return;
        }

        // The target's title is swapped for the source's during fhdx and Delete and restored
        // afterwards, so the target keeps its own title.
        string title = GetTargetDocument().BuiltInDocumentProperties.Title;
        GetTargetDocument().BuiltInDocumentProperties.Title = GetSourceDocument().BuiltInDocumentProperties.Title;
        tag.XmlMapping.fhdx();
        tag.XmlMapping.Delete();
        GetTargetDocument().BuiltInDocumentProperties.Title = title;
    }

    static void AddParagraphAfterAnchoredShape(ZenbeMex.Document document)
    {
        if (document.LastSection == null || document.LastSection.Body == null)
        {
            return;
        }

        ZenbeMex.Paragraph lastParagraph = document.LastSection.Body.LastParagraph;
        if (lastParagraph == null)
        {
            return;
        }

        ZenbeMex.Drawing.Shape shape = (ZenbeMex.Drawing.Shape)lastParagraph.GetChild(NodeType.Shape, 0, true);
        // Only the first shape found anywhere inside the last paragraph is checked; it must pass
        // fevd and be positioned relative to the paragraph.
        if (shape == null || !shape.fevd() || shape.RelativeVerticalPosition != ZenbeMex.Drawing.RelativeVerticalPosition.Paragraph)
        {
            return;
        }

        lastParagraph.ParentNode.AppendChild(new ZenbeMex.Paragraph(document));
    }

    /// <summary>
    /// Empty means no section, or a single child section whose fgdz and fgea are both false and
    /// whose body is missing or holds only fhmx paragraphs and bookmark starts or ends. For
    /// example, a body with a bookmark start and one such paragraph is empty, while a table
    /// anywhere makes it non-empty.
    /// </summary>
    static bool IsEmpty(ZenbeMex.Document document)
    {
        if (document.FirstSection == null)
        {
            return true;
        }

        if (document.Count > 1)
        {
            return false;
        }

        if (document.FirstSection.HeadersFooters.fgdz() || document.FirstSection.HeadersFooters.fgea())
        {
            return false;
        }

        if (document.FirstSection.Body == null)
        {
            return true;
        }

        foreach (Node node in document.FirstSection.Body)
        {
            switch (node.NodeType)
            {
                case NodeType.Paragraph:
                    if (!((ZenbeMex.Paragraph)node).fhmx())
                    {
                        return false;
                    }

                    continue;
                case NodeType.BookmarkStart:
                case NodeType.BookmarkEnd:
                    continue;
            }

            return false;
        }

        return true;
    }

    ZenbeMex.Document GetSourceDocument()
    {
        return (ZenbeMex.Document)importer.fhig().behn();
    }

    ZenbeMex.Document GetTargetDocument()
    {
        return (ZenbeMex.Document)importer.fhig().beho();
    }

    /// <summary>
    /// Holds the field types to update; the array is checked by ArgumentGuard.byjl and then kept as
    /// given, not copied.
    /// </summary>
    sealed class FieldTypeSet : IFieldVisitor
    {
        readonly ZenbeMex.Fields.FieldType[] fieldTypes;

        public FieldTypeSet(params ZenbeMex.Fields.FieldType[] fieldTypes)
        {
            ArgumentGuard.byjl(fieldTypes, StringTable.cgza(1247267803));
            this.fieldTypes = fieldTypes;
        }
    }
}
