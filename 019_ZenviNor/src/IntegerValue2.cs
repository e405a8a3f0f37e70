/// <summary>
/// Holds an integer that IndexOf parses from the text between the first two characters and the
/// last, so "ab-7c" gives -7; IndexOf returns 0 in every case. Accept hands the value to the
/// context's SetStyle with no range check. IsValid is always false, and ToString fills a resource
/// template with the value.
/// </summary>
internal sealed class IntegerValue2 : NumericFormatBase
{
    private int value;

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsValid()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922797062);
    }

    public int GetValue()
    {
        return this.value;
    }

    public void SetValue(int a)
    {
        value = a;
    }

    public override int IndexOf(string a)
    {
        string text = a.Substring(2, a.Length - 1 - 2);
        value = int.Parse(text);
        return 0;
    }

    public override void Accept(IDocumentState a)
    {
        a.GetContext().SetStyle(value);
    }

    public override string ToString()
    {
        string separator = NumericFormatBase.TextSeparator;
        string template = ResourceStrings2.GetString(-922797120);
        string placeholder = ResourceStrings2.GetString(-923331296);
        return separator + template.Replace(placeholder, value.ToString());
    }
}
