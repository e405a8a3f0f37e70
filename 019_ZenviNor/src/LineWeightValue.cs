/// <summary>
/// Holds an integer weight that IndexOf reads from text by dropping the first two characters and
/// the last one, so a six-character text parses its middle three; IndexOf always returns 0. Accept
/// passes the weight on, spread by a count from the context, only when it lies from 0 to 32767.
/// ToString places it in a template after the separator.
/// </summary>
internal sealed class LineWeightValue : NumericFormatBase
{
    private int weight;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922803062);
    }

    public int GetValue()
    {
        return weight;
    }

    public void SetValue(int value)
    {
        weight = value;
    }

    public override int IndexOf(string text)
    {
        weight = int.Parse(text.Substring(2, text.Length - 1 - 2));
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        if (weight >= 0f)
        {
            if (weight <= 32767f)
            {
                state.__n00abd6e511b853ffeef6f78f().__n7ad3cee5585f69aca8decce8(LayoutMath.SpreadAcrossCount(weight, (int)state.GetContext().__nf176bc19de07c2fb00ba3c82()));
            }
        }
    }

    public override string ToString()
    {
        return TextSeparator + ResourceStrings2.GetString(-922803056).Replace(ResourceStrings2.GetString(-923331296), weight.ToString());
    }
}
