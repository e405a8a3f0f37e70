/// <summary>
/// Maps each code from 32 to 255 to itself plus 61440 and back, so 65 pairs with 61505, in one
/// static table shared by all instances.
/// </summary>
internal sealed class SymbolFontEncoding : EncodingBase
{
    private static readonly ChangeList charMap;

    public SymbolFontEncoding() : base(charMap)
    {
    }

    static SymbolFontEncoding()
    {
        charMap = new ChangeList();
        for (int i = 32; i <= 255; i++)
        {
            charMap.Set(i, i + 61440);
            charMap.Set(i + 61440, i);
        }
    }
}
