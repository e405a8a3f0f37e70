/// <summary>
/// Holds an integer handle that is parsed from a text token, rendered back through a resource
/// template, and applied as the document version when it is 0 to 3.
/// </summary>
internal sealed class HandleReference2 : NumericFormatBase
{
    private int handle;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922797385);
    }

    public int GetHandle()
    {
        return this.handle;
    }

    public void SetHandle(int i)
    {
        this.handle = i;
    }

    public override int IndexOf(string strValue)
    {
        // Drops the first two characters and the last one: for "xy12z" (length 5), Substring(2, 2)
        // gives "12". int.Parse throws on non-numeric text, and the result is always 0.
        string str = strValue.Substring(2, strValue.Length - 1 - 2);
        this.handle = int.Parse(str);
        return 0;
    }

    public override void Accept(IDocumentState documentState)
    {
        // Handles outside 0..3 are ignored and leave the document's version unchanged.
        if (this.handle >= 0 && this.handle <= 3)
            documentState.SetVersion(this.handle);
    }

    public override string ToString()
    {
        string template = ResourceStrings2.GetString(-922797379);
        string placeholder = ResourceStrings2.GetString(-923331296);
        return string.Concat(NumericFormatBase.TextSeparator, template.Replace(placeholder, this.handle.ToString()));
    }
}
