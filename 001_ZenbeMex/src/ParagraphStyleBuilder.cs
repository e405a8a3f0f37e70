using ZenbeMex;
using ZenbeMex.Math;
using ZenbeMex.Tables;
using System;

/// <summary>
/// Finds properties of a paragraph defined by the specified ParagraphFormat object.
/// </summary>
internal static class ParagraphStyleBuilder
{
    /// <summary>
    /// These defaults fill in any property that RetrieveTextStyles did not set.
    /// </summary>
    static ParagraphStyleBuilder()
    {
        s_dominantProps = new AttributeBuilder();

        s_dominantProps.Add(StringTable2.Lookup(-2076432237), 0d, LengthUnit.Point);
        s_dominantProps.Add(StringTable2.Lookup(-2076939467), StringTable2.Lookup(-2076720842));
        s_dominantProps.Add(StringTable2.Lookup(-2076432255), 2d);
        s_dominantProps.Add(StringTable2.Lookup(-2076431964), 2d);
        s_dominantProps.Add(StringTable2.Lookup(-2076940181), StringTable2.Lookup(-2076939930));
        s_dominantProps.Add(StringTable2.Lookup(-2076432361), StringTable2.Lookup(-2076768867));
        s_dominantProps.Add(StringTable2.Lookup(-2076936552), StringTable2.Lookup(-2076768867));
        s_dominantProps.Add(StringTable2.Lookup(-2076431889), StringTable2.Lookup(-2076768867));
        s_dominantProps.Add(StringTable2.Lookup(-2076430212), StringTable2.Lookup(-2076430756));
        s_dominantProps.Add(StringTable2.Lookup(-2076441875), 0d, LengthUnit.Point);
        s_dominantProps.Add(StringTable2.Lookup(-2076441900), 0d, LengthUnit.Point);
        s_dominantProps.Add(StringTable2.Lookup(-2076441316), 0d, LengthUnit.Point);
        s_dominantProps.Add(StringTable2.Lookup(-2076441935), 0d, LengthUnit.Point);
        s_dominantProps.Add(StringTable2.Lookup(-2076431879), 0d, LengthUnit.Point);
        s_dominantProps.Add(StringTable2.Lookup(-2076441863), 0d, LengthUnit.Point);
        s_dominantProps.Add(StringTable2.Lookup(-2076431914), 0d, LengthUnit.Point);
        s_dominantProps.Add(StringTable2.Lookup(-2076441945), 0d, LengthUnit.Point);
        s_dominantProps.Add(ValueKind3.Primary, ValueKind3.Secondary, ValueKind3.Default);
    }

    internal static AttributeBuilder CreateParagraphProperties(Paragraph paragraph, ParagraphFormat parFmt, double contentScale, BorderPosition position, bool clipHighSuper, bool clipHighSub, LayoutContext5 context, bool respectLineSpacing)
    {
        AttributeBuilder newDict = RetrieveTextStyles(paragraph, parFmt, contentScale, position, clipHighSuper, clipHighSub, context, respectLineSpacing);

        FinishRetrievingStyles(newDict);

        return newDict;
    }

    /// <summary>
    /// Returns true only when the option is on and the previous node is a paragraph whose style
    /// name matches.
    /// </summary>
    internal static bool SameStyleAsPrevious(Paragraph para)
    {
        bool hasStyles = false;
        if (para.ParagraphFormat.NoSpaceBetweenParagraphsOfSameStyle)
        {
            Paragraph nextPara = para.GetPreviousNode() as Paragraph;
            hasStyles = (nextPara != null) && (para.GetParagraphStyle().Name == nextPara.GetParagraphStyle().Name);
        }

        return hasStyles;
    }

    /// <summary>
    /// Same as SameStyleAsPrevious, but checks the following node.
    /// </summary>
    internal static bool SameStyleAsNext(Paragraph para)
    {
        bool hasStyles = false;
        if (para.ParagraphFormat.NoSpaceBetweenParagraphsOfSameStyle)
        {
            Paragraph nextPara = para.GetNextNode() as Paragraph;
            hasStyles = (nextPara != null) && (para.GetParagraphStyle().Name == nextPara.GetParagraphStyle().Name);
        }

        return hasStyles;
    }

