/// <summary>
/// Holds an index, -1 until set. IndexOf parses it from text by dropping the first two characters
/// and the last, so "ab42c" gives 42, and always returns 0. Accept passes the index on as an offset
/// only within 0 to 32767, so the unset -1 is skipped. ToString fills a resource template with the
/// index.
/// </summary>
internal sealed class IndexValue : NumericFormatBase
{
    private int index = -1;

    public IndexValue()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802878);
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int a)
    {
        index = a;
    }

    public override int IndexOf(string a)
    {
        index = int.Parse(a.Substring(2, a.Length - 1 - 2));
        return 0;
    }

    public override void Accept(IDocumentState a)
    {
        if (this.index >= 0 && this.index <= 32767)
        {
            a.SetOffset(this.index);
        }
    }

    public override string ToString()
    {
        string separator = NumericFormatBase.TextSeparator;
        string template = ResourceStrings2.GetString(-922802872);
        string placeholder = ResourceStrings2.GetString(-923331296);
        return separator + template.Replace(placeholder, index.ToString());
    }
}
