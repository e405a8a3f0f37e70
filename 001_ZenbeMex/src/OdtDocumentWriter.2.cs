/*
 * Serialises a Document's styles, lists, note and line-numbering settings, page layouts and master
 * pages through one AttributeWriter2 obtained from the visitor. WriteDocument runs a fixed
 * sequence: font declarations, the styles element, master styles with page layouts, then master
 * pages. The visitor carries state between these steps: its layout mode is switched before each
 * phase that visits headers and footers, and its counters are reset around the master styles. The
 * mHeadersFooters array is shared state that remembers, for each header/footer type, the last one
 * that had content, so a later section without its own content inherits it. Every phase that walks
 * sections clears that array first. Every StartElement is closed with the same looked-up name.
 */
using System;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Lists;
using ZenbeMex.Settings;

internal sealed partial class OdtDocumentWriter
{
    /// <summary>
    /// This is the single output sink for every element below. The constructor creates it from the
    /// visitor for one looked-up part name.
    /// </summary>
    private readonly AttributeWriter2 mWriter;
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly OdtWriterVisitor mVisitor;
    private readonly DocumentWriter2 mDocumentWriter;
    private readonly ImageContext mImageContext;
    private readonly ImageExporter mImageExporter;
    private readonly FieldWriter mFieldWriter;
    private readonly FontDeclarationWriter mFontDeclarationWriter;
    private readonly ParagraphPropertyWriter mParagraphPropertyWriter;
    /// <summary>
    /// Indexed by (int)HeaderFooterType. While sections are walked in order, it keeps the most
    /// recent header or footer with children for each type, so that one carries over to later
    /// sections.
    /// </summary>
    private readonly HeaderFooter[] mHeadersFooters;

    internal OdtDocumentWriter(OdtWriterVisitor visitor, DocumentWriter2 documentWriter, ImageContext imageContext,
        ImageExporter imageExporter, FieldWriter fieldWriter)
    {
        mVisitor = visitor;
        mDocumentWriter = documentWriter;
        mImageContext = imageContext;
        mImageExporter = imageExporter;
        mFieldWriter = fieldWriter;
        // The content writer, font writer and paragraph writer are built from the visitor. The
        // image, field and document writers are supplied by the caller.
        mWriter = visitor.CreateContentWriter(StringTable2.Lookup(-2076285203));
        mHeadersFooters = new HeaderFooter[HeaderFooterTypeCount];
        mFontDeclarationWriter = new FontDeclarationWriter(mVisitor);
        mParagraphPropertyWriter = new ParagraphPropertyWriter(mVisitor);
    }

    /// <summary>
    /// This is the length of mHeadersFooters, so every HeaderFooterType value used as an index must
    /// be below it.
    /// </summary>
    private static readonly int HeaderFooterTypeCount = ReflectionHelper.GetEnumCount(typeof(HeaderFooterType), 6);

    internal void WriteDocument()
    {
        // Fonts, styles, master styles and master pages are written in this fixed order between
        // StartDocument and EndDocument. Each later phase sets its own visitor layout mode.
        mWriter.StartDocument(mVisitor);
        mFontDeclarationWriter.Write();
        WriteStyles();
        WriteMasterStyles();
        WriteMasterPages();
        mWriter.EndDocument();
    }

    private void WriteStyles()
    {
        // Headers and footers are visited in HeaderFooterStyles mode before the styles element
        // opens. The visitor is switched to Styles mode only after that pass.
        CollectHeaderFooterStyles();
        mVisitor.SetLayoutMode(ExportFlags3.Styles);
        mWriter.StartElement(StringTable2.Lookup(-2076583263));
        WriteArrowSettings();
        WriteStringProperties();
        WriteLinkTargets();
        WriteDefaultStyles();
        WriteNamedStyles();
        WriteLists();
        WriteNoteConfigurations();
        WriteLineNumberingConfiguration();
        mWriter.EndElement(StringTable2.Lookup(-2076583263));
    }

    private void CollectHeaderFooterStyles()
    {
        mVisitor.SetLayoutMode(ExportFlags3.HeaderFooterStyles);
        ClearHeadersFooters();
        // Walks sections through sibling links and visits every one, not only those that start a
        // new page as WriteMasterStyles does.
        for (Section section = (Section)mVisitor.GetDocument().FirstChild; section != null; section = (Section)section.NextSibling)
        {
            VisitHeadersFooters(section);
        }
    }

