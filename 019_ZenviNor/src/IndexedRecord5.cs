/// <summary>
/// Holds an integer index that stays -1 until IndexOf parses it from text by dropping the first two
/// characters and the last, so "ab12c" yields 12 and IndexOf returns 0; Accept applies it as the
/// style height only once it is above -1, and ToString writes it after TextSeparator through a
/// resource template.
/// </summary>
internal sealed class IndexedRecord5 : NumericFormatBase
{
    private int _index = -1;

    public IndexedRecord5()
    {
    }

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922796818);
    }

    public int GetIndex()
    {
        return _index;
    }

    public void SetIndex(int value)
    {
        _index = value;
    }

    public override int IndexOf(string value)
    {
        _index = int.Parse(value.Substring(2, value.Length - 3));
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        if (_index > -1)
        {
            state.GetStyle().SetHeight(_index);
        }
    }

    public override string ToString()
    {
        string template = ResourceStrings2.GetString(-922796812);
        string placeholder = ResourceStrings2.GetString(-923331296);
        return NumericFormatBase.TextSeparator + template.Replace(placeholder, _index.ToString());
    }
}