    /// <summary>
    /// Set the spacing before and after paragraph.
    /// </summary>
    internal static void ApplyAutoSpacing(Paragraph para, ParagraphFormat parFormat, Coordinate spacing)
    {
        // Neighbour formats stay null when the adjacent sibling is not a paragraph. The spacing
        // rules below then skip them.
        ParagraphFormat prevParFormat = null;
        {
            Node prevNode = para.GetPreviousSibling();
            if (prevNode != null && prevNode.NodeType == NodeType.Paragraph)
            {
                Paragraph parPrev = (Paragraph)prevNode;
                prevParFormat = new ParagraphFormat(CharMap.GetAttributes(parPrev), parPrev.Document.Styles);
            }
        }
        ParagraphFormat nextParFormat = null;
        {
            Node nextNode = para.GetNextSibling();
            if (nextNode != null && nextNode.NodeType == NodeType.Paragraph)
            {
                Paragraph parNext = (Paragraph)nextNode;
                nextParFormat = new ParagraphFormat(CharMap.GetAttributes(parNext), parNext.Document.Styles);
            }
        }

        Document doc = (Document)para.Document;
        if (!doc.CompatibilityOptions.DoNotUseHTMLParagraphAutoSpacing)
        {
            //// html paragraph autospacing emulation
            bool spaceFirst = true;  //  Autospacing before.
            bool spaceLast = true; //  Autospacing after.

            // HTML-style auto spacing is 14 points. It is dropped before the document's first
            // paragraph, at the edges of a cell, and between consecutive list items.
            if (para == doc.FirstSection.Body.FirstParagraph)
            {
                // first paragraph in the doc  no before autospacing
                spaceFirst = false;
            }

            Cell cell = (Cell)para.GetAncestor(NodeType.Cell);
            if (cell != null && para == cell.FirstParagraph)
            {
                // first in cell  no before autospacing
                spaceFirst = false;
            }

            if (cell != null && para == cell.LastParagraph)
            {
                // last in cell  no after autospacing
                spaceLast = false;
            }

            if (prevParFormat != null && prevParFormat.IsListItem && parFormat.IsListItem)
            {
                // lists, no before autospacing
                spaceFirst = false;
            }

            if (nextParFormat != null && nextParFormat.IsListItem && parFormat.IsListItem)
            {
                // lists, no after autospacing
                spaceLast = false;
            }

            // An auto value that was suppressed gives 0, not the stored SpaceBefore.
            if (parFormat.SpaceBeforeAuto && spaceFirst)
                spacing.SetTop(14.0);
            else if (!parFormat.SpaceBeforeAuto)
                spacing.SetTop(parFormat.SpaceBefore);
            else
                spacing.SetTop(0.0);

            if (parFormat.SpaceAfterAuto && spaceLast)
                spacing.SetBottom(14.0);
            else if (!parFormat.SpaceAfterAuto)
                spacing.SetBottom(parFormat.SpaceAfter);
            else
                spacing.SetBottom(0.0);
        }
        else
        {
            // Without auto spacing, the gap is the sum of both sides. For example, SpaceBefore 6
            // with a previous SpaceAfter of 12 gives a top of 18.
            spacing.SetTop(parFormat.SpaceBefore);
            if (prevParFormat != null)
                spacing.SetTop(spacing.GetTop() + prevParFormat.SpaceAfter);
            spacing.SetBottom(parFormat.SpaceAfter);
            if (nextParFormat != null)
                spacing.SetBottom(spacing.GetBottom() + nextParFormat.SpaceBefore);
        }
    }

