/*
 * Holds an integer parsed from text and, when it is accepted, passes it to the document style as
 * an index.
 */
using System.Text;

using System;

internal sealed class IntegerValue4 : NumericFormatBase
{
    private int value;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922797125);
    }

    public int GetValue()
    {
        return value;
    }

    public void SetValue(int newValue)
    {
        value = newValue;
    }

    /// <summary>
    /// A 3-character text yields 0. Otherwise the characters between index 2 and the last one are
    /// parsed, so a 5-character text parses its middle two. Always returns 0.
    /// </summary>
    public override int IndexOf(string text)
    {
        if (text.Length == 3)
        {
            value = 0;
        }
        else
        {
            value = int.Parse(text.Substring(2, text.Length - 1 - 2));
        }

        return 0;
    }

    /// <summary>
    /// Values 0 to 5 pass through unchanged, 1030 maps to index 6, and any other value is ignored.
    /// </summary>
    public override void Accept(IDocumentState state)
    {
        if (value >= 0 && value <= 5)
        {
            state.GetStyle().ApplyIndex(value);
            return;
        }

        if (value == 1030)
        {
            state.GetStyle().ApplyIndex(6);
        }
    }

    public override string ToString()
    {
        string separator = NumericFormatBase.TextSeparator;
        string oldValue = ResourceStrings2.GetString(-923331296);
        return separator + ResourceStrings2.GetString(-922797183).Replace(oldValue, value.ToString());
    }
}
