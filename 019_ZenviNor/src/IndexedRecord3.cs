/// <summary>
/// Holds an integer index that IndexOf parses from text after dropping the first two characters and
/// the last one. For example, a 5-character input keeps the characters at positions 2 and 3. Accept
/// passes the index to SetFilter only when it is between 0 and 5, and ToString substitutes it into
/// a template.
/// </summary>
internal sealed class IndexedRecord3 : NumericFormatBase
{
    private int _index;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802953);
    }

    public int GetIndex()
    {
        return _index;
    }

    public void SetIndex(int index)
    {
        _index = index;
    }

    public override int IndexOf(string text)
    {
        _index = int.Parse(text.Substring(2, text.Length - 1 - 2));
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        if (_index < 0 || _index > 5)
            return;

        state.SetFilter((AlignmentKind3)_index);
    }

    public override string ToString()
    {
        string template = ResourceStrings2.GetString(-922802947);
        string placeholder = ResourceStrings2.GetString(-923331296);
        return string.Concat(NumericFormatBase.TextSeparator, template.Replace(placeholder, _index.ToString()));
    }
}
