/*
 * Converts ZenbeMex border objects into CSS declarations and adds them to a CssDeclarationBlock.
 * ToDeclarationBlock handles a single border, while AddBorderDeclarations, AddBorderPadding and
 * ApplyParagraphBorders handle a four-sided BorderCollection. The collection methods first use
 * GetVisibleBordersCode to count the visible sides, and they write nothing and return false when
 * that count is zero. For each side they write a CSS style from GetCssBorderStyle, a width in
 * points from GetBorderWidthPt and a colour from GetBorderColor. GetPageBorderAtCssRule then adds
 * a "-aw-border" hint for line styles that the plain CSS style only approximates.
 * ApplyParagraphBorders also compares a paragraph's borders with its neighbours' borders through
 * BordersHasSameLines, and drops a top or bottom side that would repeat a neighbour's line.
 */
using ZenbeMex;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

using Length = GalnoRas.Editor.HtmlCss.Css.DataTypes.Length;
using SysColor = System.Drawing.Color;

/// <summary>
/// Converts ZenbeMex borders to CSS declarations: style, width in points, colour, padding from
/// DistanceFromText, and "-aw-border" hints for styles CSS cannot show.
/// </summary>
internal static class BorderConverter
{
    #region Public Methods

    // Processes cell or paragraph borders.
    internal static bool AddBorderDeclarations(BorderCollection inputBorders, CssDeclarationBlock outputDeclBlock)
    {
        // Only the input is checked here; outputDeclBlock is used without a null check, so callers
        // must pass a real block.
        if (inputBorders == null)
            throw new System.ArgumentNullException("inputBorders", "Internal error - Input element cannot be NULL");

        // A false result means the block was left untouched, so callers can tell whether any
        // border was emitted.
        if (GetVisibleBordersCode(inputBorders).CountSides() == 0)
        {
            return false;
        }

        // A side is written whenever its Border object exists, even if that side is not visible;
        // the visibility count above only decides whether anything is written at all.
        Border3 borderClass = new Border3();
        if (inputBorders.Top != null)
        {
            borderClass[Side.Top] = GetCssBorderStyle(inputBorders.Top.LineStyle);
            // The CSS width is the scaled width in points from GetBorderWidthPt, not the raw
            // LineWidth; for example, a Double top border with LineWidth 0.5 becomes 1.5pt.
            borderClass.SetTopWidth(TopWidthProperty.FromLineWidth(LineWidth.FromLength(Length.FromValueWithUnit(GetBorderWidthPt(inputBorders.Top), Length.Unit.Pt))));
            borderClass.SetTopColor(CssBorderTopColor.FromArgbColor(GetBorderColor(inputBorders.Top)));
        }
        if (inputBorders.Right != null)
        {
            borderClass[Side.Right] = GetCssBorderStyle(inputBorders.Right.LineStyle);
            borderClass.SetRightWidth(RightWidthProperty.FromLineWidth(LineWidth.FromLength(Length.FromValueWithUnit(GetBorderWidthPt(inputBorders.Right), Length.Unit.Pt))));
            borderClass.SetRightColor(RightColorProperty.FromArgbColor(GetBorderColor(inputBorders.Right)));
        }
        if (inputBorders.Bottom != null)
        {
            borderClass[Side.Bottom] = GetCssBorderStyle(inputBorders.Bottom.LineStyle);
            borderClass.SetBottomWidth(BorderBottomWidth.FromValue(LineWidth.FromLength(Length.FromValueWithUnit(GetBorderWidthPt(inputBorders.Bottom), Length.Unit.Pt))));
            borderClass.SetBottomColor(BorderBottomColor.FromArgb(GetBorderColor(inputBorders.Bottom)));
        }
        if (inputBorders.Left != null)
        {
            borderClass[Side.Left] = GetCssBorderStyle(inputBorders.Left.LineStyle);
            borderClass.SetLeftWidth(LeftWidthProperty.FromLineWidth(LineWidth.FromLength(Length.FromValueWithUnit(GetBorderWidthPt(inputBorders.Left), Length.Unit.Pt))));
            borderClass.SetLeftColor(CssBorderLeftColor.FromArgbColor(GetBorderColor(inputBorders.Left)));
        }

        // The border declaration is added before any "-aw-border" hints, so the hints always
        // follow it in the block.
        outputDeclBlock.Add(borderClass);

        // When every side shares one style and one width, a single unsuffixed hint is enough, and
        // it is taken from the top border.
        if (borderClass.HasSameStyles() && borderClass.HasSameWidths())
        {
            // In this uniform branch no hint is written when Top is null, even if other sides
            // exist.
            if (inputBorders.Top != null)
            {
                CssDeclaration2 atRule = GetPageBorderAtCssRule(inputBorders.Top.LineStyle, inputBorders.Top.LineWidth);
                if (atRule != null)
                {
                    outputDeclBlock.Add(atRule);
                }
            }
        }
        else
        {
            // When the sides differ, each present side gets its own suffixed hint, in the order
            // top, bottom, right, left; styles that need no hint return null and are skipped.
            if (inputBorders.Top != null)
            {
                CssDeclaration2 atRule = GetPageBorderAtCssRule(inputBorders.Top.LineStyle, inputBorders.Top.LineWidth, Side.Top);
                if (atRule != null)
                {
                    outputDeclBlock.Add(atRule);
                }
            }
            if (inputBorders.Bottom != null)
            {
                CssDeclaration2 atRule = GetPageBorderAtCssRule(inputBorders.Bottom.LineStyle, inputBorders.Bottom.LineWidth, Side.Bottom);
                if (atRule != null)
                {
                    outputDeclBlock.Add(atRule);
                }
            }
            if (inputBorders.Right != null)
            {
                CssDeclaration2 atRule = GetPageBorderAtCssRule(inputBorders.Right.LineStyle, inputBorders.Right.LineWidth, Side.Right);
                if (atRule != null)
                {
                    outputDeclBlock.Add(atRule);
                }
            }
            if (inputBorders.Left != null)
            {
                CssDeclaration2 atRule = GetPageBorderAtCssRule(inputBorders.Left.LineStyle, inputBorders.Left.LineWidth, Side.Left);
                if (atRule != null)
                {
                    outputDeclBlock.Add(atRule);
                }
            }
        }

        return true;
    }