    private static AttributeBuilder RetrieveTextStyles(Paragraph paragraph, ParagraphFormat parFmt, double contentScale, BorderPosition position, bool clipHighSuper, bool clipHighSub, LayoutContext5 context, bool respectLineSpacing)
    {
        AttributeBuilder result = new AttributeBuilder();

        // Any position other than Single counts as a split paragraph, which changes how margins
        // are computed.
        CreateNewStylesFirstPart(paragraph, parFmt, position != BorderPosition.Single, clipHighSuper, clipHighSub, context, result);

        CreateNewStylesSecondPart(parFmt, position, clipHighSuper, clipHighSub, context, result);

        // The first-line indent is written only when it is non-zero. Otherwise the zero default
        // from s_dominantProps applies.
        double firstLineIndent = ListHelper.Create(paragraph).GetFirstLineIndent();
        if (!MathUtil.IsZero(firstLineIndent))
            result.Add(StringTable2.Lookup(-2076432237), firstLineIndent, LengthUnit.Point);

        OfficeMath officeMath = GetSingleOfficeMath(paragraph);
        ParagraphAlignment alignment;
        // When the paragraph holds only an OfficeMath with non-default justification, that
        // justification overrides the paragraph alignment.
        if (officeMath != null && officeMath.Justification != GetDefaultJustification(parFmt.Bidi))
            alignment = ToParagraphAlignment(officeMath.Justification);
        else
            alignment = GetVisualAlignment(parFmt.Alignment, parFmt.Bidi);

        // Only non-default visual alignment is written. The default is left, or right for bidi.
        if (alignment != GetDefaultAlignment(parFmt.Bidi))
            result.Add(StringTable2.Lookup(-2076430212), CharMap.ToCssValue(alignment));

        if (parFmt.KeepTogether)
            result.Add(StringTable2.Lookup(-2076432361), StringTable2.Lookup(-2076430770));

        if (parFmt.KeepWithNext)
            result.Add(StringTable2.Lookup(-2076936552), StringTable2.Lookup(-2076430770));

        if (parFmt.PageBreakBefore)
            result.Add(StringTable2.Lookup(-2076431889), StringTable2.Lookup(-2076936575));

        if (!parFmt.WidowControl)
        {
            result.Add(StringTable2.Lookup(-2076432255), 0d);
            result.Add(StringTable2.Lookup(-2076431964), 0d);
        }

        LineSpacingRule ruleToUse = parFmt.LineSpacingRule;
        switch (ruleToUse)
        {
            case LineSpacingRule.Multiple:
                // The multiple is stored as a rounded percentage. 1.15 becomes 115. Exactly 100 is
                // omitted.
                double lineSpacing = Math.Round(parFmt.GetLineSpacingMultiple() * 100);
                if (lineSpacing != 100.0)
                    result.AddPercent(StringTable2.Lookup(-2076940181), lineSpacing);
                result.Add(StringTable2.Lookup(-2076936242), contentScale, LengthUnit.Point);
                break;

            case LineSpacingRule.AtLeast:
                // The minimum line height is never less than contentScale. For example,
                // LineSpacing 10 with contentScale 12 gives 12.
                double lineHeightMin = Math.Max(parFmt.LineSpacing, contentScale);
                result.Add(StringTable2.Lookup(-2076940181), lineHeightMin, LengthUnit.Point);
                break;

            case LineSpacingRule.Exactly:
                result.Add(StringTable2.Lookup(-2076940181), parFmt.LineSpacing, LengthUnit.Point);
                break;

            default:
                // Any other rule is rejected.
                throw new InvalidOperationException(StringTable2.Lookup(-2076258205));
        }

        // Borders are written in full only for a single paragraph. Grouped paragraphs get only a
        // horizontal separator below, and none after the last.
        if (position == BorderPosition.Single)
            StringTable3.WriteBorders(result, parFmt.Borders, respectLineSpacing);
        else if (parFmt.Borders.Horizontal.IsVisible && position != BorderPosition.Last)
            StringTable3.WriteBorder(result, parFmt.Borders.Horizontal, BorderType.Bottom, false, false, respectLineSpacing, false);

        ShadingConverter.ApplyShading(parFmt.Shading, result);

        if (paragraph.FrameFormat.IsFrame)
        {
            string floatProperty = FontSizeCalculator.ToCssValue(parFmt.GetFrameWrap());
            if (floatProperty != StringTable2.Lookup(-2076431165))
                result.Add(StringTable2.Lookup(-2076430237), floatProperty);
        }

        if (parFmt.BaselineAlignment != BaselineAlignment.Auto && parFmt.BaselineAlignment != BaselineAlignment.Baseline)
            result.Add(new NamedAttribute(StringTable2.Lookup(-2076432183), FontSizeCalculator.ToCssValue(parFmt.BaselineAlignment)));

        // The level is written 1-based, so the first outline level becomes 1.
        if (respectLineSpacing && parFmt.OutlineLevel != OutlineLevel.BodyText)
            result.Add(StringTable2.Lookup(-2076440046), (double)((int)parFmt.OutlineLevel + 1));

        return result;
    }

