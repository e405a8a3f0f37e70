/*
 * A read-only pairing of a style name with its StyleIdentifier; IsNotUserDefined is true for any
 * identifier other than StyleIdentifier.User.
 */
using ZenbeMex;

internal sealed class StyleReference3
{
    private readonly string styleName;

    private readonly StyleIdentifier styleIdentifier;

    internal StyleReference3(string styleName, StyleIdentifier style)
    {
        this.styleName = styleName;
        styleIdentifier = style;
    }

    internal string GetStyleName()
    {
        return styleName;
    }

    internal StyleIdentifier GetStyleIdentifier()
    {
        return styleIdentifier;
    }

    internal bool IsNotUserDefined()
    {
        return GetStyleIdentifier() != StyleIdentifier.User;
    }
}