    // Processes border information in the paragraph object without intersection with text border.
    internal static bool AddBorderPadding(BorderCollection inputBorders, CssDeclarationBlock outputDeclBlock)
    {
        // Unlike AddBorderDeclarations, this method also rejects a null output block.
        if (inputBorders == null)
            throw new System.ArgumentNullException("inputBorders", "Internal error - Input element cannot be NULL");
        if (outputDeclBlock == null)
            throw new System.ArgumentNullException("outputDeclBlock", "Internal error - Output element cannot be NULL");

        BorderSideFlags visibleBordersCode = GetVisibleBordersCode(inputBorders);
        if (visibleBordersCode.CountSides() == 0)
        {
            return false;
        }

        // With exactly one visible side, only that side's border-side shorthand is written, plus
        // padding for that side alone when its DistanceFromText is not near zero.
        if (visibleBordersCode.CountSides() == 1)
        {
            ProcessSingleBorderSet(visibleBordersCode, inputBorders, outputDeclBlock, true);
        }
        else
        {
            // With two or more visible sides, the full declaration is written for every present
            // side, followed by padding on all four sides; this step reads each side's
            // DistanceFromText, so all four Border objects must exist.
            AddBorderDeclarations(inputBorders, outputDeclBlock);
            // A near-zero distance becomes a unitless 0; for example, Top.DistanceFromText 4 gives
            // "4pt" and 0 gives "0".
            Padding3 padding = new Padding3(
                PaddingStyle.FromLength(ValueHelpers.IsNotNearZero(inputBorders.Top.DistanceFromText) ? Length.FromValueWithUnit(inputBorders.Top.DistanceFromText, Length.Unit.Pt) : Length.UnitlessZero),
                CssPropertyValue2.FromLength(ValueHelpers.IsNotNearZero(inputBorders.Right.DistanceFromText) ? Length.FromValueWithUnit(inputBorders.Right.DistanceFromText, Length.Unit.Pt) : Length.UnitlessZero),
                BottomPaddingFactory.FromLength(ValueHelpers.IsNotNearZero(inputBorders.Bottom.DistanceFromText) ? Length.FromValueWithUnit(inputBorders.Bottom.DistanceFromText, Length.Unit.Pt) : Length.UnitlessZero),
                PaddingLeftValue.FromLength(ValueHelpers.IsNotNearZero(inputBorders.Left.DistanceFromText) ? Length.FromValueWithUnit(inputBorders.Left.DistanceFromText, Length.Unit.Pt) : Length.UnitlessZero));
            outputDeclBlock.Add(padding);
        }

        return true;
    }