    private void WriteLineNumberingConfiguration()
    {
        // Line numbering is read from the first section only.
        SectionProperties props = mVisitor.GetDocument().FirstSection.GetSectionProperties();
        object countBy = props.GetValue(2120);
        // Key 2120 gates the whole element: null or 0 writes nothing. Otherwise the same value is
        // written below as an integer attribute.
        if (countBy == null || (int)countBy == 0)
            return;

        object restart = props.GetValue(2180);
        object distance = props.GetValue(2110);
        mWriter.StartElement(StringTable2.Lookup(-2076603044));
        mWriter.WriteAttribute(StringTable2.Lookup(-2076600933), StringTable2.Lookup(-2076897078));
        mWriter.WriteAttribute(StringTable2.Lookup(-2076603019), (int)countBy);
        // The distance comes from GetLineNumberingDistance, not from the raw 2110 value.
        mWriter.WriteAttribute(StringTable2.Lookup(-2076602984), mVisitor.FormatLength(props.GetLineNumberingDistance()));
        // The flag attribute is added when either 2180 or 2110 is set, whatever their values.
        if (restart != null || distance != null)
            mWriter.WriteAttribute(StringTable2.Lookup(-2076602994), StringTable2.Lookup(-2076897078));
        mWriter.EndElement(StringTable2.Lookup(-2076603044));
    }

    private void WriteStringProperties()
    {
        for (int i = 0; i < mVisitor.GetContentStyles().GetCount(); i++)
        {
            // Each content-style item is cast to StringProperties and becomes one element. An item
            // of another type throws InvalidCastException.
            StringProperties props = (StringProperties)mVisitor.GetContentStyles().GetItem(i);
            mWriter.StartElement(StringTable2.Lookup(-2076598650));
            mWriter.WriteAttribute(StringTable2.Lookup(-2076602965), props.GetLabel());
            mWriter.WriteAttribute(StringTable2.Lookup(-2076602917), props.GetValue());
            mWriter.WriteAttribute(StringTable2.Lookup(-2076602941), props.GetTitle());
            mWriter.WriteAttribute(StringTable2.Lookup(-2076602894), props.GetSubject());
            // Author, comments and category pass through WriteScaledAttribute. The other fields
            // are written as they are.
            WriteScaledAttribute(StringTable2.Lookup(-2076602911), props.GetAuthor());
            mWriter.WriteAttribute(StringTable2.Lookup(-2076603383), props.GetKeywords());
            WriteScaledAttribute(StringTable2.Lookup(-2076603336), props.GetComments());
            WriteScaledAttribute(StringTable2.Lookup(-2076603360), props.GetCategory());
            mWriter.EndElement(StringTable2.Lookup(-2076598650));
        }
    }

    private void WriteScaledAttribute(string name, string value)
    {
        // A value is rewritten only under strict schema 1.1, when it is valid and ends with the
        // looked-up suffix. The suffix is stripped, the rest is parsed and divided by 10000, and
        // the result is formatted into a template, so a number part of 25000 becomes 2.5. Any
        // other value, including null, is written unchanged.
        if (mVisitor.GetSaveOptions().IsStrictSchema11 && StringHelper.IsValid(value) &&
            value.EndsWith(StringTable2.Lookup(-2076896335), StringComparison.Ordinal))
        {
            double number = NumberFormatter3.ParseDouble(value.Replace(StringTable2.Lookup(-2076896335), string.Empty));
            mWriter.WriteAttribute(name, string.Format(StringTable2.Lookup(-2076603308), NumberFormatter3.FormatDouble(number / 10000d)));
            return;
        }

        mWriter.WriteAttribute(name, value);
    }

    private void WriteLinkTargets()
    {
        for (int i = 0; i < mVisitor.GetMasterStyles().GetCount(); i++)
        {
            // Master-style items are cast to LinkTarget, and each becomes one element with eleven
            // name/value attribute pairs.
            LinkTarget target = (LinkTarget)mVisitor.GetMasterStyles().GetItem(i);
            // The array alternates attribute name and value, so every name must stay directly
            // before its value.
            mWriter.WriteElement(StringTable2.Lookup(-2076582435), new object[]
            {
                StringTable2.Lookup(-2076602965), target.GetLabel(),
                StringTable2.Lookup(-2076602917), target.GetValue(),
                StringTable2.Lookup(-2076602941), target.Name,
                StringTable2.Lookup(-2076603328), target.Target,
                StringTable2.Lookup(-2076603278), target.Text,
                StringTable2.Lookup(-2076603284), target.Tooltip,
                StringTable2.Lookup(-2076603245), target.Anchor,
                StringTable2.Lookup(-2076603263), target.Prefix,
                StringTable2.Lookup(-2076603222), target.Suffix,
                StringTable2.Lookup(-2076603171), target.Label,
                StringTable2.Lookup(-2076603142), target.Description
            });
        }
    }