    /// <summary>
    /// Finish retrieving styles, add default keys from s_dominantProps, but only if they don't exist.
    /// </summary>
    private static void FinishRetrievingStyles(AttributeBuilder cssPropertyDictionary)
    {
        foreach (PropertyItem2 orbProperty in s_dominantProps)
        {
            String propName = orbProperty.GetName();

            // Existing values win. A default is copied only when the property is missing.
            if (cssPropertyDictionary[propName] == null)
                cssPropertyDictionary[propName] = s_dominantProps[propName];
        }
    }

    /// <summary>
    /// Create first part of new Styles - margins.
    /// </summary>
    private static void CreateNewStylesFirstPart(Paragraph paragraph, ParagraphFormat parFmt, bool isSplit,
        bool clipHighSuper, bool clipHighSub, LayoutContext5 context, AttributeBuilder result)
    {
        Coordinate indent = new Coordinate();
        ListHelper paragraphIndents = ListHelper.Create(paragraph);

        Coordinate parFmtIndents;
        // A split paragraph keeps only the hanging part of its indent. A first-line indent of -18
        // gives a left margin of 18.
        if (isSplit)
        {
            indent.SetLeft(0.0);
            if (paragraphIndents.GetFirstLineIndent() < 0)
                indent.SetLeft(-paragraphIndents.GetFirstLineIndent());
            indent.SetRight(0.0);
        }
        else
        {
            indent.SetLeft(paragraphIndents.GetLeftIndent());
            indent.SetRight(paragraphIndents.GetRightIndent());
            Border paragraphBorder = (parFmt.Bidi ? parFmt.Borders.Right : parFmt.Borders.Left);
            // The border's distance and width are subtracted so the border sits at the indent. An
            // indent of 36 with distance 4 and width 1 gives 31.
            indent.SetLeft(indent.GetLeft() - (paragraphBorder.DistanceFromText + StringTable3.GetBorderWidth(paragraphBorder)));
            Border paragraphBorder1 = (parFmt.Bidi ? parFmt.Borders.Left : parFmt.Borders.Right);
            indent.SetRight(indent.GetRight() - (paragraphBorder1.DistanceFromText + StringTable3.GetBorderWidth(paragraphBorder1)));
        }
        ApplyAutoSpacing(paragraph, parFmt, indent);
        // This runs after auto spacing, so clipping or splitting overrides the computed top and
        // bottom.
        if (clipHighSuper || isSplit)
            indent.SetTop(0.0);
        if (clipHighSub || isSplit)
            indent.SetBottom(0.0);

        parFmtIndents = indent.WithX(context, parFmt.Bidi);

        result.Add(StringTable2.Lookup(-2076441875), parFmtIndents.GetTop(), LengthUnit.Point);
        result.Add(StringTable2.Lookup(-2076441900), parFmtIndents.GetRight(), LengthUnit.Point);
        result.Add(StringTable2.Lookup(-2076441316), parFmtIndents.GetBottom(), LengthUnit.Point);
        result.Add(StringTable2.Lookup(-2076441935), parFmtIndents.GetLeft(), LengthUnit.Point);
    }

