internal sealed class TypeTagRecord : NumericFormatBase
{
    private int tag = -1;

    public TypeTagRecord()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802455);
    }

    public int GetTag()
    {
        return tag;
    }

    public void SetTag(int value)
    {
        tag = value;
    }

    public override int IndexOf(string text)
    {
        tag = int.Parse(text.Substring(2, text.Length - 1 - 2));
        return tag;
    }

    public override void Accept(IDocumentState state)
    {
        if (tag == 8)
        {
            ColorMapCodec.ReadRange(GetData(), state.GetCurrentFrame());
        }
    }

    public override string ToString()
    {
        string text = NumericFormatBase.TextSeparator;
        string text2 = ResourceStrings2.GetString(-922802433);
        string oldValue = ResourceStrings2.GetString(-923331296);
        string result = text + text2.Replace(oldValue, tag.ToString());
        return result;
    }
}