    private void WriteArrowSettings()
    {
        for (int i = 0; i < mVisitor.GetStyleRegistry().GetCount(); i++)
        {
            // Style-registry items are cast to ArrowSettings and written with label, value, view
            // box and path data.
            ArrowSettings arrow = (ArrowSettings)mVisitor.GetStyleRegistry().GetItem(i);
            mWriter.WriteElement(StringTable2.Lookup(-2076603167), new object[]
            {
                StringTable2.Lookup(-2076602965), arrow.GetLabel(),
                StringTable2.Lookup(-2076602917), arrow.GetValue(),
                StringTable2.Lookup(-2076580265), arrow.GetViewBox(),
                StringTable2.Lookup(-2076602601), arrow.GetPathData()
            });
        }
    }

    private void WriteNoteConfigurations()
    {
        // The footnote configuration is written before the endnote configuration.
        WriteNoteConfiguration(false);
        WriteNoteConfiguration(true);
    }

    private void WriteNoteConfiguration(bool isEndnote)
    {
        Document doc = mVisitor.GetDocument();
        // Both option sets are handled through IListNumbering, so one method serves both kinds of
        // note.
        IListNumbering options = isEndnote ? (IListNumbering)doc.EndnoteOptions : doc.FootnoteOptions;

        mWriter.StartElement(StringTable2.Lookup(-2076582137));
        mWriter.WriteAttribute(StringTable2.Lookup(-2076598475), isEndnote ? StringTable2.Lookup(-2076404543) : StringTable2.Lookup(-2076404528));
        mWriter.WriteAttribute(StringTable2.Lookup(-2076599293), NumberStyleNames.GetStyleName(options.NumberStyle));
        // The start number is written minus one, so a start of 1 becomes "0". A start of 0 or
        // below writes no attribute.
        if (options.StartNumber > 0)
            mWriter.WriteAttribute(StringTable2.Lookup(-2076602621), (options.StartNumber - 1).ToString());
        mWriter.WriteAttribute(StringTable2.Lookup(-2076602572), ValueConverter2.ToOdtValue(options.GetNumbering()));
        mWriter.WriteAttribute(StringTable2.Lookup(-2076602538), ValueConverter2.ToOdtValue(options.RestartRule));
        // The reference and text style attributes are omitted when the document has no such style.
        WriteStyleNameAttribute(StringTable2.Lookup(-2076602512), isEndnote ? StyleIdentifier.EndnoteReference : StyleIdentifier.FootnoteReference);
        WriteStyleNameAttribute(StringTable2.Lookup(-2076602479), isEndnote ? StyleIdentifier.EndnoteText : StyleIdentifier.FootnoteText);
        mWriter.EndElement(StringTable2.Lookup(-2076582137));
    }

    private void WriteStyleNameAttribute(string name, StyleIdentifier styleIdentifier)
    {
        StyleCollection styles = mVisitor.GetDocument().Styles;
        if (styles.HasStyle(styleIdentifier))
            mWriter.WriteAttribute(name, ValueConverter2.ToOdtValue(styles[styleIdentifier]));
    }

    private void WriteLists()
    {
        foreach (List list in mVisitor.GetDocument().Lists)
        {
            // The level paragraph styles come before the list style. StartTextLevel refers to them
            // through the same list-id/level name format.
            WriteListLevelParagraphStyles(list);
            WriteListStyle(list);
        }
    }

    private void WriteListLevelParagraphStyles(List list)
    {
        // A multi-level list has 9 levels and any other list has only level 0. WriteListLevels
        // applies the same rule, and the two must agree.
        int levelCount = list.IsMultiLevel ? 9 : 1;
        for (int i = 0; i < levelCount; i++)
        {
            ListLevel level = list.GetListLevel(i);
            // Only levels with run properties and no picture bullet get a paragraph style. For
            // example, a level with no run properties is skipped.
            if (level.GetRunProperties().Count() > 0 && !level.HasPictureBullet())
                mDocumentWriter.WriteListLevel(level, list, string.Format(StringTable2.Lookup(-2076602443), list.ListId, i));
        }
    }

    private void WriteListStyle(List list)
    {
        mWriter.StartElement(StringTable2.Lookup(-2076602401));
        // The list style name is formatted from the list id alone.
        mWriter.WriteNameAttribute(string.Format(StringTable2.Lookup(-2076600380), list.ListId));
        WriteListLevels(list);
        mWriter.EndElement(StringTable2.Lookup(-2076602401));
    }

