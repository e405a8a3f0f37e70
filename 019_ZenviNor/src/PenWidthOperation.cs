/// <summary>
/// Holds an integer pen width. IndexOf parses it from the text between the first two characters and
/// the last one, so a five-character text yields the characters at indices 2 and 3, and it returns
/// 0. Accept applies the width only within 0 to 32767, passing it and the context units to
/// SpreadAcrossCount for the pen line weight. ToString puts the width into a resource template.
/// </summary>
internal sealed class PenWidthOperation : NumericFormatBase
{
    private int penWidth;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802979);
    }

    public int GetValue()
    {
        return penWidth;
    }

    public void SetValue(int value)
    {
        penWidth = value;
    }

    public override int IndexOf(string text)
    {
        penWidth = int.Parse(text.Substring(2, text.Length - 1 - 2));
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        if (penWidth < 0)
            return;
        if (penWidth > 32767)
            return;
        state.GetPenState().SetLineWeight(LayoutMath.SpreadAcrossCount((float)penWidth, (int)state.GetContext().GetUnits()));
    }

    public override string ToString()
    {
        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922803037).Replace(ResourceStrings2.GetString(-923331296), penWidth.ToString());
    }
}
