/*
 * A numeric tag followed by delimited data. Loading parses the integer from the token, writing
 * copies the raw data to the document's output, and ToString rebuilds the tag from a resource
 * template and appends the data.
 */
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class ValueTag : DelimitedElement
{
    private int tagValue;

    [SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802264);
    }

    public int GetValue()
    {
        return tagValue;
    }

    public void SetValue(int value)
    {
        tagValue = value;
    }

    /// <summary>
    /// Loading
    /// </summary>
    /// <returns>value</returns>
    public override int IndexOf(string val)
    {
        // Drops two leading characters and one trailing one with Substring(2, Length - 3). The
        // token "ab12c" yields 12, which is both stored and returned; tokens shorter than four
        // characters throw.
        tagValue = int.Parse(val.Substring(3 - 1, val.Length - 1 - 2));
        return tagValue;
    }

    /// <summary>
    /// Writing
    /// </summary>
    public override void Accept(IDocumentState controller)
    {
        // Null or empty data writes nothing.
        if (GetData() != null && GetData().Length != 0)
        {
            controller.GetOutput().Write(GetData());
        }
    }

    /// <summary>
    /// String representation
    /// </summary>
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder(NumericFormatBase.TextSeparator);
        stringBuilder.Append(ResourceStrings2.GetString(-922802242).Replace(ResourceStrings2.GetString(-923331296), tagValue.ToString()));
        // Appends the data after the substituted template, mirroring what Accept writes.
        stringBuilder.Append(GetData());
        return stringBuilder.ToString();
    }
}