    private void WriteListLevels(List list)
    {
        int levelCount = list.IsMultiLevel ? 9 : 1;
        for (int i = 0; i < levelCount; i++)
        {
            WriteListLevel(list.GetListLevel(i), list.ListId, i);
        }
    }

    private void WriteListLevel(ListLevel level, int listId, int levelIndex)
    {
        // The start helpers open one of three elements and return its name, which is passed to
        // EndElement so the close matches the open.
        string elementName = StartListLevel(level, listId, levelIndex);
        // The level attribute is 1-based: index 0 is written as 1.
        mWriter.WriteAttribute(StringTable2.Lookup(-2076602431), levelIndex + 1);
        // The position element is written only when HasLevelPosition finds a non-default value.
        if (HasLevelPosition(level))
            WriteLevelProperties(level);
        // Text properties are closed whenever they were opened.
        if (mFieldWriter.StartTextProperties((IPropertyStore)null, level.GetRunProperties()))
            mFieldWriter.EndTextProperties(false);
        mWriter.EndElement(elementName);
    }

    private string StartListLevel(ListLevel level, int listId, int levelIndex)
    {
        // Picture bullets take the image branch. Any other level is a number or a bullet depending
        // on NumberStyle.
        if (!level.HasPictureBullet())
            return StartTextLevel(level, listId, levelIndex);
        return StartImageLevel(level);
    }

    private string StartTextLevel(ListLevel level, int listId, int levelIndex)
    {
        string numberFormat = level.NumberFormat;
        string elementName = StartNumberOrBulletLevel(level, levelIndex, numberFormat);
        // Writes the per-level paragraph style name in the same format that
        // WriteListLevelParagraphStyles uses.
        mWriter.WriteAttribute(StringTable2.Lookup(-2076599540), string.Format(StringTable2.Lookup(-2076602443), listId, levelIndex));
        mWriter.WriteAttribute(StringTable2.Lookup(-2076602384), ValueConverter2.ToOdtValue(numberFormat, levelIndex));
        mWriter.WriteAttribute(StringTable2.Lookup(-2076602855), ValueConverter2.ToOdtValue(level, levelIndex));
        return elementName;
    }

    private string StartNumberOrBulletLevel(ListLevel level, int levelIndex, string numberFormat)
    {
        if (level.NumberStyle != NumberStyle.Bullet)
            return StartNumberLevel(level, levelIndex, numberFormat);
        return StartBulletLevel(level);
    }

    private string StartNumberLevel(ListLevel level, int levelIndex, string numberFormat)
    {
        mWriter.StartElement(StringTable2.Lookup(-2076602878));
        mWriter.WriteRequiredAttribute(StringTable2.Lookup(-2076599293), NumberStyleNames.GetStyleName(level.NumberStyle));
        mWriter.WriteAttribute(StringTable2.Lookup(-2076602841), ValueConverter2.ToOdtLevels(numberFormat, levelIndex));
        // StartAt is written only when it is above 1; for example, 3 gives "3".
        if (level.StartAt > 1)
            mWriter.WriteAttribute(StringTable2.Lookup(-2076602621), level.StartAt.ToString());
        return StringTable2.Lookup(-2076602878);
    }

    private string StartBulletLevel(ListLevel level)
    {
        mWriter.StartElement(StringTable2.Lookup(-2076302198));
        mWriter.WriteAttribute(StringTable2.Lookup(-2076602803), GetBulletChar(level));
        return StringTable2.Lookup(-2076302198);
    }

    private string StartImageLevel(ListLevel level)
    {
        mWriter.StartElement(StringTable2.Lookup(-2076302161));
        // The image exporter writes the picture bullet shape under the same element name that was
        // just opened.
        mImageExporter.WriteImage(StringTable2.Lookup(-2076302161), level.GetPictureBulletShape());
        return StringTable2.Lookup(-2076302161);
    }

    private string GetBulletChar(ListLevel level)
    {
        // The first character of the cleaned number format becomes the bullet. An invalid result
        // falls back to a looked-up default.
        string text = mWriter.CleanText(level.NumberFormat);
        if (!StringHelper.IsValid(text))
            return StringTable2.Lookup(-2076895500);
        return text.Substring(0, 1);
    }

    private static bool HasLevelPosition(ListLevel level)
    {
        // A left-aligned level with zero text and number positions and no picture bullet returns
        // false, so no position element is written for it.
        return !MathUtil.IsZero(level.TextPosition) || !MathUtil.IsZero(level.NumberPosition) ||
            level.Alignment != ListLevelAlignment.Left || level.HasPictureBullet();
    }

