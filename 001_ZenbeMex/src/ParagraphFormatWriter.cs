/*
 * Writes the opening and closing HTML elements for one paragraph and builds its CSS declarations.
 * ExportParagraph starts from the property bag that the context builds. When the paragraph is a
 * list item, and again when it sits in a frame, it adds more entries, some only when round-trip
 * information is requested. For a negative first-line indent it may open a wrapper element, then
 * it opens the heading or block element and applies the bag through the context. EndParagraph must
 * follow each ExportParagraph; the two element fields carry the open elements between the calls,
 * and the static tables decide which properties the wrapper takes from the paragraph.
 */
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;
using ZenbeMex.Saving;

internal sealed class ParagraphFormatWriter
{
    private readonly INodeVisitor3 mContext;
    private readonly HtmlSaveOptions mSaveOptions;
    private readonly ParagraphVisitor2 mCustomNodeRenderer;
    private readonly MetaWriter mRenderedObjectsTracker;
    private readonly FontNameResolver mFontNameResolver;
    private readonly ColorStack mColorStack;
    /// <summary>
    /// Set only when ExportParagraph opens the indent wrapper; EndParagraph closes the wrapper only
    /// if this is non-null, then clears it.
    /// </summary>
    private ElementBase4 mIndentSpan;
    /// <summary>
    /// Holds the block or heading element from ExportParagraph until EndParagraph clears it.
    /// </summary>
    private ElementBase4 mParagraphElement;

    internal ParagraphFormatWriter(Document doc, INodeVisitor3 ctx, HtmlSaveOptions saveOptions,
                                   ParagraphVisitor2 renderer, MetaWriter renderedObjectsTracker,
                                   ColorStack colorStack)
    {
        this.mContext = ctx;
        this.mSaveOptions = saveOptions;
        this.mCustomNodeRenderer = renderer;
        this.mRenderedObjectsTracker = renderedObjectsTracker;
        // Built per writer from the document and save options, and passed to ListLabelHelper when
        // a list label is written.
        this.mFontNameResolver = new FontNameResolver(doc, saveOptions);
        this.mColorStack = colorStack;
    }

    /// <summary>
    /// Name/value pairs that HasGlyphHangingIndent tests against the paragraph's bag. Every entry
    /// also appears, with the same value, in mNonInheritedAttributes.
    /// </summary>
    private static readonly PropertyValue[] mAttributesToAdjust = new PropertyValue[]
    {
        new RuleEntry(StringTable.Get(1247104974), Value2.TextSymbol001),
        new RuleEntry(StringTable.Get(1247617259), Value2.TextSymbol002),
        new RuleEntry(StringTable.Get(1247617097), Value2.TextSymbol002),
        new RuleEntry(StringTable.Get(1247618971), Value2.TextSymbol002),
        new RuleEntry(StringTable.Get(1247618799), Value2.TextSymbol002)
    };

    /// <summary>
    /// For each pair, ApplyTextIndent checks the paragraph's inherited value. If it differs from
    /// the listed value, the inherited entry moves to the wrapper and the listed value is written
    /// back to the paragraph, so the wrapper carries the property and the inner paragraph resets
    /// it.
    /// </summary>
    private static readonly PropertyValue[] mNonInheritedAttributes = new PropertyValue[]
    {
        new RuleEntry(StringTable.Get(1247104974), Value2.TextSymbol001),
        new RuleEntry(StringTable.Get(1247617221), Value2.TextSymbol001),
        new RuleEntry(StringTable.Get(1247617259), Value2.TextSymbol002),
        new RuleEntry(StringTable.Get(1247617244), Value2.TextSymbol117),
        new RuleEntry(StringTable.Get(1247617055), Value2.TextSymbol001),
        new RuleEntry(StringTable.Get(1247617097), Value2.TextSymbol002),
        new RuleEntry(StringTable.Get(1247617072), Value2.TextSymbol117),
        new RuleEntry(StringTable.Get(1247618927), Value2.TextSymbol001),
        new RuleEntry(StringTable.Get(1247618971), Value2.TextSymbol002),
        new RuleEntry(StringTable.Get(1247618945), Value2.TextSymbol117),
        new RuleEntry(StringTable.Get(1247618751), Value2.TextSymbol001),
        new RuleEntry(StringTable.Get(1247618799), Value2.TextSymbol002),
        new RuleEntry(StringTable.Get(1247618775), Value2.TextSymbol117),
        new RuleEntry(StringTable.Get(1247612277), Value2.ZeroScalar),
        new RuleEntry(StringTable.Get(1247615957), Value2.ZeroScalar),
        new RuleEntry(StringTable.Get(1247612290), Value2.ZeroScalar),
        new RuleEntry(StringTable.Get(1247615987), Value2.ZeroScalar)
    };