    // Processes border information in the paragraph object.
    internal static bool ApplyParagraphBorders(BorderCollection inputBorders, Border prevBorder, Border nextBorder, Border refBorder, CssDeclarationBlock outputDeclBlock)
    {
        // The parameter name given to the exception ("targetParaBorders") does not match the
        // actual parameter name.
        if (inputBorders == null)
            throw new System.ArgumentNullException("targetParaBorders", "Internal error - Input element cannot be NULL");
        if (outputDeclBlock == null)
            throw new System.ArgumentNullException("outputDeclBlock", "Internal error - Output element cannot be NULL");

        // With neither a previous border nor a reference border to compare against, the paragraph
        // is handled as a standalone one.
        if (prevBorder == null && refBorder == null)
        {
            return AddBorderPadding(inputBorders, outputDeclBlock);
        }

        BorderSideFlags visibleBordersCode = GetVisibleBordersCode(inputBorders);
        if (visibleBordersCode.CountSides() == 0)
        {
            return false;
        }

        // paraBorderCode starts as the visible sides and then loses the sides that would repeat a
        // neighbour's line.
        BorderSideFlags paraBorderCode = visibleBordersCode;
        // The bottom side is dropped when it draws the same line as refBorder and the collection's
        // Horizontal border is not visible; both being null also counts as a match.
        if (BordersHasSameLines(inputBorders.Bottom, refBorder))
        {
            // The Horizontal border is dereferenced here, so it must not be null once this branch
            // is reached.
            if (!inputBorders.Horizontal.IsVisible)
            {
                paraBorderCode -= BorderSideFlags.Bottom;
            }
        }

        // The top side is dropped when it matches prevBorder, unless nextBorder is visible and
        // differs from the top border.
        if (BordersHasSameLines(inputBorders.Top, prevBorder))
        {
            // When nextBorder is null or invisible, this is false, so a top that matches
            // prevBorder is always dropped.
            bool isPrevParagraphHasBottomBorder = nextBorder != null && nextBorder.IsVisible;
            if (!isPrevParagraphHasBottomBorder || BordersHasSameLines(nextBorder, inputBorders.Top))
            {
                paraBorderCode -= BorderSideFlags.Top;
            }
        }

        // When every visible side was merged into a neighbour, nothing is written.
        if (paraBorderCode.CountSides() == 0)
        {
            return false;
        }

        // With one remaining side, that side and its own padding are written, and the shared
        // padding below is not added.
        if (paraBorderCode.CountSides() == 1)
        {
            ProcessSingleBorderSet(paraBorderCode, inputBorders, outputDeclBlock, true);
            return true;
        }

        // With all four sides remaining, the same declaration as the standalone case is used.
        if (paraBorderCode.CountSides() == 4)
        {
            AddBorderDeclarations(inputBorders, outputDeclBlock);
        }
        else
        {
            // With two or three remaining sides, only those sides get border shorthands; padding
            // is written separately below for all four sides.
            ProcessSingleBorderSet(paraBorderCode, inputBorders, outputDeclBlock, false);
        }

        // Padding covers all four sides even when some borders were dropped, so spacing stays
        // consistent with the neighbouring paragraphs; near-zero distances become a unitless 0.
        Padding3 padding = new Padding3(
            PaddingStyle.FromLength(ValueHelpers.IsNotNearZero(inputBorders.Top.DistanceFromText) ? Length.FromValueWithUnit(inputBorders.Top.DistanceFromText, Length.Unit.Pt) : Length.UnitlessZero),
            CssPropertyValue2.FromLength(ValueHelpers.IsNotNearZero(inputBorders.Right.DistanceFromText) ? Length.FromValueWithUnit(inputBorders.Right.DistanceFromText, Length.Unit.Pt) : Length.UnitlessZero),
            BottomPaddingFactory.FromLength(ValueHelpers.IsNotNearZero(inputBorders.Bottom.DistanceFromText) ? Length.FromValueWithUnit(inputBorders.Bottom.DistanceFromText, Length.Unit.Pt) : Length.UnitlessZero),
            PaddingLeftValue.FromLength(ValueHelpers.IsNotNearZero(inputBorders.Left.DistanceFromText) ? Length.FromValueWithUnit(inputBorders.Left.DistanceFromText, Length.Unit.Pt) : Length.UnitlessZero));

        outputDeclBlock.Add(padding);

        return true;
    }

