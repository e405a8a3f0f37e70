/// <summary>
/// Mutable set of paragraph formatting values, mostly raw strings for indents, spacing, borders and
/// text. Line spacing defaults to the Multiple rule and every other field to its type default.
/// Border validation is delegated to czrp on the object returned by GetBorders.
/// </summary>
internal sealed class ParagraphProperties : FormatBase2
{
    internal int ListLevel;
    internal ZenbeMex.LineSpacingRule SpacingRule = ZenbeMex.LineSpacingRule.Multiple;
    internal bool KeepTogether;
    internal bool KeepWithNext;
    internal int OutlineLevel;
    internal string LeftIndent;
    internal string RightIndent;
    internal string FirstLineIndent;
    internal ZenbeMex.TabStopCollection TabStops;
    internal string SpaceBefore;
    internal string SpaceAfter;
    internal string LineSpacing;
    internal string StyleName;
    internal string ShadingColor;
    internal string BorderColor;
    internal bool WidowControl;
    internal string BorderTop;
    internal string BorderBottom;
    internal string BorderLeft;
    internal string BorderRight;
    internal string DropCapText;
    internal string FrameText;
    internal string ContentLanguage;
    internal ZenbeMex.ParagraphAlignment Alignment;
    internal bool SuppressAutoHyphens;

    public ParagraphProperties() : base()
    {
    }

    internal override bool ValidateBorder(int d, object e)
    {
        return GetBorders().czrp(d, e);
    }
}