    /// <summary>
    /// Names that ApplyTextIndent always moves from the paragraph's inherited map to the wrapper
    /// and removes from the paragraph's own bag, whatever their values.
    /// </summary>
    private static readonly string[] mAlwaysSuppressedAttributeNames = new string[]
    {
        StringTable.Get(1247620428),
        StringTable.Get(1247620372),
        StringTable.Get(1247620887),
        StringTable.Get(1247620393),
        StringTable.Get(1247620337),
        StringTable.Get(1247620860),
        StringTable.Get(1247620940),
        StringTable.Get(1247620962),
        StringTable.Get(1247621016),
        StringTable.Get(1247620517),
        StringTable.Get(1247620537),
        StringTable.Get(1247620831)
    };

    internal void ExportParagraph(Paragraph para, ParagraphFormat3 paraFormat, ParagraphFlags flags,
                                  bool dontCreateSpanTags)
    {
        ParagraphFormat pf;
        // The starting bag; every later step adds to or removes from it, and it is applied once at
        // the end of this method.
        PropertyBag7 info = mContext.GetContext().BuildStyles(para, paraFormat, flags);
        ParagraphListInfo listInfo = ParagraphListInfo.FromParagraph(para);
        ParagraphSpacing spacing;
        ListLevel listLevel;
        string styleListIdent, nameIdent;
        LengthValue2 orientation;
        // List spacing is written for every list item. The level, format, style and label entries
        // below are added only when round-trip information is requested.
        if (listInfo.IsListItem())
        {
            orientation = BorderHelper2.GetParagraphOrientation(para);
            spacing = ParagraphSpacing.FromParagraphRevisions(para, RevisionsView.Final);
            spacing.WriteTo(info, orientation, para.ParagraphFormat.Bidi);

            if (mSaveOptions.ExportRoundtripInformation)
            {
                info.Add(new RuleEntry(StringTable.Get(1247677702), Value2.TextSymbol059));
                listLevel = listInfo.GetListLevel();
                info.Add(new RuleEntry(StringTable.Get(1247678058), new RealNumberToken(listLevel.GetLevelIndex())));
                // The number format goes through AttrToStr first, so its raw placeholder
                // characters become text.
                info.Add(new RuleEntry(StringTable.Get(1247678038), new ArgumentValue(AttrToStr(listLevel.NumberFormat))));

                styleListIdent = ExportHeadingListStylesIdentifier(listInfo);

                // The style and heading-name entries are skipped when their builders return an
                // empty string, such as when no level qualifies.
                if (StringHelper.IsNotEmpty(styleListIdent))
                {
                    info.Add(new RuleEntry(StringTable.Get(1247677980), new ArgumentValue(styleListIdent)));
                }

                nameIdent = ExportHeadingNames(listInfo);

                if (StringHelper.IsNotEmpty(nameIdent))
                {
                    info.Add(new RuleEntry(StringTable.Get(1247678001), new ArgumentValue(nameIdent)));
                }

                ListLabelHelper.WriteListLabel(info, para, mFontNameResolver, mColorStack, spacing, true, false,
                                               mSaveOptions.ExportRoundtripInformation);
            }
        }

        // The wrapper is opened before the paragraph element so that it encloses it.
        // ApplyTextIndent runs while the wrapper is the current element, and it also rewrites
        // entries in info before those are applied to the paragraph.
        if (HasGlyphHangingIndent(para, info))
        {
            mContext.GetRoot().StartElement(StringTable.Get(1247037694));
            mContext.GetRoot().GetCurrent().SetKind(ElementKind.Indent);
            mIndentSpan = mContext.GetRoot().GetCurrent();
            ApplyTextIndent(para, info, flags);
        }

        // The outline level picks the tag, so the same path writes both headings and ordinary
        // blocks.
        string tag = HtmlExporter.GetHeadingTag(paraFormat.GetOutlineLevel());
        mContext.GetRoot().StartElement(tag, AttrKind.Block);
        mParagraphElement = mContext.GetRoot().GetCurrent();

        if (mCustomNodeRenderer != null)
            mCustomNodeRenderer.VisitParagraph(para, paraFormat);

        mRenderedObjectsTracker.WriteParagraph(para, paraFormat);
        // The paragraph is pushed on the context only after the element is open and both renderers
        // have seen it.
        mContext.GetContext().PushParagraph(para);

        if (dontCreateSpanTags == false)
            info.Add(StringTable.Get(1247615198), StringTable.Get(1247103498));

        // Frame geometry is written only for framed paragraphs and only with round-trip output;
        // otherwise none of these entries appear.
        if (para.FrameFormat.IsFrame && mSaveOptions.ExportRoundtripInformation)
        {
            pf = para.ParagraphFormat;
            string tempo1 = CharClass.ToCss(pf.GetFrameWidth());

            info.Add(StringTable.Get(1247612937), tempo1);

            string tempo2;
            // The vertical anchor is written only when it is Page or Paragraph; other anchors add
            // no entry.
            if (pf.GetFrameVerticalAnchor() == RelativeVerticalPosition.Page
                    || pf.GetFrameVerticalAnchor() == RelativeVerticalPosition.Paragraph)
            {
                tempo2 = CharClass.ToCss(pf.GetFrameVerticalAnchor());

                info.Add(StringTable.Get(1247614962), tempo2);
            }

            string tempo3 = CharClass.ToCss(pf.GetFrameHeight());

            info.Add(StringTable.Get(1247614928), tempo3);

            string tempo4;
            // An explicit top position wins over alignment. Alignment is written under the same
            // name only when the top is unset and the alignment is neither Inline nor None.
            if (!MathUtil.IsUnset(pf.GetFrameTop()))
            {
                info.Add(StringTable.Get(1247614840), pf.GetFrameTop(), LengthUnit.Point);
            }
            else if (pf.GetFrameVerticalAlignment() != VerticalAlignment.Inline
                     && pf.GetFrameVerticalAlignment() != VerticalAlignment.None)
            {
                tempo4 = CharClass.ToCssName(pf.GetFrameVerticalAlignment());

                info.Add(StringTable.Get(1247614840), tempo4);
            }

            string tempo5;
            // Same rule horizontally: an explicit left position wins, and the alignment fallback
            // skips Left and None.
            if (!MathUtil.IsUnset(pf.GetFrameLeft()))
            {
                info.Add(StringTable.Get(1247614818), pf.GetFrameLeft(), LengthUnit.Point);
            }
            else if (pf.GetFrameHorizontalAlignment() != HorizontalAlignment.Left
                     && pf.GetFrameHorizontalAlignment() != HorizontalAlignment.None)
            {
                tempo5 = CharClass.ToCssName(pf.GetFrameHorizontalAlignment());

                info.Add(StringTable.Get(1247614818), tempo5);
            }

            // Each of the four distances is written in points, and only when it is set.
            if (!MathUtil.IsUnset(pf.GetFrameDistanceLeft()))
            {
                info.Add(StringTable.Get(1247614795), pf.GetFrameDistanceLeft(), LengthUnit.Point);
            }

            if (!MathUtil.IsUnset(pf.GetFrameDistanceRight()))
            {
                info.Add(StringTable.Get(1247614781), pf.GetFrameDistanceRight(), LengthUnit.Point);
            }

            if (!MathUtil.IsUnset(pf.GetFrameDistanceTop()))
            {
                info.Add(StringTable.Get(1247614758), pf.GetFrameDistanceTop(), LengthUnit.Point);
            }

            if (!MathUtil.IsUnset(pf.GetFrameDistanceBottom()))
            {
                info.Add(StringTable.Get(1247614727), pf.GetFrameDistanceBottom(), LengthUnit.Point);
            }

            // Wrap is always written for a frame; the lock entry below is added only when the
            // frame is locked.
            string tempo6 = CharClass.ToCssName(pf.GetFrameWrap());

            info.Add(StringTable.Get(1247614900), tempo6);

            if (pf.GetFrameLocked())
            {
                info.Add(StringTable.Get(1247614878), StringTable.Get(1247598511));
            }
        }

        // Applied last so that every entry added above, and every change ApplyTextIndent made to
        // info, reaches the paragraph element.
        mContext.GetContext().ApplyStyles(info);
    }