    private void WriteLevelProperties(ListLevel level)
    {
        mWriter.StartElement(StringTable2.Lookup(-2076302381));
        // The label width is the text position minus the number position; for example, 36 and 18
        // give 18.
        string labelWidth = mVisitor.FormatLengthValue(level.TextPosition - level.NumberPosition);
        // The two branches reuse one attribute name for different values. It holds the text
        // position when the level is right-aligned and the label width otherwise.
        if (level.Alignment == ListLevelAlignment.Right)
        {
            mWriter.WriteAttribute(StringTable2.Lookup(-2076602762), mVisitor.FormatLengthValue(level.TextPosition));
            mWriter.WriteAttribute(StringTable2.Lookup(-2076602733), labelWidth);
        }
        else
        {
            mWriter.WriteAttribute(StringTable2.Lookup(-2076602691), mVisitor.FormatLengthValue(level.NumberPosition));
            mWriter.WriteAttribute(StringTable2.Lookup(-2076602762), labelWidth);
        }
        mWriter.WriteAttribute(StringTable2.Lookup(-2076302351), ValueConverter2.ToOdtValue(level.Alignment));
        WritePictureBulletSize(level);
        // For Tab or Nothing, a fixed attribute is written, followed by a nested element holding
        // the trailing character, tab position and indent.
        if (HasNoTrailingChar(level))
        {
            mWriter.WriteAttribute(StringTable2.Lookup(-2076602715), StringTable2.Lookup(-2076602633));
            mWriter.StartElement(StringTable2.Lookup(-2076302741));
            mWriter.WriteAttribute(StringTable2.Lookup(-2076606183), ValueConverter2.ToOdtValue(level.TrailingCharacter));
            mWriter.WriteAttribute(StringTable2.Lookup(-2076606204), mVisitor.FormatLength(level.GetTabStopInfo().GetPosition()));
            mWriter.WriteAttribute(StringTable2.Lookup(-2076302708), mVisitor.FormatLength(level.GetTabStopInfo().GetIndent()));
            mWriter.EndElement(StringTable2.Lookup(-2076302741));
        }
        mWriter.EndElement(StringTable2.Lookup(-2076302381));
    }

    /// <summary>
    /// Returns true for Tab and for Nothing, and false for every other trailing character.
    /// </summary>
    internal static bool HasNoTrailingChar(ListLevel level)
    {
        ListTrailingCharacter trailingCharacter = level.TrailingCharacter;
        return trailingCharacter == ListTrailingCharacter.Tab || trailingCharacter == ListTrailingCharacter.Nothing;
    }

    private void WritePictureBulletSize(ListLevel level)
    {
        if (!level.HasPictureBullet())
            return;

        // Scales a picture bullet taller than the font down to the font size and keeps its aspect
        // ratio. For example, a 12 pt font and a picture 24 pt high and 48 pt wide give 12 high
        // and 24 wide. A picture no taller than the font keeps its size.
        double fontSize = UnitConverter.ToPoints(level.GetRunProperties().GetFontSize());
        SizeF size = level.GetPictureBulletShape().SizeInPoints;
        double height = size.Height;
        size = level.GetPictureBulletShape().SizeInPoints;
        double width = size.Width;
        if (fontSize < height)
        {
            width *= fontSize / height;
            height = fontSize;
        }
        mWriter.WriteAttribute(StringTable2.Lookup(-2076606161), mVisitor.FormatLengthValue(width));
        mWriter.WriteAttribute(StringTable2.Lookup(-2076606120), mVisitor.FormatLengthValue(height));
    }

    private void WriteDefaultStyles()
    {
        // The paragraph default is written first, then three graphic-type defaults.
        WriteDefaultParagraphStyle();
        WriteDefaultGraphicStyles();
    }

    private void WriteDefaultParagraphStyle()
    {
        StyleCollection styles = mVisitor.GetDocument().Styles;
        Style normal = styles[StyleIdentifier.Normal];
        // Each WriteInstruction in these methods is followed by EndElement with one fixed
        // looked-up name, so the writer's open/close balance depends on that pairing.
        mDocumentWriter.WriteInstruction(StringTable2.Lookup(-2076890679));
        // The Normal style is written with the document-wide default paragraph and run properties.
        mParagraphPropertyWriter.WriteNodeWithOptions(normal, styles.GetDefaultParagraphProperties(), true);
        mFieldWriter.WriteTextProperties(normal, styles.GetDefaultRunProperties(), true);
        mWriter.EndElement(StringTable2.Lookup(-2076579686));
    }