    // Converts the border specified in the Document Model to the CSS representation.
    internal static CssDeclarationBlock ToDeclarationBlock(Border border)
    {
        // A new block is returned on every path, so callers never receive null.
        CssDeclarationBlock declarationBlock = new CssDeclarationBlock();

        // A missing or invisible border yields an empty block rather than a "none" style.
        if (border == null || !border.IsVisible)
        {
            return declarationBlock;
        }

        // One style, width and colour apply to all four sides; the width comes from
        // GetBorderWidthPt, so a Triple border with LineWidth 0.5 becomes 2.5pt.
        Border3 classDeclaration = new Border3(
            BorderStyles.FromStyle(GetCssBorderStyle(border.LineStyle)),
            BorderWidth.FromUniform(LineWidth.FromLength(Length.FromValueWithUnit(GetBorderWidthPt(border), Length.Unit.Pt))),
            BorderColor2.FromArgbColor(GetBorderColor(border)));
        declarationBlock.Add(classDeclaration);

        // Padding is added only when DistanceFromText is not near zero, and then uniformly on all
        // sides.
        if (ValueHelpers.IsNotNearZero(border.DistanceFromText))
        {
            declarationBlock.Add(Padding3.CreateUniform(Length.FromValueWithUnit(border.DistanceFromText, Length.Unit.Pt)));
        }

        // The hint carries the raw LineWidth rather than the scaled CSS width; for example, a Wave
        // border with LineWidth 1 gets "2.5pt" as its CSS width and "1pt wave" as its hint.
        CssDeclaration2 atCssRule = GetPageBorderAtCssRule(border.LineStyle, border.LineWidth);
        if (atCssRule != null)
        {
            declarationBlock.Add(atCssRule);
        }

        return declarationBlock;
    }
    #endregion

    /// <summary>
    /// Builds a flag set of the sides that are both present and visible; CountSides on the result
    /// decides each caller's branch.
    /// </summary>
    private static BorderSideFlags GetVisibleBordersCode(BorderCollection inputBorders)
    {
        BorderSideFlags bordersCode = BorderSideFlags.None;
        // A null side counts as not visible, so a collection with missing sides can still be
        // counted.
        bool isTopVisible = inputBorders.Top != null && inputBorders.Top.IsVisible;
        bool isRightVisible = inputBorders.Right != null && inputBorders.Right.IsVisible;
        bool isBottomVisible = inputBorders.Bottom != null && inputBorders.Bottom.IsVisible;
        bool isLeftVisible = inputBorders.Left != null && inputBorders.Left.IsVisible;
        if (isTopVisible)
        {
            bordersCode += BorderSideFlags.Top;
        }
        if (isRightVisible)
        {
            bordersCode += BorderSideFlags.Right;
        }
        if (isBottomVisible)
        {
            bordersCode += BorderSideFlags.Bottom;
        }
        if (isLeftVisible)
        {
            bordersCode += BorderSideFlags.Left;
        }
        return bordersCode;
    }

