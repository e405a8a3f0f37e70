/// <summary>
/// Translates style identifiers into numeric codes through a fixed table and applies identifiers,
/// codes and base styles to a style through fiuf.
/// </summary>
internal static class StyleIdentifierMapper
{
    private static readonly ChangeCounter styleCodes;
    static StyleIdentifierMapper()
    {
        // The table pairs 0 to 9 with themselves and 65, 105 and 107 with 10, 11 and 12; every
        // other identifier is unmapped.
        styleCodes = new ChangeCounter();
        styleCodes.evha(0, 0);
        styleCodes.evha(1, 1);
        styleCodes.evha(2, 2);
        styleCodes.evha(3, 3);
        styleCodes.evha(4, 4);
        styleCodes.evha(5, 5);
        styleCodes.evha(6, 6);
        styleCodes.evha(7, 7);
        styleCodes.evha(8, 8);
        styleCodes.evha(9, 9);
        styleCodes.evha(65, 10);
        styleCodes.evha(105, 11);
        styleCodes.evha(107, 12);
    }
    internal static ZenbeMex.StyleIdentifier ParseStyleIdentifier(string name)
    {
        return WordEnumConverter.ParseStyleIdentifier(WordEnumConverter.ResolveReverseStringAlias(name));
    }
    internal static void ApplyBaseStyle(ZenbeMex.Style style, ZenbeMex.Style baseStyle)
    {
        // The User identifier is always set first. It is then followed by the base style's fiuj
        // value or, when there is no base style, by Styles.fixh() if the style's own fiuj is a
        // known code.
        style.fiuf(ZenbeMex.StyleIdentifier.User, true);
        if (baseStyle != null)
        {
            style.fiuf(baseStyle.fiuj(), true);
            return;
        }
        if (IsKnownStyleCode(style.fiuj()))
        {
            style.fiuf(style.Styles.fixh(), true);
        }
    }
    /// <summary>
    /// Returns true when a code or a fallback was applied; the identifier itself is set either way.
    /// </summary>
    internal static bool SetStyleIdentifier(ZenbeMex.Style style, ZenbeMex.StyleIdentifier identifier, ZenbeMex.Style fallback, bool flag)
    {
        bool applied = false;
        style.fiuf(identifier, flag);
        int code = ToStyleCode(identifier);
        if (code != 12287)
        {
            style.fiuf(code, flag);
            applied = true;
        }
        else if (fallback != null)
        {
            style.fiuf(fallback.fiuj(), flag);
            applied = true;
        }
        return applied;
    }
    /// <summary>
    /// Identifiers that evhg reports as unmapped come back as 12287, which SetStyleIdentifier
    /// treats as having no code.
    /// </summary>
    internal static int ToStyleCode(ZenbeMex.StyleIdentifier identifier)
    {
        int code = styleCodes[(int)identifier];
        if (ChangeCounter.evhg(code))
        {
            code = 12287;
        }
        return code;
    }
    internal static bool IsKnownStyleCode(int code)
    {
        return styleCodes.evhc(code);
    }
    /// <summary>
    /// True for codes 1 to 9 inclusive.
    /// </summary>
    internal static bool IsHeadingCode(int code)
    {
        return code >= 1 && code <= 9;
    }
    internal static bool IsDefaultStyle(ZenbeMex.Style style)
    {
        return style.StyleIdentifier == ZenbeMex.StyleIdentifier.DefaultParagraphFont || style.StyleIdentifier == ZenbeMex.StyleIdentifier.TableNormal;
    }
}