    private void WriteDefaultGraphicStyles()
    {
        mDocumentWriter.WriteInstruction(StringTable2.Lookup(-2076873820));
        // Each object array holds one attribute name followed by its value.
        mWriter.WriteElement(StringTable2.Lookup(-2076588793), new object[] { StringTable2.Lookup(-2076606136), StringTable2.Lookup(-2076606089) });
        mWriter.EndElement(StringTable2.Lookup(-2076579686));
        mDocumentWriter.WriteInstruction(StringTable2.Lookup(-2076434273));
        mWriter.WriteElement(StringTable2.Lookup(-2076588826), new object[] { StringTable2.Lookup(-2076606106), true });
        mWriter.EndElement(StringTable2.Lookup(-2076579686));
        mDocumentWriter.WriteInstruction(StringTable2.Lookup(-2076434368));
        mWriter.WriteElement(StringTable2.Lookup(-2076588692), new object[] { StringTable2.Lookup(-2076606023), true });
        mWriter.EndElement(StringTable2.Lookup(-2076579686));
    }

    private void WriteNamedStyles()
    {
        StyleCollection styles = mVisitor.GetDocument().Styles;
        for (int i = 0; i < styles.Count; i++)
        {
            Style style = styles[i];
            // Only styles that pass ValidateStyle are written, and the visitor's warning callback
            // is passed to that check.
            if (DocumentHelpers.ValidateStyle(style, mVisitor.GetWarningCallback(), WarningSource.Odt))
                mDocumentWriter.WriteStyle(style);
        }
        // A reference style is added only if it is absent from the collection and its visitor flag
        // is set: IsInLink for the footnote reference and IsInFootnote for the endnote reference.
        WriteMissingStyle(styles, StyleIdentifier.FootnoteReference, mVisitor.IsInLink());
        WriteMissingStyle(styles, StyleIdentifier.EndnoteReference, mVisitor.IsInFootnote());
    }

    private void WriteMissingStyle(StyleCollection styles, StyleIdentifier styleIdentifier, bool isUsed)
    {
        if (!styles.HasStyle(styleIdentifier) && isUsed)
            mDocumentWriter.WriteStyle(styles[styleIdentifier]);
    }

    private void WriteMasterStyles()
    {
        mVisitor.SetLayoutMode(ExportFlags3.MasterStyles);
        // Counters are reset on entry and again on exit, so the master-pages phase also starts
        // from reset counters.
        mVisitor.ResetCounters();
        // Clearing the carry-over array restarts header/footer inheritance from the first section.
        ClearHeadersFooters();
        Section firstSection = (Section)mVisitor.GetDocument().FirstChild;
        mWriter.StartElement(StringTable2.Lookup(-2076582789));
        // The image context is reset before any page layout can write a background image.
        mImageContext.Reset();
        for (Section section = firstSection; section != null; section = (Section)section.NextSibling)
        {
            // Only sections that start a new page get a page layout and a header/footer visit.
            // Other sections add nothing here, not even carry-over content.
            if (OdtWriterVisitor.StartsNewPage(section))
            {
                // WritePageLayout runs first, and its GetHeaderFooter calls already record this
                // section's primary header and footer in the carry-over array.
                WritePageLayout(section);
                VisitHeadersFooters(section);
            }
        }
        mWriter.EndElement(StringTable2.Lookup(-2076582789));
        mVisitor.ResetCounters();
    }

    private void VisitHeadersFooters(Section section)
    {
        // With a different first page, the first-page headers and footers are accepted before the
        // primary ones.
        if (section.PageSetup.DifferentFirstPageHeaderFooter)
            AcceptHeadersFooters(section, true);
        AcceptHeadersFooters(section, false);
    }

    private void WritePageLayout(Section section)
    {
        mWriter.StartElement(StringTable2.Lookup(-2076585463));
        mWriter.WriteAttribute(StringTable2.Lookup(-2076581694), GetPageLayoutName(section));
        WritePageLayoutProperties(section);
        // A header style element is written when the section has, or inherits, a primary header
        // with content. The footer follows the same rule.
        if (GetHeaderFooter(section, HeaderFooterType.HeaderPrimary) != null)
            WriteHeaderFooterStyle(section, true);
        if (GetHeaderFooter(section, HeaderFooterType.FooterPrimary) != null)
            WriteHeaderFooterStyle(section, false);
        mWriter.EndElement(StringTable2.Lookup(-2076585463));
    }