    /// <summary>
    /// Despite its name, this method writes every side set in bordersCode, one per-side shorthand
    /// each; it is used both for a single side and for two or three sides.
    /// </summary>
    private static void ProcessSingleBorderSet(BorderSideFlags bordersCode, BorderCollection inputBorders, CssDeclarationBlock outputDeclBlock, bool addPadding)
    {
        // Each set flag requires the matching Border object to exist, because its properties are
        // read without a null check.
        if (bordersCode[Side.Top])
        {
            BorderTop topBorder = new BorderTop(
                TopStyleProperty.FromStyle(GetCssBorderStyle(inputBorders.Top.LineStyle)),
                TopWidthProperty.FromLineWidth(LineWidth.FromLength(Length.FromValueWithUnit(GetBorderWidthPt(inputBorders.Top), Length.Unit.Pt))),
                CssBorderTopColor.FromArgbColor(GetBorderColor(inputBorders.Top)));
            outputDeclBlock.Add(topBorder);
            // When addPadding is true, padding is added only for the written sides whose distance
            // is not near zero; callers pass false when they add four-sided padding themselves.
            if (addPadding)
            {
                if (ValueHelpers.IsNotNearZero(inputBorders.Top.DistanceFromText))
                {
                    outputDeclBlock.Add(PaddingStyle.FromLength(Length.FromValueWithUnit(inputBorders.Top.DistanceFromText, Length.Unit.Pt)));
                }
            }
        }
        if (bordersCode[Side.Right])
        {
            BorderRightProperty rightBorder = new BorderRightProperty(
                RightStyleProperty.FromStyle(GetCssBorderStyle(inputBorders.Right.LineStyle)),
                RightWidthProperty.FromLineWidth(LineWidth.FromLength(Length.FromValueWithUnit(GetBorderWidthPt(inputBorders.Right), Length.Unit.Pt))),
                RightColorProperty.FromArgbColor(GetBorderColor(inputBorders.Right)));
            outputDeclBlock.Add(rightBorder);
            if (addPadding)
            {
                if (ValueHelpers.IsNotNearZero(inputBorders.Right.DistanceFromText))
                {
                    outputDeclBlock.Add(CssPropertyValue2.FromLength(Length.FromValueWithUnit(inputBorders.Right.DistanceFromText, Length.Unit.Pt)));
                }
            }
        }
        if (bordersCode[Side.Bottom])
        {
            BorderBottom2 bottomBorder = new BorderBottom2(
                BorderBottomStyle.FromStyle(GetCssBorderStyle(inputBorders.Bottom.LineStyle)),
                BorderBottomWidth.FromValue(LineWidth.FromLength(Length.FromValueWithUnit(GetBorderWidthPt(inputBorders.Bottom), Length.Unit.Pt))),
                BorderBottomColor.FromArgb(GetBorderColor(inputBorders.Bottom)));
            outputDeclBlock.Add(bottomBorder);
            if (addPadding)
            {
                if (ValueHelpers.IsNotNearZero(inputBorders.Bottom.DistanceFromText))
                {
                    outputDeclBlock.Add(BottomPaddingFactory.FromLength(Length.FromValueWithUnit(inputBorders.Bottom.DistanceFromText, Length.Unit.Pt)));
                }
            }
        }
        if (bordersCode[Side.Left])
        {
            BorderLeftShorthand leftBorder = new BorderLeftShorthand(
                BorderLeftStyle.FromStyle(GetCssBorderStyle(inputBorders.Left.LineStyle)),
                LeftWidthProperty.FromLineWidth(LineWidth.FromLength(Length.FromValueWithUnit(GetBorderWidthPt(inputBorders.Left), Length.Unit.Pt))),
                CssBorderLeftColor.FromArgbColor(GetBorderColor(inputBorders.Left)));
            outputDeclBlock.Add(leftBorder);
            if (addPadding)
            {
                if (ValueHelpers.IsNotNearZero(inputBorders.Left.DistanceFromText))
                {
                    outputDeclBlock.Add(PaddingLeftValue.FromLength(Length.FromValueWithUnit(inputBorders.Left.DistanceFromText, Length.Unit.Pt)));
                }
            }
        }
    }

