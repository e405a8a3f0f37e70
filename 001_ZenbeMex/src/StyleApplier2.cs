/*
 * Gives a style its identifier, name and style codes before it joins a collection. Unless the
 * style is a user style, the name is matched against built-in identifiers. The collection decides
 * whether that identifier is free, is taken over, or forces the style to become a user style.
 */
using System;
using ZenbeMex;

internal static class StyleApplier2
{
    internal static void ApplyStyle(string name, StyleCollection styles, bool isUserStyle, bool ignoreCase, bool replaceExisting, Style style)
    {
        ArgumentGuard.NotNull(name, StringTable.GetString(1247144043));
        ArgumentGuard.NotNull(styles, StringTable.GetString(1247643667));
        ArgumentGuard.NotNull(style, StringTable.GetString(1247103895));
        StyleIdentifier identifier = StyleIdentifier.User;
        if (!isUserStyle)
        {
            identifier = WordEnumConverter.ParseStyleIdentifier(name);
            // The lowercase retry runs only when the exact name was not recognised.
            if (ignoreCase && identifier == StyleIdentifier.User)
                identifier = WordEnumConverter.ParseStyleIdentifier(name.ToLower());
        }

        // A built-in name is replaced by its resolved alias, and user names are kept unchanged.
        if (identifier != StyleIdentifier.User)
            name = WordEnumConverter.ResolveStringAlias(name);
        Style existing;
        if (styles.ContainsIdentifier(identifier))
        {
            if (replaceExisting)
            {
                existing = styles.GetByIdentifier(identifier, false);
                // A paragraph style with the same name as an incoming character style keeps its
                // identifier. The newcomer gets a suffixed name and becomes a user style. Any
                // other clash strips the identifier from the existing style.
                if (existing.Name == name && existing.Type == StyleType.Paragraph && style.Type == StyleType.Character)
                {
                    name = name + StringTable.GetString(1247733770);
                    identifier = StyleIdentifier.User;
                }
                else
                    styles.ResetIdentifier(existing);
            }
            else
            {
                // If replacement is not allowed, the new style gives up the built-in identifier
                // and keeps its name.
                identifier = StyleIdentifier.User;
            }
        }

        int code = StyleIdentifierMapper.ToStyleCode(identifier);
        // When the mapper returns 12287, the collection supplies a free code instead.
        if (code == 12287)
            code = styles.GetFreeStyleCode();
        style.SetIdentifier(identifier);
        style.SetNameInternal(name);
        style.SetStyleCode(code);
        // The next style code equals the style's own code, so the style is followed by itself.
        style.SetNextStyleCode(code);
    }
}