    private void WriteMasterPage(Section section, string name)
    {
        if (!OdtWriterVisitor.StartsNewPage(section))
            return;

        mVisitor.SetLayoutMode(ExportFlags3.MasterPage);
        bool differentFirstPage = section.PageSetup.DifferentFirstPageHeaderFooter;
        // A null name uses the section's label. The next-page name uses the 0-based section index,
        // unlike GetPageLayoutName, which adds 1.
        string masterPageName = name == null ? DocumentWriter2.SectionLabel(mVisitor, section) : name;
        string nextPageName = string.Format(StringTable2.Lookup(-2076605986), mVisitor.GetDocument().Sections.IndexOf(section));
        // A different first page produces two master pages: the first points to the second through
        // the next-page attribute, and the second has no successor.
        if (differentFirstPage)
        {
            WriteMasterPageElement(section, masterPageName, nextPageName, true);
            WriteMasterPageElement(section, nextPageName, null, false);
            return;
        }
        WriteMasterPageElement(section, masterPageName, null, false);
    }

    private void WriteMasterPageElement(Section section, string name, string nextName, bool isFirstPage)
    {
        mWriter.StartElement(StringTable2.Lookup(-2076301777));
        mWriter.WriteNameAttribute(name);
        mWriter.WriteAttribute(StringTable2.Lookup(-2076606010), GetPageLayoutName(section));
        mWriter.WriteAttribute(StringTable2.Lookup(-2076605983), nextName);
        // A master page with the special looked-up name gets no header or footer content.
        if (name != StringTable2.Lookup(-2076979914))
            AcceptHeadersFooters(section, isFirstPage);
        mWriter.EndElement(StringTable2.Lookup(-2076301777));
    }

    private void WriteHeaderFooterStyle(Section section, bool isHeader)
    {
        string elementName = isHeader ? StringTable2.Lookup(-2076606412) : StringTable2.Lookup(-2076606451);
        SectionProperties props = section.GetSectionProperties();
        mWriter.StartElement(elementName);
        mWriter.StartElement(StringTable2.Lookup(-2076303277));
        // The height is the margin minus the header or footer distance; for example, a top margin
        // of 1440 and a header distance of 720 give 720, which the visitor then formats.
        int height = isHeader
            ? props.GetTopMargin() - props.GetHeaderDistance()
            : props.GetBottomMargin() - props.GetFooterDistance();
        mWriter.WriteAttribute(StringTable2.Lookup(-2076600413), mVisitor.FormatLength(height));
        mWriter.WriteAttribute(StringTable2.Lookup(-2076606381), StringTable2.Lookup(-2076897078));
        mWriter.EndElement(StringTable2.Lookup(-2076303277));
        mWriter.EndElement(elementName);
    }

    private void WriteMasterPages()
    {
        Document doc = mVisitor.GetDocument();
        // Clearing the carry-over array makes the master pages rebuild inheritance from the first
        // section.
        ClearHeadersFooters();
        mWriter.StartElement(StringTable2.Lookup(-2076606337));
        for (Section section = (Section)doc.FirstChild; section != null; section = (Section)section.NextSibling)
        {
            // Every section is offered here, but WriteMasterPage skips any section that does not
            // start a new page.
            WriteDefaultMasterPage(section);
        }
        // When the visitor reports IsInFootnote, an extra master page with a special name is
        // written for the last section, but only if that section starts a new page.
        if (mVisitor.IsInFootnote())
            WriteMasterPage(doc.LastSection, StringTable2.Lookup(-2076979914));
        mWriter.EndElement(StringTable2.Lookup(-2076606337));
    }

    private void WriteDefaultMasterPage(Section section)
    {
        WriteMasterPage(section, null);
    }

    private void AcceptHeadersFooters(Section section, bool isFirstPage)
    {
        // First-page mode swaps in the First types for header and footer. The even-page types are
        // added in both modes when odd and even headers are enabled.
        AcceptHeaderFooter(section, isFirstPage ? HeaderFooterType.HeaderFirst : HeaderFooterType.HeaderPrimary);
        AcceptHeaderFooter(section, isFirstPage ? HeaderFooterType.FooterFirst : HeaderFooterType.FooterPrimary);
        if (section.PageSetup.OddAndEvenPagesHeaderFooter)
        {
            AcceptHeaderFooter(section, HeaderFooterType.HeaderEven);
            AcceptHeaderFooter(section, HeaderFooterType.FooterEven);
        }
    }

    private void AcceptHeaderFooter(Section section, HeaderFooterType headerFooterType)
    {
        HeaderFooter headerFooter = GetHeaderFooter(section, headerFooterType);
        if (headerFooter != null)
            headerFooter.Accept(mVisitor);
    }

