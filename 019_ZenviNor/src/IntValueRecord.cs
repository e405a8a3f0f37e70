/*
 * Holds one integer parsed from a delimited text token. Applying it saves the element's data as an
 * image frame, and ToString writes the separator, the integer placed into a resource template, and
 * then that data.
 */
using ZenviNor.FileFormats.GLB.Validation;
using System.Text;

internal sealed class IntValueRecord : DelimitedElement
{
    private int intValue;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802211);
    }

    public int GetValue()
    {
        IntValueRecord record = this;
        int result = record.intValue;
        return result;
    }

    public void SetValue(int value)
    {
        intValue = value;
    }

    public override int IndexOf(string text)
    {
        // This uses the same trimming as the float record: the two leading characters and the last
        // one are removed, and the parsed value is both stored and returned.
        intValue = int.Parse(text.Substring(2, text.Length - 1 - 2));
        return intValue;
    }

    public override void Accept(IDocumentState state)
    {
        state.GetImage().SaveFrame(GetData());
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder(NumericFormatBase.TextSeparator);
        builder.Append(ResourceStrings2.GetString(-922802269).Replace(ResourceStrings2.GetString(-923331296), intValue.ToString()));
        builder.Append(GetData());

        return builder.ToString();
    }
}
