/// <summary>
/// Holds an index parsed from text and turns it into visibility: odd positive indexes make the
/// state visible and anything else hides it. ToString writes the index into a template.
/// </summary>
internal sealed class IndexedItem4 : NumericFormatBase
{
    private int index = -1;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922796936);
    }

    public int Index()
    {
        return this.index;
    }

    public void SetIndex(int value)
    {
        this.index = value;
    }

    public override int IndexOf(string text)
    {
        // Requires at least two characters with a digit second; "x7" stores 7, otherwise the
        // indexer or int.Parse throws.
        char digit = text[1];
        this.index = int.Parse(digit.ToString());

        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        if (this.index > 0 && this.index % 2 == 1)
            state.SetVisible(true);
        else
            state.SetVisible(false);
    }

    public override string ToString()
    {
        string separator = NumericFormatBase.TextSeparator;

        string template = ResourceStrings2.GetString(-922796977);
        string placeholder = ResourceStrings2.GetString(-923331296);

        return separator + template.Replace(placeholder, this.index.ToString());
    }
}
