/// <summary>
/// Tests whether a character belongs to the character set of a node's language. The alternate set
/// is chosen when the settings allow tab overflow outside modern layout. The set is looked up by
/// the font's locale id, falling back to the id from ExtendedPropertyBag. Membership is checked
/// with IndexOf.
/// </summary>
internal sealed class LanguageFontResolver {
    public LanguageFontResolver() {
    }

    internal static bool IsCharacterInLanguage(LayoutNode11 node, char c) {
        LayoutSettings settings =
           node.GetDocument().GetLayoutOptions().GetSettings();
        bool useAlternate =
           settings.AllowTabOverflow() && !settings.IsModernLayout();
        string characters =
           GetCharacterSet(node.GetFont().GetLocaleId(), useAlternate);
        if (!StringHelper.HasText(characters)) {
            // Used only when the font's locale yields an empty set; if this is empty too, the
            // result is false.
            characters = GetCharacterSet((int)settings.ExtendedPropertyBag(), useAlternate);
        }

        return ContainsCharacter(c, characters);
    }

    private static string GetCharacterSet(int localeId, bool useAlternate) {
        ColorValue3 language = (ColorValue3)localeId;
        string characters;
        switch (language) {
        case ColorValue3.ChineseSimplified:
        case ColorValue3.ChineseChina:
        case ColorValue3.ChineseSingapore:
            // Both Chinese groups share one alternate string and differ only in their default set.
            characters = useAlternate ? StringTable.GetString(1246951530 ) : StringTable.GetString(1246951633 );
            break;
        case ColorValue3.ChineseTaiwan:
        case ColorValue3.ChineseHongKong:
        case ColorValue3.ChineseMacao:
        case ColorValue3.ChineseTraditional:
            characters = useAlternate ? StringTable.GetString(1246951530 ) : StringTable.GetString(1246951514 );
            break;
        case ColorValue3.Japanese:
        case ColorValue3.JapaneseJapan:
            characters = useAlternate ? StringTable.GetString(1246953450 ) : StringTable.GetString(1246951441 );
            break;
        case ColorValue3.Korean:
        case ColorValue3.KoreanKorea:
            // Korean has a single set, so useAlternate has no effect.
            characters = StringTable.GetString(1246953427 );
            break;
        default:
            // An unlisted language yields an empty set, in which IndexOf finds no character.
            characters = string.Empty;
            break;
        }

        return characters;
    }

    private static bool ContainsCharacter(char c, string characters) {
        return !(characters.IndexOf(c) == -1);
    }
}
