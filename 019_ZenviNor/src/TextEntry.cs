/// <summary>
/// A format entry that keeps the text passed to IndexOf, minus its first character. Accept later
/// looks up an encoding by that text and hands it to the container.
/// </summary>
internal sealed class TextEntry : NumericFormatBase
{
    private string text;
    
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-923333573);
    }
   
    public string GetValue() => text;
      
    public void SetValue(string value) { text = value; }
   
    public override int IndexOf(string value)
    {
        // Drops the first character, so "#abc" stores "abc". An empty or null value throws.
        text = value.Substring(1);
        return 0;
    }

    public override void Accept(IDocumentState container)
    {
        var encoding = CharsetLookup.GetEncoding(text);
        container.__n68056cffa331f1f2899c0aa5(encoding, true);
    }

    public override string ToString()
    {
        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-923333573) + text;
    }
}