    /// <summary>
    /// Create second part of new Styles - padding.
    /// </summary>
    private static void CreateNewStylesSecondPart(ParagraphFormat parFmt, BorderPosition position, bool clipHighSuper, bool clipHighSub, LayoutContext5 context, AttributeBuilder result)
    {
        SpacingBuilder builder = new SpacingBuilder();
        SpacingBuilder padding = builder.WithContext(context, parFmt.Bidi);
        // Left and right padding always include the border distance from text. Top and bottom
        // depend on the paragraph's place in the group.
        padding.SetLeft(padding.GetLeft() + parFmt.Borders.Left.DistanceFromText);
        padding.SetRight(padding.GetRight() + parFmt.Borders.Right.DistanceFromText);

        switch (position)
        {
            case BorderPosition.Single:
                if (!clipHighSuper)
                    padding.SetTop(padding.GetTop() + parFmt.Borders.Top.DistanceFromText);
                if (!clipHighSub)
                    padding.SetBottom(padding.GetBottom() + parFmt.Borders.Bottom.DistanceFromText);
                break;

            case BorderPosition.First:
                padding.SetTop(padding.GetTop() + parFmt.Borders.Top.DistanceFromText);
                if (parFmt.Borders.Horizontal.IsVisible)
                    padding.SetBottom(padding.GetBottom() + parFmt.Borders.Top.DistanceFromText);
                if (!clipHighSub)
                    padding.SetBottom(padding.GetBottom() + parFmt.SpaceAfter);
                break;

            case BorderPosition.Middle:
                if (!clipHighSub)
                    padding.SetBottom(padding.GetBottom() + parFmt.SpaceAfter);
                if (parFmt.Borders.Horizontal.IsVisible)
                {
                    padding.SetTop(padding.GetTop() + parFmt.Borders.Top.DistanceFromText);
                    padding.SetBottom(padding.GetBottom() + parFmt.Borders.Top.DistanceFromText);
                }
                break;

            case BorderPosition.Last:
                if (parFmt.Borders.Horizontal.IsVisible)
                    padding.SetTop(padding.GetTop() + parFmt.Borders.Top.DistanceFromText);
                padding.SetBottom(padding.GetBottom() + parFmt.Borders.Bottom.DistanceFromText);
                break;
        }

        // All four sides are marked for output, so zero padding is still written.
        padding.IncludeTop(true);
        padding.IncludeRight(true);
        padding.IncludeBottom(true);
        padding.IncludeLeft(true);
        padding.WriteTo(result);
    }

    private static ParagraphAlignment GetVisualAlignment(ParagraphAlignment alignment, bool bidi)
    {
        if (bidi)
        {
            switch (alignment)
            {
                case ParagraphAlignment.Left:
                    return ParagraphAlignment.Right;
                case ParagraphAlignment.Right:
                    return ParagraphAlignment.Left;
            }
        }

        return alignment;
    }

    /// <summary>
    /// Returns an OfficeMath only when it is the paragraph's only child. Any other content gives
    /// null.
    /// </summary>
    private static OfficeMath GetSingleOfficeMath(Paragraph paragraph)
    {
        int count = 0;
        OfficeMath officeMath = null;
        for (Node node = paragraph.GetFirstChild(); node != null; node = node.GetNextSibling())
        {
            count++;
            if (node.NodeType == NodeType.OfficeMath)
                officeMath = (OfficeMath)node;
        }

        if (count != 1)
            return null;

        return officeMath;
    }

    private static ParagraphAlignment ToParagraphAlignment(OfficeMathJustification justification)
    {
        switch (justification)
        {
            case OfficeMathJustification.Left:
                return ParagraphAlignment.Left;
            case OfficeMathJustification.Right:
                return ParagraphAlignment.Right;
            // All other justifications map to Center.
            default:
                return ParagraphAlignment.Center;
        }
    }

    private static ParagraphAlignment GetDefaultAlignment(bool bidi)
    {
        if (!bidi)
            return ParagraphAlignment.Left;

        return ParagraphAlignment.Right;
    }

    private static OfficeMathJustification GetDefaultJustification(bool bidi)
    {
        if (!bidi)
            return OfficeMathJustification.Left;

        return OfficeMathJustification.Right;
    }

    /// <summary>
    /// Default properties, added to a paragraph's properties where they are not already set.
    /// </summary>
    private static readonly AttributeBuilder s_dominantProps;
}
