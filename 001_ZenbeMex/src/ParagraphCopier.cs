/*
 * Rebuilds the run, paragraph and paragraph-mark formatting of source nodes and sets it on target
 * nodes. Only attributes that differ from a Normal-style baseline are kept; when destination
 * styles are used, the baseline's keys are reset to their defaults instead. The constructor builds
 * two Normal snapshots, and the Expand methods pick one by whether paragraph-level expansion is
 * requested. CountField has to be fed the field start and end nodes as the tree is walked, because
 * its TOC and hyperlink counters affect run expansion. When a source format carries a format
 * revision, its old properties are rebuilt the same way and stored into the target's revision.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Themes;

internal sealed partial class ParagraphCopier
{
    /// <summary>
    /// Fills mNormalCopy and mNormalParagraphCopy from the model's own Normal style when it exists.
    /// Otherwise they come from the source defaults, with the source Normal style's formatting
    /// copied after them.
    /// </summary>
    internal ParagraphCopier(DocumentModel model)
    {
        mDocumentModel = model;

        Style normalStyle = model.GetStyles().GetByIdentifier(StyleIdentifier.Normal, false);
        if (normalStyle != null)
        {
            // DocDefaults joins the group only when destination styles are off, so in that mode
            // the baseline includes document defaults.
            AttributeGroup group = AttributeGroup.Expanded;
            if (!mDocumentModel.GetOptions().UseDestinationStyles())
                group |= AttributeGroup.DocDefaults;

            mNormalCopy.SetRunFormat(normalStyle.GetExpandedRunFormat(group));
            mNormalCopy.SetParagraphFormat(normalStyle.GetExpandedParagraphFormat(StyleFlags.Expanded));

            // This snapshot adds the Paragraph group and flag; GetNormalRunFormat and
            // GetNormalParagraphFormat return it when the caller's group or flags include
            // Paragraph.
            mNormalParagraphCopy.SetRunFormat(normalStyle.GetExpandedRunFormat(group | AttributeGroup.Paragraph));
            mNormalParagraphCopy.SetParagraphFormat(normalStyle.GetExpandedParagraphFormat(StyleFlags.Expanded | StyleFlags.Paragraph));
        }
        else
        {
            model.GetSourceStyles().GetDefaultRunFormat().CopyTo(mNormalCopy.GetRunFormat(), !mDocumentModel.GetOptions().UseDestinationStyles());
            model.GetSourceStyles().GetDefaultRunFormat().CopyTo(mNormalParagraphCopy.GetRunFormat(), !mDocumentModel.GetOptions().UseDestinationStyles());
            model.GetSourceStyles().GetDefaultParagraphFormat().CopyTo(mNormalParagraphCopy.GetParagraphFormat(), false);

            normalStyle = model.GetSourceStyles().GetByIdentifier(StyleIdentifier.Normal, false);
            if (normalStyle != null)
            {
                normalStyle.GetRunFormat().CopyTo(mNormalCopy.GetRunFormat(), false);
                normalStyle.GetRunFormat().CopyTo(mNormalParagraphCopy.GetRunFormat(), false);
                normalStyle.GetParagraphFormat().CopyTo(mNormalParagraphCopy.GetParagraphFormat(), false);
            }
        }

        // Stays null when neither style collection has a Normal style, and
        // RemoveTableStyleAttributes then has no Normal values to compare against.
        mNormalStyle = normalStyle;
    }

    /// <summary>
    /// The target must already carry a run format revision object whenever the source does, because
    /// its old properties are written into without creating one.
    /// </summary>
    internal void CopyStyleProperties(NoteNode source, NoteNode target)
    {
        RunFormat runFormat = ExpandRunFormat(source, false);
        // The target's revision attributes are copied into the new format before it replaces the
        // old one; otherwise SetRunFormat would drop them.
        if (target.GetRunFormat().HasRevisionAttributes())
            target.GetRunFormat().CopyTo(runFormat, RunRevisionKeys);

        target.SetRunFormat(runFormat);

        if (source.GetRunFormat().HasFormatRevision())
        {
            PropertyCollection oldProperties = target.GetRunFormat().GetFormatRevision().GetOldProperties();
            oldProperties.Clear();
            ExpandRunFormat(source, true).CopyAllTo(oldProperties);
            // After this step the old properties hold only values that differ from the target's
            // current run format.
            oldProperties.RemoveMatching(target.GetRunFormat());
        }
    }

    /// <summary>
    /// The paragraph format and the mark run format are handled independently, and each takes one
    /// of two branches. With a format revision, only the revision's old properties are rebuilt.
    /// Without one, the whole format is replaced while the target's revision keys are kept. The
    /// early return ends the mark branch that has a revision.
    /// </summary>
    internal void CopyParagraph(Paragraph source, Paragraph target)
    {
        if (source.GetParaFormat().HasFormatRevision())
        {
            // A nonzero style index is imported into the model's styles so that the target points
            // at a style that exists there.
            if (source.GetParaFormat().GetStyleIstd() != 0)
                target.GetParaFormat().SetStyleIstd(ImportStyle(source.GetStyle()).GetIstd());

            PropertyCollection oldProperties = target.GetParaFormat().GetFormatRevision().GetOldProperties();
            oldProperties.Clear();
            ExpandParagraphFormat(source, true).CopyAllTo(oldProperties);
            ParagraphRevisions.Refresh(target);
        }
        else
        {
            ParagraphFormat2 paraFormat = ExpandParagraphFormat(source, false);
            if (target.GetParaFormat().HasRevisionAttributes())
                target.GetParaFormat().CopyTo(paraFormat, ParagraphRevisionKeys);

            target.SetParagraphFormat(paraFormat);
        }

        if (source.GetMarkRunFormat().HasFormatRevision())
        {
            PropertyCollection oldMarkProperties = target.GetMarkRunFormat().GetFormatRevision().GetOldProperties();
            oldMarkProperties.Clear();
            ExpandMarkRunFormat(source, true).CopyAllTo(oldMarkProperties);
            oldMarkProperties.RemoveMatching(target.GetMarkRunFormat());
            return;
        }

        RunFormat markFormat = ExpandMarkRunFormat(source, false);
        if (target.GetMarkRunFormat().HasRevisionAttributes())
            target.GetMarkRunFormat().CopyTo(markFormat, RunRevisionKeys);

        target.SetMarkRunFormat(markFormat);
    }

    /// <summary>
    /// Tracks how deeply fields of each type are nested: a start adds one, an end subtracts one,
    /// and other node types are ignored. An unseen type reads as 0 through TryGetValue. For
    /// example, after a TOC start and a hyperlink start both counts are 1.
    /// </summary>
    internal void CountField(Node node)
    {
        switch (node.NodeType)
        {
            case NodeType.FieldStart:
            {
                FieldType fieldType = ((FieldChar)node).FieldType;
                int count;
                mFieldCounts.TryGetValue(fieldType, out count);
                mFieldCounts[fieldType] = count + 1;
                return;
            }
            case NodeType.FieldEnd:
            {
                FieldType fieldType = ((FieldChar)node).FieldType;
                int count;
                mFieldCounts.TryGetValue(fieldType, out count);
                mFieldCounts[fieldType] = count - 1;
                return;
            }
        }
    }

    /// <summary>
    /// Trace with destination styles off, no revision, a paragraph in the source and no table: the
    /// group is Direct, DocDefaults, Expanded, Paragraph and NoTableStyle. The format is then
    /// expanded, trimmed against the baseline, and has its preserved keys restored.
    /// </summary>
    private RunFormat ExpandRunFormat(NoteNode node, bool useOldProperties)
    {
        bool useDestinationStyles = mDocumentModel.GetOptions().UseDestinationStyles();

        AttributeGroup group = AttributeGroup.Direct;
        if (!useDestinationStyles)
            group |= AttributeGroup.DocDefaults;

        // Expanded is left out only when current properties are requested for a run that has a
        // format revision.
        if (!node.GetRunFormat().HasFormatRevision() || useOldProperties)
            group |= AttributeGroup.Expanded;

        Paragraph paragraph = node.GetParentParagraph();
        // Whether the parent paragraph lies in the source document decides between the Paragraph
        // and NoParagraphStyle groups.
        bool isInSource = paragraph != null && NodeTreeHelper.IsInside(paragraph, mDocumentModel.GetSourceDocument());
        group |= isInSource ? AttributeGroup.Paragraph : AttributeGroup.NoParagraphStyle;

        bool isInTable = isInSource && paragraph.GetParentTable() != null &&
            NodeTreeHelper.IsInside(paragraph.GetParentTable(), mDocumentModel.GetSourceDocument());
        if (!isInTable)
            group |= AttributeGroup.NoTableStyle;

        // TocHyperlink is added only when CountField has left both the TOC count and the hyperlink
        // count above zero.
        if (useDestinationStyles && IsInsideToc() && IsInsideHyperlink())
            group |= AttributeGroup.TocHyperlink;

        RunFormat runFormat = node.GetExpandedRunFormat(group);
        mDocumentModel.RegisterRunFormat(runFormat);

        RunFormat baseFormat = GetNormalRunFormat(group);
        if (useDestinationStyles)
        {
            // In this branch the node must have a parent paragraph, because it is used here
            // without the null check applied above. The value under key 1000 in the final
            // revisions view is read as the style index.
            int istd = (int)node.GetParentParagraph().GetAttr(1000, RevisionsView.Final);
            if (IsTocRelatedStyle(istd))
            {
                int targetIstd = GetTargetStyleIstd(node.GetParentParagraph());
                Style targetStyle = mDocumentModel.GetStyles().GetByIstd(targetIstd, false);
                if (targetStyle != null)
                    baseFormat = targetStyle.GetExpandedRunFormat(group);
            }

            // Every key that the baseline defines is overwritten with its default value, whatever
            // the expanded format held.
            foreach (int key in baseFormat.GetKeys())
                runFormat.SetAttr(key, RunFormat.GetDefault(key));
        }
        else
        {
            // When old properties are rebuilt, keys set directly on the node's run format survive
            // even if they equal the baseline.
            int[] exceptKeys = useOldProperties ? node.GetRunFormat().GetKeys() : new int[0];
            runFormat.RemoveMatching(baseFormat, exceptKeys);
        }

        runFormat.Remove(50);

        RunFormat revisionSource = useOldProperties
            ? (RunFormat)node.GetRunFormat().GetFormatRevision().GetOldProperties()
            : node.GetRunFormat();
        // Preserved keys are copied back last, so the trimming above cannot remove them.
        revisionSource.CopyTo(runFormat, RunFormat.PreservedKeys);

        if (isInTable)
        {
            Style tableStyle = ImportTableStyle(paragraph);
            RemoveTableStyleAttributes(runFormat, tableStyle, useOldProperties);
        }

        return runFormat;
    }

    /// <summary>
    /// Works like ExpandRunFormat but with StyleFlags. TableStyle is set only for a paragraph in a
    /// source table.
    /// </summary>
    private ParagraphFormat2 ExpandParagraphFormat(Paragraph paragraph, bool useOldProperties)
    {
        StyleFlags flags = 0;
        if (paragraph.GetParentTable() != null && NodeTreeHelper.IsInside(paragraph.GetParentTable(), mDocumentModel.GetSourceDocument()))
            flags |= StyleFlags.TableStyle;

        flags |= StyleFlags.Paragraph;
        if (!paragraph.GetParaFormat().HasFormatRevision() || useOldProperties)
            flags |= StyleFlags.Expanded;

        ParagraphFormat2 paraFormat = paragraph.GetExpandedParagraphFormat(flags);
        ParagraphFormat2 baseFormat = GetNormalParagraphFormat(flags);
        if (mDocumentModel.GetOptions().UseDestinationStyles())
        {
            // For a TOC-related source style, the style index is remapped to the target style and
            // the baseline comes from that style when it exists.
            if (IsTocRelatedStyle(paragraph.GetParaFormat().GetStyleIstd()))
            {
                paraFormat.SetStyleIstd(GetTargetStyleIstd(paragraph));
                Style targetStyle = mDocumentModel.GetStyles().GetByIstd(paraFormat.GetStyleIstd(), false);
                if (targetStyle != null)
                    baseFormat = targetStyle.GetExpandedParagraphFormat(flags);
            }

            foreach (int key in baseFormat.GetKeys())
                paraFormat.SetAttr(key, ParagraphFormat2.GetDefault(key));

            // Non-TOC-related styles lose key 1000. TOC-related ones keep it, and also lose key
            // 1280 when the remapped index is itself a TOC style.
            if (!IsTocRelatedStyle(paragraph.GetParaFormat().GetStyleIstd()))
                paraFormat.Remove(1000);
            else if (StyleIndexes.IsTocStyle(paraFormat.GetStyleIstd()))
                paraFormat.Remove(1280);
        }
        else
        {
            paraFormat.RemoveMatching(baseFormat);
            paraFormat.Remove(1000);
        }

        if (paragraph.IsSpecialParagraph())
            paraFormat.ResetSpecialAttributes();

        ParagraphFormat2 revisionSource = useOldProperties
            ? (ParagraphFormat2)paragraph.GetParaFormat().GetFormatRevision().GetOldProperties()
            : paragraph.GetParaFormat();
        // Revision keys come from the paragraph's old properties or current format, and are
        // applied after the trimming so it cannot drop them.
        revisionSource.CopyTo(paraFormat, ParagraphRevisionKeys);

        AdjustParagraphFormat(paragraph, paraFormat);

        if ((flags & StyleFlags.TableStyle) != 0)
        {
            Style tableStyle = ImportTableStyle(paragraph);
            RemoveTableStyleAttributes(paraFormat, tableStyle, useOldProperties);
        }

        return paraFormat;
    }

    /// <summary>
    /// Same steps as ExpandRunFormat, with four differences: Paragraph is always in the group,
    /// there is no TOC or hyperlink handling, no keys are exempt from RemoveMatching, and theme
    /// fonts are resolved first.
    /// </summary>
    private RunFormat ExpandMarkRunFormat(Paragraph paragraph, bool useOldProperties)
    {
        AttributeGroup group = AttributeGroup.Direct | AttributeGroup.Paragraph;
        if (!mDocumentModel.GetOptions().UseDestinationStyles())
            group |= AttributeGroup.DocDefaults;

        bool isInTable = paragraph.GetParentTable() != null &&
            NodeTreeHelper.IsInside(paragraph.GetParentTable(), mDocumentModel.GetSourceDocument());
        if (!isInTable)
            group |= AttributeGroup.NoTableStyle;

        if (!paragraph.GetMarkRunFormat().HasFormatRevision() || useOldProperties)
            group |= AttributeGroup.Expanded;

        RunFormat markFormat = paragraph.GetExpandedMarkRunFormat(group);
        // Theme fonts are resolved against the destination theme before the baseline comparison,
        // and only when ThemesDiffer reports true.
        if (mDocumentModel.ThemesDiffer())
            Theme.ResolveThemeFonts(mDocumentModel.GetDestination().GetTheme(), markFormat);

        RunFormat baseFormat = GetNormalRunFormat(group);
        if (mDocumentModel.GetOptions().UseDestinationStyles())
        {
            int istd = (int)paragraph.GetAttr(1000, RevisionsView.Final);
            if (IsTocRelatedStyle(istd))
            {
                Style targetStyle = mDocumentModel.GetStyles().GetByIstd(GetTargetStyleIstd(paragraph), false);
                if (targetStyle != null)
                    baseFormat = targetStyle.GetExpandedRunFormat(group);
            }

            foreach (int key in baseFormat.GetKeys())
                markFormat.SetAttr(key, RunFormat.GetDefault(key));
        }
        else
        {
            markFormat.RemoveMatching(baseFormat);
        }

        markFormat.Remove(50);

        RunFormat revisionSource = useOldProperties
            ? (RunFormat)paragraph.GetMarkRunFormat().GetFormatRevision().GetOldProperties()
            : paragraph.GetMarkRunFormat();
        revisionSource.CopyTo(markFormat, RunFormat.PreservedKeys);

        if (isInTable)
        {
            Style tableStyle = ImportTableStyle(paragraph);
            RemoveTableStyleAttributes(markFormat, tableStyle, useOldProperties);
        }

        return markFormat;
    }

    /// <summary>
    /// Looks up a style in this order: an existing style with the same name, then for built-in
    /// styles a matching style, then a copy of the default built-in with the same identifier. A
    /// non-built-in style is imported as a copy.
    /// </summary>
    private Style ImportStyle(Style style)
    {
        Style existing = mDocumentModel.GetStyles().GetByName(style.Name, false);
        if (existing != null)
            return existing;

        if (style.BuiltIn)
        {
            StyleCollection styles = mDocumentModel.GetStyles();
            Style matching = styles.FindMatching(style);
            if (matching != null)
                return matching;

            Style builtInStyle = styles.GetDefaultStyles().GetByIdentifier(style.StyleIdentifier, false);
            return styles.AddCopy(builtInStyle);
        }

        return mDocumentModel.GetStyles().ImportCopy(style);
    }

    /// <summary>
    /// Returns null when the paragraph has no table style; RemoveTableStyleAttributes then does
    /// nothing.
    /// </summary>
    private Style ImportTableStyle(Paragraph paragraph)
    {
        Style tableStyle = BidiHelper.GetTableStyle(paragraph);
        if (tableStyle != null)
            return mDocumentModel.GetStyles().Import(mDocumentModel, tableStyle);

        return null;
    }

    private void RemoveTableStyleAttributes(AttributeContainer attributes, Style tableStyle, bool useOldProperties)
    {
        if (tableStyle == null)
            return;

        bool isLegacyTableStyle = BidiHelper.IsLegacyTableStyle(mDocumentModel.GetCompatibilityOptions(), (TableStyle)tableStyle);
        bool isRunFormat = attributes is RunFormat;

        PropertyCollection styleProperties;
        if (!isRunFormat)
            styleProperties = tableStyle.GetParagraphFormat();
        else
            styleProperties = tableStyle.GetRunFormat();

        // When old properties are rebuilt and the table style itself is revised, its old
        // properties are the ones compared.
        if (useOldProperties && styleProperties.HasFormatRevision())
            styleProperties = styleProperties.GetFormatRevision().GetOldProperties();

        AttributeContainer normalProperties = null;
        if (mNormalStyle != null)
        {
            if (!isRunFormat)
                normalProperties = mNormalStyle.GetParagraphFormat();
            else
                normalProperties = mNormalStyle.GetRunFormat();
        }

        // The loop walks backwards so that RemoveAt does not shift entries still to be visited. An
        // attribute is removed when the table style gives the same value and Normal either lacks
        // the key, or the table style is legacy and Normal holds a listed default. Example: Normal
        // lacks key K, the table style has K=X and the attribute is K=X, so it is removed; with
        // K=Y it stays.
        for (int i = attributes.GetCount() - 1; i >= 0; i--)
        {
            int key = attributes.GetKeyAt(i);
            object tableValue = styleProperties[key];
            if (tableValue != null)
            {
                object normalValue = normalProperties != null ? normalProperties[key] : null;
                if (normalValue == null || isLegacyTableStyle && IsNormalDefaultValue(key, normalValue))
                {
                    if (tableValue.Equals(attributes[key]))
                        attributes.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Only these three keys count: 190 and 350 when their value is 24, and 1020 when it is Left.
    /// </summary>
    private static bool IsNormalDefaultValue(int key, object value)
    {
        switch (key)
        {
            case 190:
            case 350:
                return (int)value == 24;
            case 1020:
                return (ParagraphAlignment)value == ParagraphAlignment.Left;
            default:
                return false;
        }
    }

    private RunFormat GetNormalRunFormat(AttributeGroup group)
    {
        if ((group & AttributeGroup.Paragraph) == 0)
            return mNormalCopy.GetRunFormat();

        return mNormalParagraphCopy.GetRunFormat();
    }

    private ParagraphFormat2 GetNormalParagraphFormat(StyleFlags flags)
    {
        if ((flags & StyleFlags.Paragraph) == 0)
            return mNormalCopy.GetParagraphFormat();

        return mNormalParagraphCopy.GetParagraphFormat();
    }

    /// <summary>
    /// True for a TOC style index, or for the index of the source's ListParagraph style when that
    /// style exists.
    /// </summary>
    private bool IsTocRelatedStyle(int istd)
    {
        if (StyleIndexes.IsTocStyle(istd))
            return true;

        Style listParagraph = mDocumentModel.GetSourceStyles().GetByIdentifier(StyleIdentifier.ListParagraph, false);
        if (listParagraph != null && listParagraph.GetIstd() == istd)
            return true;

        return false;
    }

    /// <summary>
    /// Tries the style index map first, then a matching style in the model. If neither yields an
    /// index, it returns 0.
    /// </summary>
    private int GetTargetStyleIstd(Paragraph paragraph)
    {
        int istd = mDocumentModel.GetStyleIndexMap()[paragraph.GetParaFormat().GetStyleIstd()];
        if (!RadicalTemplates.IsUndefined(istd))
            return istd;

        Style matching = mDocumentModel.GetStyles().FindMatching(paragraph.GetStyle());
        if (matching != null)
            return matching.GetIstd();

        return 0;
    }

    /// <summary>
    /// A count above zero means a TOC field start has been seen without its end.
    /// </summary>
    private bool IsInsideToc()
    {
        int count;
        mFieldCounts.TryGetValue(FieldType.FieldTOC, out count);
        return count > 0;
    }

    private bool IsInsideHyperlink()
    {
        int count;
        mFieldCounts.TryGetValue(FieldType.FieldHyperlink, out count);
        return count > 0;
    }

    /// <summary>
    /// Revision attribute keys that survive replacement of a target's paragraph format and run
    /// format.
    /// </summary>
    private static readonly int[] ParagraphRevisionKeys = new int[] { 1580, 1610, 1620, 1630, 1640 };
    private static readonly int[] RunRevisionKeys = new int[] { 12, 14, 13, 15, 10010 };

    private readonly DocumentModel mDocumentModel;
    private readonly Style mNormalStyle;
    /// <summary>
    /// Nesting depth per field type, changed only by CountField.
    /// </summary>
    private readonly Dictionary<FieldType, int> mFieldCounts = new Dictionary<FieldType, int>();
    private readonly Style mNormalCopy = Style.Create(StyleType.Paragraph);
    private readonly Style mNormalParagraphCopy = Style.Create(StyleType.Paragraph);
}