    /// <summary>
    /// Closes the paragraph element first, then the wrapper by name, the reverse of the order
    /// ExportParagraph opened them in.
    /// </summary>
    internal void EndParagraph()
    {
        mContext.GetRoot().EndElement();

        mParagraphElement = null;

        if (mIndentSpan != null)
        {
            mContext.GetRoot().EndElement(StringTable.Get(1247037694));
            mIndentSpan = null;
        }
    }

    /// <summary>
    /// Returns false at once for a zero or positive first-line indent. Otherwise it returns true as
    /// soon as any pair in mAttributesToAdjust differs from the bag's value. For example, an indent
    /// of -18 with the first entry changed gives true.
    /// </summary>
    private static bool HasGlyphHangingIndent(Paragraph para, PropertyBag7 info)
    {
        if (para.ParagraphFormat.FirstLineIndent >= 0d)
            return false;

        foreach (PropertyValue pair in mAttributesToAdjust)
        {
            if (!info[pair.GetName()].IsSameAs(pair.GetValue()))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Replaces each character with code 0 through 8 by CharClass.ToCss of that code; all other
    /// characters are copied unchanged.
    /// </summary>
    private static string AttrToStr(string format)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder(format);

        for (int i = 0; i < 9; i++)
        {
            sb.Replace(new string((char)i, 1), CharClass.ToCss(i));
        }

        return sb.ToString();
    }

    private static string ExportHeadingListStylesIdentifier(ParagraphListInfo listInfo)
    {
        ChangeCounter numberingStyleIndices = new ChangeCounter();
        int i, pos;
        StringBuilder strBuilder;
        ListLevel currLevel;
        int level2;
        string numFormat;
        char ch;
        int numLevel;

        List list = listInfo.GetList();
        currLevel = listInfo.GetListLevel();
        numFormat = currLevel.NumberFormat;

        for (pos = 0; pos < numFormat.Length; pos++)
        {
            ch = numFormat[pos];

            if (ListLevel.IsLevelPlaceholder(ch))
            {
                // The placeholder's character code is used directly as the level index into
                // ListLevels.
                level2 = ch;

                if (!numberingStyleIndices.Contains(level2))
                {
                    ListLevel level2ListLevel = list.ListLevels[level2];

                    numberingStyleIndices.Add(level2, (int)level2ListLevel.NumberStyle);
                }
            }
        }

        numLevel = currLevel.GetLevelIndex();

        if (!numberingStyleIndices.Contains(numLevel))
        {
            numberingStyleIndices.Add(numLevel, (int)currLevel.NumberStyle);
        }

        strBuilder = new StringBuilder();

        // Only levels 0 through 8 are written, so a recorded index outside that range adds nothing
        // to the result.
        for (i = 0; i < 9; i++)
        {
            if (numberingStyleIndices.Contains(i))
            {
                if (strBuilder.Length > 0)
                {
                    strBuilder.Append(' ');
                }

                string tempo = EnumTextMaps.FormatNumberStyle((NumberStyle)numberingStyleIndices[i]);

                strBuilder.Append(tempo);
            }
        }

        return strBuilder.ToString();
    }

    /// <summary>
    /// Matches label parts to placeholders whose level has a text number style. startIndex advances
    /// only for such placeholders, so the nth text-style placeholder takes label part n. A repeated
    /// level keeps its first part but still advances the index.
    /// </summary>
    private static string ExportHeadingNames(ParagraphListInfo listInfo)
    {
        int numLevel;

        NodeList2<string> headingNames = new NodeList2<string>();

        int pos;

        System.Text.StringBuilder strBuilder;

        int startIndex;
        char ch;
        string numFormat;
        int level;

        List list = listInfo.GetList();

        ListLevel currLevel = listInfo.GetListLevel();

        startIndex = 0;

        numFormat = currLevel.NumberFormat;

        for (pos = 0; pos < numFormat.Length; pos++)
        {
            ch = numFormat[pos];

            if (ListLevel.IsLevelPlaceholder(ch))
            {
                level = ch;

                if (TextRenderer.IsTextNumberStyle(list.ListLevels[ch].NumberStyle))
                {
                    if (!headingNames.ContainsKey(level))
                    {
                        headingNames.Add(level, listInfo.GetLabelParts()[startIndex]);
                    }

                    startIndex++;
                }
            }
        }

        strBuilder = new System.Text.StringBuilder();

        for (numLevel = 0; numLevel < 9; numLevel++)
        {
            if (headingNames.ContainsKey(numLevel))
            {
                if (strBuilder.Length > 0)
                {
                    strBuilder.Append(' ');
                }

                // As in the style builder, names are joined with single spaces in level order 0–8.
                strBuilder.Append(headingNames[numLevel]);
            }
        }

        return strBuilder.ToString();
    }

    private void ApplyTextIndent(Paragraph para, PropertyBag7 info, ParagraphFlags flags)
    {
        Point2D3 elementAttrs;
        PropertyBag7 spanInfo = new PropertyBag7();

        // With no flags, the paragraph's own values are turned into wrapper values: converted with
        // WithY for orientation and bidi, then FirstLineIndent is added to the bottom value, then
        // converted back with WithX. With any flag set, the wrapper gets all zeros.
        if (flags == ParagraphFlags.None)
        {
            elementAttrs = new Point2D3(info);
            elementAttrs = elementAttrs.WithY(BorderHelper2.GetParagraphOrientation(para), para.ParagraphFormat.Bidi);
            elementAttrs.SetBottom(elementAttrs.GetBottom() + para.ParagraphFormat.FirstLineIndent);
            elementAttrs = elementAttrs.WithX(BorderHelper2.GetParagraphOrientation(para), para.ParagraphFormat.Bidi);
        }
        else
        {
            elementAttrs = new Point2D3(0d, 0d, 0d, 0d);
        }

        elementAttrs.SaveTo(spanInfo);

        // The paragraph itself gets only the negated indent in its last component; for an indent
        // of -18 that value is 18. It is converted with WithX and saved over info's entries.
        Point2D3 expectedAttrs = new Point2D3(0d, 0d, 0d, -para.ParagraphFormat.FirstLineIndent);

        expectedAttrs.WithX(BorderHelper2.GetParagraphOrientation(para), para.ParagraphFormat.Bidi).SaveTo(info);

        // Both loops below read the inherited map captured here, not the own entries that were
        // just saved into info.
        PropertyBag2 currSpanMap = info.GetInherited();

        foreach (PropertyValue pair in mNonInheritedAttributes)
        {
            PropertyValue parMap = currSpanMap[pair.GetName()];

            if (!parMap.GetValue().IsSameAs(pair.GetValue()))
            {
                spanInfo.Add(parMap);
                info.Add(pair);
            }
        }

        foreach (string attrName in mAlwaysSuppressedAttributeNames)
        {
            PropertyValue foundStr = currSpanMap[attrName];

            if (foundStr != null)
            {
                spanInfo.Add(foundStr);
                info.Remove(attrName);
            }
        }

        // The wrapper's bag is applied here. The paragraph's bag, now changed, is applied later by
        // ExportParagraph.
        mContext.GetContext().ApplyStyles(spanInfo);
    }
}
