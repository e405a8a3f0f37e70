internal sealed class TextAttribute : NamedItem2
{
    public TextAttribute() : base(ResourceStrings.GetString(-1405817588), ResourceStrings.GetString(-1405877399)) { }

    internal TextAttribute(string identifier, string newValue) : base(identifier, newValue) { }

    public void SetText(string fieldCode)
    {
        XPiFd(ResourceStrings.GetString(-1405830339), (IOption)new ImageException(fieldCode));
    }
}