    private HeaderFooter GetHeaderFooter(Section section, HeaderFooterType headerFooterType)
    {
        // A section's own header or footer is used and remembered only if it has children.
        // Otherwise the last one remembered for that type is returned, which may be null. For
        // example, if section 1 has a primary header and section 2's is empty, section 2 gets
        // section 1's header.
        HeaderFooter headerFooter = section.HeadersFooters[headerFooterType];
        if (headerFooter != null && headerFooter.HasChildNodes)
            mHeadersFooters[(int)headerFooter.HeaderFooterType] = headerFooter;
        else
            headerFooter = mHeadersFooters[(int)headerFooterType];
        return headerFooter;
    }

    private void ClearHeadersFooters()
    {
        Array.Clear(mHeadersFooters, 0, mHeadersFooters.Length);
    }

    private string GetPageLayoutName(Section section)
    {
        // Page layout names are 1-based: the first section's name is formatted with 1.
        return string.Format(StringTable2.Lookup(-2076606364), mVisitor.GetDocument().Sections.IndexOf(section) + 1);
    }

    private void WritePageLayoutProperties(Section section)
    {
        Document doc = mVisitor.GetDocument();
        SectionColumnsWriter columnsWriter = new SectionColumnsWriter(mVisitor);
        // Column properties are read before the element opens and are written inside it, after the
        // page attributes.
        ParseContext2 columns = columnsWriter.ReadColumnProperties((ColumnPropertySource)section.GetSectionProperties());
        mWriter.StartElement(StringTable2.Lookup(-2076585644));
        WritePageAttributes(section);
        if (ShouldWriteColumns(columns, section))
            columnsWriter.WriteColumnsBlock();
        // The background image is written only when the document has a background shape and its
        // view options display it.
        if (doc.BackgroundShape != null && doc.ViewOptions.DisplayBackgroundShape)
            mImageExporter.WriteImage(StringTable2.Lookup(-2076585623), doc.BackgroundShape);
        mWriter.EndElement(StringTable2.Lookup(-2076585644));
    }

    private static bool ShouldWriteColumns(ParseContext2 columns, Section section)
    {
        Document doc = section.GetOwnerDocument();
        // Columns are written only when End is above zero, the document has exactly one section
        // and NoColumnBalance is off.
        return columns.End > 0 && doc.Sections.Count == 1 && !doc.GetSettings().CompatibilityOptions.NoColumnBalance;
    }

    private void WritePageAttributes(Section section)
    {
        Document doc = mVisitor.GetDocument();
        ViewOptions viewOptions = doc.ViewOptions;
        Color pageColor = doc.PageColor;
        // All attributes are written before borderWriter.Write, so they come ahead of any content
        // that call adds.
        PageBorderWriter borderWriter = CreatePageBorderWriter(section);
        mWriter.WriteAttribute(StringTable2.Lookup(-2076606320), borderWriter.LeftBorderName);
        mWriter.WriteAttribute(StringTable2.Lookup(-2076606286), borderWriter.TopBorderName);
        mWriter.WriteAttribute(StringTable2.Lookup(-2076606298), borderWriter.Orientation);
        mWriter.WriteAttribute(StringTable2.Lookup(-2076585045), borderWriter.GetSecondaryName());
        mWriter.WriteAttribute(StringTable2.Lookup(-2076599293), borderWriter.NumberFormat);
        if (ShouldWritePageColor(pageColor, viewOptions))
            mWriter.WriteAttribute(StringTable2.Lookup(-2076581096), FormatHelper3.FormatColor(new ColorValue2(pageColor.ToArgb())));
        borderWriter.Write();
    }

    private static bool ShouldWritePageColor(Color pageColor, ViewOptions viewOptions)
    {
        // The page colour needs a non-empty colour and either background display or Web view. For
        // example, a set colour in a non-Web view without background display is omitted.
        return !pageColor.IsEmpty && (viewOptions.DisplayBackgroundShape || viewOptions.ViewType == ViewType.Web);
    }

    private static void ApplyTextDirection(object value, PageBorderWriter borderWriter)
    {
        // value must unbox to TextDirection, and null throws. Only Vertical and RlTb set the
        // secondary name; any other direction leaves it unchanged.
        TextDirection direction = (TextDirection)value;
        if (direction == TextDirection.Vertical)
            borderWriter.SetSecondaryName(StringTable2.Lookup(-2076431105));
        if (direction == TextDirection.RlTb)
            borderWriter.SetSecondaryName(StringTable2.Lookup(-2076433744));
    }
}
