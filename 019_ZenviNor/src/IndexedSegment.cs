/*
 * Holds an integer index parsed out of a text token. Once the index is 6 or more, Accept turns the
 * inherited data into a shading state and hands it to the document state. ToString rebuilds a
 * token from the index.
 */
using System.Text;

internal sealed class IndexedSegment : NumericFormatBase
{
    private int index = -1;

    public IndexedSegment()
    {
    }

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922803181);
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public override int IndexOf(string text)
    {
        // Drops the first two characters and the last one. For "ab12c" (length 5), Substring(2, 2)
        // gives "12". Texts shorter than three characters, or with a non-integer middle, throw.
        index = int.Parse(text.Substring(2, text.Length - 1 - 2));
        return index;
    }

    public override void Accept(IDocumentState state)
    {
        // Indices below 6, including the unset default of -1, leave the state unchanged.
        if (index >= 6)
        {
            ShadingState shading = ColorMapCodec.ParseColorMap(GetData());
            state.__ne1f57391e837c02cb8bafd16(shading);
        }
    }

    public override string ToString()
    {
        return new StringBuilder(NumericFormatBase.TextSeparator).Append(ResourceStrings2.GetString(-922803175).Replace(ResourceStrings2.GetString(-923331296), index.ToString())).ToString();
    }
}
