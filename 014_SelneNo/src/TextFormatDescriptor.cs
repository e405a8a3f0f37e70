/*
 * Describes a supported word-wrap property whose named values come from one static dictionary,
 * filled once with two entries; the default is the first entry's value.
 */
using System.Text;

internal sealed class TextFormatDescriptor : FallbackResolverBase
{
    private static NamedDictionary<ValueCodeBase> values;

    static TextFormatDescriptor()
    {
        values = new NamedDictionary<ValueCodeBase>();
        values.Set(StringTable.GetString(1522927038), CssValues.CssValueSet.auaf);
        values.Set(StringTable.GetString(1522939280), CssValues.CssValueSet.aukl);
    }

    public TextFormatDescriptor()
    {
    }

    public override string Name()
    {
        return StringTable.GetString(1522945260);
    }

    public override CssProperty2 WrapMode()
    {
        return CssProperty2.WordWrap;
    }

    public override bool IsSupported()
    {
        return true;
    }

    public override ValueCodeBase DefaultType()
    {
        return CssValues.CssValueSet.auaf;
    }

    /// <summary>
    /// Every instance returns the same shared dictionary.
    /// </summary>
    public override NamedDictionary<ValueCodeBase> GetRegistry()
    {
        return values;
    }
}