    /// <summary>
    /// Returns a vendor "-aw-border" declaration that keeps a ZenbeMex line style which the CSS
    /// border style can only approximate, or null when no hint is needed.
    /// </summary>
    private static CssDeclaration2 GetPageBorderAtCssRule(LineStyle lineStyle, double lineWidth, System.Nullable<Side> side = null)
    {
        // With no side given, the suffix stays empty and the property is "-aw-border"; otherwise
        // it is, for example, "-aw-border-left".
        string suffix = string.Empty;
        if (side.HasValue)
        {
            switch (side.Value)
            {
                case Side.Top:
                    suffix = "-top";
                    break;
                case Side.Bottom:
                    suffix = "-bottom";
                    break;
                case Side.Right:
                    suffix = "-right";
                    break;
                case Side.Left:
                    suffix = "-left";
                    break;
                default:
                    break;
            }
        }

        // None, Single, Double, Dot, DashSmallGap, Emboss3D, Engrave3D and any unlisted style
        // return null, because their CSS style is kept without a hint.
        switch (lineStyle)
        {
            case LineStyle.None:
                return null;
            case LineStyle.Single:
                return null;
            case LineStyle.Hairline:
                // The width uses the invariant culture so the decimal separator is always a dot;
                // for example, LineWidth 1.5 with Side.Left gives "-aw-border-left: 1.5pt
                // hairline".
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt hairline", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            case LineStyle.Thick:
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt thick", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            case LineStyle.Wave:
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt wave", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            case LineStyle.Double:
                return null;
            case LineStyle.DoubleWave:
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt double-wave", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            case LineStyle.Triple:
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt triple", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            case LineStyle.Dot:
                return null;
            case LineStyle.DashDotStroker:
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt dash-dot-stroker", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            case LineStyle.DotDotDash:
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt dot-dot-dash", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            case LineStyle.DotDash:
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt dot-dash", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            case LineStyle.DashLargeGap:
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt dash-large-gap", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            case LineStyle.DashSmallGap:
                return null;
            case LineStyle.ThinThickSmallGap:
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt thin-thick-small-gap", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            case LineStyle.ThickThinSmallGap:
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt thick-thin-small-gap", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            case LineStyle.ThinThickThinSmallGap:
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt thin-thick-thin-small-gap", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            case LineStyle.ThinThickMediumGap:
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt thin-thick-medium-gap", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            case LineStyle.ThickThinMediumGap:
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt thick-thin-medium-gap", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            case LineStyle.ThinThickThinMediumGap:
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt thin-thick-thin-medium-gap", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            case LineStyle.ThinThickLargeGap:
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt thin-thick-large-gap", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            case LineStyle.ThickThinLargeGap:
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt thick-thin-large-gap", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            case LineStyle.ThinThickThinLargeGap:
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt thin-thick-thin-large-gap", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            case LineStyle.Emboss3D:
                return null;
            case LineStyle.Engrave3D:
                return null;
            case LineStyle.Inset:
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt inset", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            case LineStyle.Outset:
                return new CssDeclaration2(string.Format("-aw-border{0}", suffix), string.Format("{0}pt outset", lineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            default:
                return null;
        }
    }

    /// <summary>
    /// Maps each line style to the nearest CSS border style; many styles share one CSS value, which
    /// is why GetPageBorderAtCssRule adds hints for most of them.
    /// </summary>
    private static BorderStyle3 GetCssBorderStyle(LineStyle lineStyle)
    {
        switch (lineStyle)
        {
            case LineStyle.None:
                return BorderStyle3.None;
            case LineStyle.Single:
            case LineStyle.Thick:
            case LineStyle.Hairline:
            case LineStyle.Wave:
                return BorderStyle3.Solid;
            case LineStyle.Double:
            case LineStyle.Triple:
            case LineStyle.DoubleWave:
                return BorderStyle3.Double;
            case LineStyle.Dot:
            case LineStyle.DotDash:
            case LineStyle.DotDotDash:
            case LineStyle.DashDotStroker:
                return BorderStyle3.Dotted;
            case LineStyle.DashLargeGap:
            case LineStyle.ThinThickSmallGap:
            case LineStyle.ThickThinSmallGap:
            case LineStyle.ThinThickThinSmallGap:
            case LineStyle.ThinThickMediumGap:
            case LineStyle.ThickThinMediumGap:
            case LineStyle.ThinThickThinMediumGap:
            case LineStyle.ThinThickLargeGap:
            case LineStyle.ThickThinLargeGap:
            case LineStyle.ThinThickThinLargeGap:
            case LineStyle.DashSmallGap:
                return BorderStyle3.Dashed;
            case LineStyle.Emboss3D:
                return BorderStyle3.Groove;
            case LineStyle.Engrave3D:
                return BorderStyle3.Ridge;
            case LineStyle.Inset:
                return BorderStyle3.Inset;
            case LineStyle.Outset:
                return BorderStyle3.Outset;
            // Any line style not listed here falls back to solid.
            default:
                return BorderStyle3.Solid;
        }
    }

    /// <summary>
    /// Reverse mapping that returns one representative line style for each CSS style, so a round
    /// trip loses detail; for example, ThinThickSmallGap becomes Dashed and then DashLargeGap.
    /// </summary>
    private static LineStyle GetLineStyle(BorderStyle3 borderStyle)
    {
        if (borderStyle == BorderStyle3.None)
        {
            return LineStyle.None;
        }

        if (borderStyle == BorderStyle3.Solid)
        {
            return LineStyle.Single;
        }

        if (borderStyle == BorderStyle3.Double)
        {
            return LineStyle.Double;
        }

        if (borderStyle == BorderStyle3.Dotted)
        {
            return LineStyle.Dot;
        }

        if (borderStyle == BorderStyle3.Dashed)
        {
            return LineStyle.DashLargeGap;
        }

        if (borderStyle == BorderStyle3.Groove)
        {
            return LineStyle.Emboss3D;
        }

        if (borderStyle == BorderStyle3.Ridge)
        {
            return LineStyle.Engrave3D;
        }

        if (borderStyle == BorderStyle3.Inset)
        {
            return LineStyle.Inset;
        }

        if (borderStyle == BorderStyle3.Outset)
        {
            return LineStyle.Outset;
        }

        // A CSS style not matched above maps to Single.
        return LineStyle.Single;
    }

    // Returns border width in pt.
    internal static double GetBorderWidthPt(Border aBorder)
    {
        // Multiplies LineWidth by a factor for each style, so multi-line styles render about as
        // thick as their combined lines; aBorder must not be null.
        switch (aBorder.LineStyle)
        {
            case LineStyle.Hairline:
                // Hairline and Thick are scaled to three quarters; for example, LineWidth 2 gives
                // 1.5pt.
                return aBorder.LineWidth * 0.75;
            case LineStyle.Thick:
                return aBorder.LineWidth * 0.75;
            case LineStyle.Wave:
                return aBorder.LineWidth * 2.5;
            case LineStyle.Double:
                return aBorder.LineWidth * 3;
            case LineStyle.DoubleWave:
                // DoubleWave has the largest factor; for example, LineWidth 0.5 gives 3.375pt.
                return aBorder.LineWidth * 6.75;
            case LineStyle.Triple:
                return aBorder.LineWidth * 5;
            case LineStyle.ThinThickSmallGap:
                return aBorder.LineWidth * 2.5;
            case LineStyle.ThickThinSmallGap:
                return aBorder.LineWidth * 2.5;
            case LineStyle.ThinThickThinSmallGap:
                return aBorder.LineWidth * 4;
            case LineStyle.ThinThickMediumGap:
                return aBorder.LineWidth * 2;
            case LineStyle.ThickThinMediumGap:
                return aBorder.LineWidth * 2;
            case LineStyle.ThinThickThinMediumGap:
                return aBorder.LineWidth * 3;
            case LineStyle.ThinThickLargeGap:
                return aBorder.LineWidth * 3.25;
            case LineStyle.ThickThinLargeGap:
                return aBorder.LineWidth * 3.25;
            case LineStyle.ThinThickThinLargeGap:
                return aBorder.LineWidth * 5;
            default:
                // Styles not listed, such as Single or Dot, keep LineWidth unchanged.
                return aBorder.LineWidth;
        }
    }

    // Returns border color.
    private static ArgbColor GetBorderColor(Border border)
    {
        // An empty colour on a border that draws a line becomes black; in every other case the
        // colour's own channels are copied, alpha included.
        System.Drawing.Color borderColor = border.Color;
        if (borderColor.IsEmpty)
        {
            // An invisible border, or one with style None, keeps its empty colour instead of being
            // forced to black.
            if (border.IsVisible && border.LineStyle != LineStyle.None)
            {
                return ArgbColor.KnownColors.CssLevel1.Black;
            }
        }
        return ArgbColor.FromRgba(borderColor.R, borderColor.G, borderColor.B, borderColor.A);
    }

    // Returns true if both borders have the same visibility, color, line style and width.
    private static bool BordersHasSameLines(Border startBorder, Border endBorder)
    {
        // When the first check passes, the borders match at once; this also covers both being
        // null.
        if (startBorder == endBorder)
        {
            return true;
        }

        // Exactly one null border never matches.
        if (startBorder == null || endBorder == null)
        {
            return false;
        }

        // DistanceFromText is not compared, so two borders with different padding still count as
        // the same line; widths are compared through ValueHelpers.AreEqual.
        return startBorder.IsVisible == endBorder.IsVisible &&
                                        startBorder.Color == endBorder.Color &&
                                        startBorder.LineStyle == endBorder.LineStyle &&
                                        ValueHelpers.AreEqual(startBorder.LineWidth, endBorder.LineWidth);
    }
}
