/// <summary>
/// Holds paragraph formatting values, such as indents, spacing, fonts, style names, tab stops and
/// alignment, in plain fields that other code reads and writes directly. Several measurements are
/// kept as strings.
/// </summary>
internal sealed class ParagraphFormatData : BorderFormatBase
{
    internal int firstLineIndent;
    internal bool keepWithNext;
    internal bool keepTogether;
    internal int outlineLevel;
    internal string styleName;
    internal string baseStyleName;
    internal string styleAliases;
    internal global::ZenbeMex.TabStopCollection tabStops;
    internal string fontName;
    internal string fontNameAscii;
    internal string fontNameOther;
    internal string fontNameBidi;
    internal string fontNameFarEast;
    internal string locale;
    internal bool suppressAutoHyphens;
    internal string spaceBefore;
    internal string spaceAfter;
    internal string numberingFormat;
    internal string leftIndent;
    internal string nextParagraphStyle;
    internal string rightIndent;
    internal string lineSpacing;
    internal global::ZenbeMex.ParagraphAlignment alignment;
    internal bool widowControl;
    /// <summary>
    /// Only this field has an explicit default; the others start at their type defaults of 0, false
    /// or null.
    /// </summary>
    internal global::ZenbeMex.LineSpacingRule lineSpacingRule = global::ZenbeMex.LineSpacingRule.Multiple;

    public ParagraphFormatData()
    {
    }

    /// <summary>
    /// Border property checks go to the border validator's dulo with the same id and value.
    /// </summary>
    internal override bool ValidateBorder(int localPropertyId, object localPropertyValue)
    {
        return this.GetBorderValidator().dulo(localPropertyId, localPropertyValue);
    }
}
