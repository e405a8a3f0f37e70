/*
 * Holds one integer that can be parsed from text, set directly, written into a document state, or
 * rendered through a resource template.
 */
using System.Text;

internal sealed class IntegerParameter : NumericFormatBase
{
    private int number;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922796870);
    }

    public int GetValue()
    {
        return number;
    }

    public void SetValue(int value)
    {
        number = value;
    }

    public override int IndexOf(string text)
    {
        // The first two characters and the last one are dropped before parsing, so a six-character
        // text is parsed from the three characters starting at index 2.
        number = int.Parse(text.Substring(2, text.Length - 1 - 2));
        return number;
    }

    public override void Accept(IDocumentState state)
    {
        // A value outside 0 to 32767 makes Accept return without writing anything.
        if (number < 0 || number > 32767)
        {
            return;
        }

        state.WriteBytes(GetData(), number, true);
    }

    public override string ToString()
    {
        string separator = NumericFormatBase.TextSeparator;
        string template = ResourceStrings2.GetString(-922796928);
        string placeholder = ResourceStrings2.GetString(-923331296);
        return new StringBuilder(string.Concat(separator, template.Replace(placeholder, number.ToString()))).ToString();
    }
}
