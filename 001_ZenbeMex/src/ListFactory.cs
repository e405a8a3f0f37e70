/// <summary>
/// Builds preset list definitions inside a ListCollection. Each builder asks the collection for a
/// new list with fgkh and a ListKind, then writes levels 0 through 8 with ListLevelWriter.bpau, one
/// call per level; the single-level builders write only level 0. The bullet and number presets
/// reuse a shared nine-level default and then patch level 0, so changing a default also changes
/// every preset built from it. CreateFromTemplate dispatches on ListTemplate to these builders,
/// CreateBasicFromTemplate does the same for one-level lists, and MapBulletSymbol is a standalone
/// character-to-string lookup.
/// </summary>
internal static class ListFactory {
    /// <summary>
    /// Gives the same result as the three-argument overload with flag false. The flag only matters
    /// for the bullet and number templates, because the outline builders never receive it.
    /// </summary>
    internal static ZenbeMex.Lists.List CreateFromTemplate(ZenbeMex.Lists.ListCollection lists, ZenbeMex.Lists.ListTemplate template) {
        return CreateFromTemplate(lists, template, false);
    }

    /// <summary>
    /// Maps each ListTemplate to a builder. The flag reaches fgkh only through the bullet and
    /// number builders. The seven outline templates are built without it, so for them the flag has
    /// no effect. A template value with no case falls through to the ArgumentException after the
    /// switch.
    /// </summary>
    internal static ZenbeMex.Lists.List CreateFromTemplate(ZenbeMex.Lists.ListCollection lists, ZenbeMex.Lists.ListTemplate template, bool flag) {
        switch (template) {
            case ZenbeMex.Lists.ListTemplate.BulletDefault:
                return CreateBulletDefault(lists, flag);
            case ZenbeMex.Lists.ListTemplate.BulletCircle:
                // Circle gets its own symbol and font strings. Square, Diamonds, ArrowHead and
                // Tick below differ only in symbol and share one font string.
                return CreateBullet(lists, StringTable.cgza(1247024185), StringTable.cgza(1247023619), flag);
            case ZenbeMex.Lists.ListTemplate.BulletSquare:
                return CreateBullet(lists, StringTable.cgza(1246942627), StringTable.cgza(1247146768), flag);
            case ZenbeMex.Lists.ListTemplate.BulletDiamonds:
                return CreateBullet(lists, StringTable.cgza(1246942618), StringTable.cgza(1247146768), flag);
            case ZenbeMex.Lists.ListTemplate.BulletArrowHead:
                return CreateBullet(lists, StringTable.cgza(1246942609), StringTable.cgza(1247146768), flag);
            case ZenbeMex.Lists.ListTemplate.BulletTick:
                return CreateBullet(lists, StringTable.cgza(1246942600), StringTable.cgza(1247146768), flag);
            case ZenbeMex.Lists.ListTemplate.NumberDefault:
                // NumberDefault is the unpatched nine-level numbered list. The five Number cases
                // after it start from that same list and replace only level 0's style, format and
                // alignment.
                return CreateNumberDefault(lists, flag);
            case ZenbeMex.Lists.ListTemplate.NumberArabicParenthesis:
                return CreateNumber(lists, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247150897), ZenbeMex.Lists.ListLevelAlignment.Left,
                    flag);
            // The two roman presets align level 0 to the right. CreateNumber changes only the
            // alignment, so level 0 keeps the default's 720, 720, -360. It does not get the -180
            // that the right-aligned roman levels 2, 5 and 8 of the default use.
            case ZenbeMex.Lists.ListTemplate.NumberUppercaseRomanDot:
                return CreateNumber(lists, ZenbeMex.NumberStyle.UppercaseRoman, StringTable.cgza(1247150888), ZenbeMex.Lists.ListLevelAlignment.Right,
                    flag);
            case ZenbeMex.Lists.ListTemplate.NumberUppercaseLetterDot:
                return CreateNumber(lists, ZenbeMex.NumberStyle.UppercaseLetter, StringTable.cgza(1247150888), ZenbeMex.Lists.ListLevelAlignment.Left,
                    flag);
            case ZenbeMex.Lists.ListTemplate.NumberLowercaseLetterParenthesis:
                return CreateNumber(lists, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.cgza(1247150897), ZenbeMex.Lists.ListLevelAlignment.Left,
                    flag);
            case ZenbeMex.Lists.ListTemplate.NumberLowercaseLetterDot:
                return CreateNumber(lists, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.cgza(1247150888), ZenbeMex.Lists.ListLevelAlignment.Left,
                    flag);
            case ZenbeMex.Lists.ListTemplate.NumberLowercaseRomanDot:
                return CreateNumber(lists, ZenbeMex.NumberStyle.LowercaseRoman, StringTable.cgza(1247150888), ZenbeMex.Lists.ListLevelAlignment.Right,
                    flag);
            // Outline builders take no flag and call fgkh with only a ListKind, so each outline
            // template comes out the same whatever flag the caller passed.
            case ZenbeMex.Lists.ListTemplate.OutlineNumbers:
                return CreateOutlineNumbers(lists);
            case ZenbeMex.Lists.ListTemplate.OutlineLegal:
                return CreateOutlineLegal(lists);
            case ZenbeMex.Lists.ListTemplate.OutlineBullets:
                return CreateOutlineBullets(lists);
            case ZenbeMex.Lists.ListTemplate.OutlineHeadingsArticleSection:
                return CreateOutlineHeadingsArticleSection(lists);
            case ZenbeMex.Lists.ListTemplate.OutlineHeadingsLegal:
                return CreateOutlineHeadingsLegal(lists);
            case ZenbeMex.Lists.ListTemplate.OutlineHeadingsNumbers:
                return CreateOutlineHeadingsNumbers(lists);
            case ZenbeMex.Lists.ListTemplate.OutlineHeadingsChapter:
                return CreateOutlineHeadingsChapter(lists);
        }

        // Reached for any ListTemplate value not handled above, including integers cast to the
        // enum that match none of its named members.
        throw new System.ArgumentException(StringTable.cgza(1246942599));
    }

    /// <summary>
    /// Builds a one-level list (ListKind.SingleLevel, no flag) for the bullet and number templates
    /// only. The symbol, font, style, format and alignment chosen for each template match level 0
    /// of the matching multi-level preset, so a basic list equals the first level of its full
    /// version.
    /// </summary>
    internal static ZenbeMex.Lists.List CreateBasicFromTemplate(ZenbeMex.Lists.ListCollection lists, ZenbeMex.Lists.ListTemplate template) {
        switch (template) {
            case ZenbeMex.Lists.ListTemplate.BulletDefault:
                return CreateSingleLevelBullet(lists, StringTable.cgza(1246942576), StringTable.cgza(1247146819));
            case ZenbeMex.Lists.ListTemplate.BulletCircle:
                return CreateSingleLevelBullet(lists, StringTable.cgza(1247024185), StringTable.cgza(1247023619));
            case ZenbeMex.Lists.ListTemplate.BulletSquare:
                return CreateSingleLevelBullet(lists, StringTable.cgza(1246942627), StringTable.cgza(1247146768));
            case ZenbeMex.Lists.ListTemplate.BulletDiamonds:
                return CreateSingleLevelBullet(lists, StringTable.cgza(1246942618), StringTable.cgza(1247146768));
            case ZenbeMex.Lists.ListTemplate.BulletArrowHead:
                return CreateSingleLevelBullet(lists, StringTable.cgza(1246942609), StringTable.cgza(1247146768));
            case ZenbeMex.Lists.ListTemplate.BulletTick:
                return CreateSingleLevelBullet(lists, StringTable.cgza(1246942600), StringTable.cgza(1247146768));
            case ZenbeMex.Lists.ListTemplate.NumberDefault:
                // NumberDefault has no dedicated single-level builder. It gets the Arabic style,
                // format string and left alignment that level 0 of CreateNumberDefault gets.
                return CreateSingleLevelNumber(lists, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247150888), ZenbeMex.Lists.ListLevelAlignment.Left);
            case ZenbeMex.Lists.ListTemplate.NumberArabicParenthesis:
                return CreateSingleLevelNumber(lists, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247150897), ZenbeMex.Lists.ListLevelAlignment.Left);
            case ZenbeMex.Lists.ListTemplate.NumberUppercaseRomanDot:
                return CreateSingleLevelNumber(lists, ZenbeMex.NumberStyle.UppercaseRoman, StringTable.cgza(1247150888), ZenbeMex.Lists.ListLevelAlignment.Right);
            case ZenbeMex.Lists.ListTemplate.NumberUppercaseLetterDot:
                return CreateSingleLevelNumber(lists, ZenbeMex.NumberStyle.UppercaseLetter, StringTable.cgza(1247150888), ZenbeMex.Lists.ListLevelAlignment.Left);
            case ZenbeMex.Lists.ListTemplate.NumberLowercaseLetterParenthesis:
                return CreateSingleLevelNumber(lists, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.cgza(1247150897), ZenbeMex.Lists.ListLevelAlignment.Left);
            case ZenbeMex.Lists.ListTemplate.NumberLowercaseLetterDot:
                return CreateSingleLevelNumber(lists, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.cgza(1247150888), ZenbeMex.Lists.ListLevelAlignment.Left);
            case ZenbeMex.Lists.ListTemplate.NumberLowercaseRomanDot:
                return CreateSingleLevelNumber(lists, ZenbeMex.NumberStyle.LowercaseRoman, StringTable.cgza(1247150888), ZenbeMex.Lists.ListLevelAlignment.Right);
        }

        // Outline templates have no single-level form, so they land here along with unknown
        // values. ArgumentException(string, string) takes the message first and the parameter name
        // second.
        throw new System.ArgumentException(StringTable.cgza(1246942575), StringTable.cgza(1246942508));
    }

    /// <summary>
    /// Maps a bullet character to one of the three font strings that the bullet builders pass for
    /// their levels. Any character outside the listed cases returns null, so callers must handle a
    /// null result.
    /// </summary>
    internal static string MapBulletSymbol(char symbol) {
        switch (symbol) {
            // Several characters share a result. These first two give the font string of the
            // default bullet's level 0. 'o' gives the Circle preset's font. The four cases after
            // it give the font shared by Square, Diamonds, ArrowHead and Tick.
            case '\uF0A8':
            case '\uF0B7':
                return StringTable.cgza(1247146819);
            case 'o':
                return StringTable.cgza(1247023619);
            case '\uF076':
            case '\uF0A7':
            case '\uF0D8':
            case '\uF0FC':
                return StringTable.cgza(1247146768);
        }

        return null;
    }

    /// <summary>
    /// Creates a single-level list and writes only level 0. bpau takes the font before the symbol,
    /// which is the reverse of this method's parameter order.
    /// </summary>
    private static ZenbeMex.Lists.List CreateSingleLevelBullet(ZenbeMex.Lists.ListCollection lists, string symbol, string font) {
        ZenbeMex.Lists.List list = lists.fgkh(ListKind.SingleLevel);
        // 720, 720 and -360 are the same values level 0 of CreateBulletDefault gets, so
        // single-level and multi-level bullets begin alike.
        ListLevelWriter.bpau(list, 0, font, symbol, 720, 720, -360);
        return list;
    }

    /// <summary>
    /// Numeric counterpart of CreateSingleLevelBullet: one level with the caller's style, format
    /// and alignment and the same 720, 720, -360 values.
    /// </summary>
    private static ZenbeMex.Lists.List CreateSingleLevelNumber(ZenbeMex.Lists.ListCollection lists, ZenbeMex.NumberStyle style, string format,
        ZenbeMex.Lists.ListLevelAlignment alignment) {
        ZenbeMex.Lists.List list = lists.fgkh(ListKind.SingleLevel);
        ListLevelWriter.bpau(list, 0, style, format, alignment, 720, 720, -360);
        return list;
    }

    /// <summary>
    /// Nine-level bullet list. Levels cycle through three font/symbol pairs, so levels 0, 3 and 6
    /// match, as do 1, 4 and 7, and 2, 5 and 8. The first two values are 720 × (level + 1) and the
    /// third stays -360; for example, level 4 gets 3600, 3600, -360.
    /// </summary>
    private static ZenbeMex.Lists.List CreateBulletDefault(ZenbeMex.Lists.ListCollection lists, bool flag) {
        // HybridMultiLevel is used only for this bullet default. The numbered and outline lists
        // use MultiLevel, and the basic lists use SingleLevel.
        ZenbeMex.Lists.List list = lists.fgkh(ListKind.HybridMultiLevel, flag);
        ListLevelWriter.bpau(list, 0, StringTable.cgza(1247146819), StringTable.cgza(1246942576), 720, 720, -360);
        ListLevelWriter.bpau(list, 1, StringTable.cgza(1247023619), StringTable.cgza(1247024185), 1440, 1440, -360);
        ListLevelWriter.bpau(list, 2, StringTable.cgza(1247146768), StringTable.cgza(1246942627), 2160, 2160, -360);
        ListLevelWriter.bpau(list, 3, StringTable.cgza(1247146819), StringTable.cgza(1246942576), 2880, 2880, -360);
        ListLevelWriter.bpau(list, 4, StringTable.cgza(1247023619), StringTable.cgza(1247024185), 3600, 3600, -360);
        ListLevelWriter.bpau(list, 5, StringTable.cgza(1247146768), StringTable.cgza(1246942627), 4320, 4320, -360);
        ListLevelWriter.bpau(list, 6, StringTable.cgza(1247146819), StringTable.cgza(1246942576), 5040, 5040, -360);
        ListLevelWriter.bpau(list, 7, StringTable.cgza(1247023619), StringTable.cgza(1247024185), 5760, 5760, -360);
        ListLevelWriter.bpau(list, 8, StringTable.cgza(1247146768), StringTable.cgza(1246942627), 6480, 6480, -360);
        return list;
    }

    private static ZenbeMex.Lists.List CreateBullet(ZenbeMex.Lists.ListCollection lists, string symbol, string font, bool flag) {
        // Builds the full default first, so levels 1 through 8 keep the default bullet pattern and
        // only level 0 is customized.
        ZenbeMex.Lists.List list = CreateBulletDefault(lists, flag);
        // The symbol goes into level 0's NumberFormat, and the font is set separately through
        // fgnw().dhcf. Both are replaced so level 0 does not pair the new symbol with the default
        // font.
        list.ListLevels[0].NumberFormat = symbol;
        list.ListLevels[0].fgnw().dhcf(font);
        return list;
    }

    /// <summary>
    /// Nine-level numbered list. Styles cycle Arabic, LowercaseLetter, LowercaseRoman, and each
    /// level has its own format string. The first two values are 720 × (level + 1). The third is
    /// -360, except on the right-aligned LowercaseRoman levels 2, 5 and 8, which use -180; for
    /// example, level 5 gets 4320, 4320, -180.
    /// </summary>
    private static ZenbeMex.Lists.List CreateNumberDefault(ZenbeMex.Lists.ListCollection lists, bool flag) {
        ZenbeMex.Lists.List list = lists.fgkh(ListKind.MultiLevel, flag);
        ListLevelWriter.bpau(list, 0, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247150888), ZenbeMex.Lists.ListLevelAlignment.Left, 720, 720,
            -360);
        ListLevelWriter.bpau(list, 1, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.cgza(1247234442), ZenbeMex.Lists.ListLevelAlignment.Left, 1440, 1440,
            -360);
        ListLevelWriter.bpau(list, 2, ZenbeMex.NumberStyle.LowercaseRoman, StringTable.cgza(1247234433), ZenbeMex.Lists.ListLevelAlignment.Right, 2160, 2160,
            -180);
        ListLevelWriter.bpau(list, 3, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1246942489), ZenbeMex.Lists.ListLevelAlignment.Left, 2880, 2880, -360);
        ListLevelWriter.bpau(list, 4, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.cgza(1246942480), ZenbeMex.Lists.ListLevelAlignment.Left, 3600, 3600,
            -360);
        ListLevelWriter.bpau(list, 5, ZenbeMex.NumberStyle.LowercaseRoman, StringTable.cgza(1246942479), ZenbeMex.Lists.ListLevelAlignment.Right, 4320, 4320,
            -180);
        ListLevelWriter.bpau(list, 6, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247234337), ZenbeMex.Lists.ListLevelAlignment.Left, 5040, 5040, -360);
        ListLevelWriter.bpau(list, 7, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.cgza(1247234328), ZenbeMex.Lists.ListLevelAlignment.Left, 5760, 5760,
            -360);
        ListLevelWriter.bpau(list, 8, ZenbeMex.NumberStyle.LowercaseRoman, StringTable.cgza(1247234327), ZenbeMex.Lists.ListLevelAlignment.Right, 6480, 6480,
            -180);
        return list;
    }

    private static ZenbeMex.Lists.List CreateNumber(ZenbeMex.Lists.ListCollection lists, ZenbeMex.NumberStyle style, string format,
        ZenbeMex.Lists.ListLevelAlignment alignment, bool flag) {
        // Starting from the full default leaves levels 1 to 8 untouched. Level 0 keeps the 720,
        // 720, -360 the default wrote; only its style, format and alignment are overwritten.
        ZenbeMex.Lists.List list = CreateNumberDefault(lists, flag);
        list.ListLevels[0].NumberStyle = style;
        list.ListLevels[0].NumberFormat = format;
        list.ListLevels[0].Alignment = alignment;
        return list;
    }

    /// <summary>
    /// Outline numbers use the same Arabic, LowercaseLetter, LowercaseRoman cycle, but every level
    /// is left-aligned. The step is 360 instead of 720: level n gets 360 × (n + 1) for both values,
    /// so level 8 gets 3240. The third value is -360 on every level.
    /// </summary>
    private static ZenbeMex.Lists.List CreateOutlineNumbers(ZenbeMex.Lists.ListCollection lists) {
        ZenbeMex.Lists.List list = lists.fgkh(ListKind.MultiLevel);
        // Level 0 uses the parenthesis format string that NumberArabicParenthesis also uses.
        // Levels 6 to 8 reuse the format strings of CreateNumberDefault's levels 6 to 8.
        ListLevelWriter.bpau(list, 0, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247150897), ZenbeMex.Lists.ListLevelAlignment.Left, 360, 360, -360);
        ListLevelWriter.bpau(list, 1, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.cgza(1247234373), ZenbeMex.Lists.ListLevelAlignment.Left, 720, 720,
            -360);
        ListLevelWriter.bpau(list, 2, ZenbeMex.NumberStyle.LowercaseRoman, StringTable.cgza(1247234364), ZenbeMex.Lists.ListLevelAlignment.Left, 1080, 1080,
            -360);
        ListLevelWriter.bpau(list, 3, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247234347), ZenbeMex.Lists.ListLevelAlignment.Left, 1440, 1440, -360);
        ListLevelWriter.bpau(list, 4, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.cgza(1247234423), ZenbeMex.Lists.ListLevelAlignment.Left, 1800, 1800,
            -360);
        ListLevelWriter.bpau(list, 5, ZenbeMex.NumberStyle.LowercaseRoman, StringTable.cgza(1247234413), ZenbeMex.Lists.ListLevelAlignment.Left, 2160, 2160,
            -360);
        ListLevelWriter.bpau(list, 6, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247234337), ZenbeMex.Lists.ListLevelAlignment.Left, 2520, 2520, -360);
        ListLevelWriter.bpau(list, 7, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.cgza(1247234328), ZenbeMex.Lists.ListLevelAlignment.Left, 2880, 2880,
            -360);
        ListLevelWriter.bpau(list, 8, ZenbeMex.NumberStyle.LowercaseRoman, StringTable.cgza(1247234327), ZenbeMex.Lists.ListLevelAlignment.Left, 3240, 3240,
            -360);
        return list;
    }

    /// <summary>
    /// Legal outline: every level is Arabic and left-aligned, each with its own format string. From
    /// level 2 on, the first value runs ahead of the second (level 2: 1440 vs 1224, level 8: 4680
    /// vs 4320). The third widens from -360 at level 0 to -1440 at level 8.
    /// </summary>
    private static ZenbeMex.Lists.List CreateOutlineLegal(ZenbeMex.Lists.ListCollection lists) {
        ZenbeMex.Lists.List list = lists.fgkh(ListKind.MultiLevel);
        // Level 0 has the same format string as CreateNumberDefault's level 0, but with the 360
        // outline spacing.
        ListLevelWriter.bpau(list, 0, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247150888), ZenbeMex.Lists.ListLevelAlignment.Left, 360, 360, -360);
        ListLevelWriter.bpau(list, 1, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247234318), ZenbeMex.Lists.ListLevelAlignment.Left, 792, 792,
            -432);
        ListLevelWriter.bpau(list, 2, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247234299), ZenbeMex.Lists.ListLevelAlignment.Left, 1440, 1224,
            -504);
        ListLevelWriter.bpau(list, 3, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247234294), ZenbeMex.Lists.ListLevelAlignment.Left, 1800, 1728,
            -648);
        ListLevelWriter.bpau(list, 4, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247234279), ZenbeMex.Lists.ListLevelAlignment.Left, 2520, 2232,
            -792);
        ListLevelWriter.bpau(list, 5, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247234262), ZenbeMex.Lists.ListLevelAlignment.Left, 2880, 2736,
            -936);
        ListLevelWriter.bpau(list, 6, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247234235), ZenbeMex.Lists.ListLevelAlignment.Left, 3600, 3240,
            -1080);
        ListLevelWriter.bpau(list, 7, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247234222), ZenbeMex.Lists.ListLevelAlignment.Left, 3960, 3744,
            -1224);
        ListLevelWriter.bpau(list, 8, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247234199), ZenbeMex.Lists.ListLevelAlignment.Left, 4680, 4320,
            -1440);
        return list;
    }

    /// <summary>
    /// Outline bullets: nine MultiLevel bullet levels where level n gets 360 × (n + 1) and a third
    /// value of -360. Only two of the three font strings appear here, and the symbols come in a
    /// different order than in CreateBulletDefault.
    /// </summary>
    private static ZenbeMex.Lists.List CreateOutlineBullets(ZenbeMex.Lists.ListCollection lists) {
        ZenbeMex.Lists.List list = lists.fgkh(ListKind.MultiLevel);
        ListLevelWriter.bpau(list, 0, StringTable.cgza(1247146768), StringTable.cgza(1246942618), 360, 360, -360);
        ListLevelWriter.bpau(list, 1, StringTable.cgza(1247146768), StringTable.cgza(1246942609), 720, 720, -360);
        ListLevelWriter.bpau(list, 2, StringTable.cgza(1247146768), StringTable.cgza(1246942627), 1080, 1080, -360);
        ListLevelWriter.bpau(list, 3, StringTable.cgza(1247146819), StringTable.cgza(1246942576), 1440, 1440, -360);
        // Levels 4 and 8 use a symbol string that no other builder in this class uses.
        ListLevelWriter.bpau(list, 4, StringTable.cgza(1247146819), StringTable.cgza(1246942470), 1800, 1800, -360);
        ListLevelWriter.bpau(list, 5, StringTable.cgza(1247146768), StringTable.cgza(1246942609), 2160, 2160, -360);
        ListLevelWriter.bpau(list, 6, StringTable.cgza(1247146768), StringTable.cgza(1246942627), 2520, 2520, -360);
        ListLevelWriter.bpau(list, 7, StringTable.cgza(1247146819), StringTable.cgza(1246942576), 2880, 2880, -360);
        ListLevelWriter.bpau(list, 8, StringTable.cgza(1247146819), StringTable.cgza(1246942470), 3240, 3240, -360);
        return list;
    }

    /// <summary>
    /// Heading outline with nine tab-terminated levels, each given an extra argument equal to level
    /// + 1. Levels 0 and 1 use 1800, 0, 0. Levels 2 to 8 step the first two values by 144, from 720
    /// to 1584. The third value is -432 on the left-aligned levels and smaller (-144 or -288) on
    /// the right-aligned LowercaseRoman levels 3, 6 and 8.
    /// </summary>
    private static ZenbeMex.Lists.List CreateOutlineHeadingsArticleSection(ZenbeMex.Lists.ListCollection lists) {
        ZenbeMex.Lists.List list = lists.fgkh(ListKind.MultiLevel);
        ListLevelWriter.bpau(list, 0, ZenbeMex.NumberStyle.UppercaseRoman, StringTable.cgza(1246942461), ZenbeMex.Lists.ListLevelAlignment.Left, 1800, 0, 0,
            1, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        // Level 1 is the only place in this class that uses the LeadingZero style.
        ListLevelWriter.bpau(list, 1, ZenbeMex.NumberStyle.LeadingZero, StringTable.cgza(1246942444), ZenbeMex.Lists.ListLevelAlignment.Left, 1800, 0, 0,
            2, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        // IsLegal is set only on level 1, after bpau has written that level; no other template in
        // this class sets IsLegal.
        list.ListLevels[1].IsLegal = true;
        ListLevelWriter.bpau(list, 2, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.cgza(1246942418), ZenbeMex.Lists.ListLevelAlignment.Left, 720, 720,
            -432, 3, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 3, ZenbeMex.NumberStyle.LowercaseRoman, StringTable.cgza(1247234347), ZenbeMex.Lists.ListLevelAlignment.Right, 864,
            864, -144, 4, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 4, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1246942408), ZenbeMex.Lists.ListLevelAlignment.Left, 1008, 1008, -432,
            5, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 5, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.cgza(1246942407), ZenbeMex.Lists.ListLevelAlignment.Left, 1152,
            1152, -432, 6, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 6, ZenbeMex.NumberStyle.LowercaseRoman, StringTable.cgza(1246942398), ZenbeMex.Lists.ListLevelAlignment.Right, 1296,
            1296, -288, 7, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 7, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.cgza(1247234328), ZenbeMex.Lists.ListLevelAlignment.Left, 1440,
            1440, -432, 8, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 8, ZenbeMex.NumberStyle.LowercaseRoman, StringTable.cgza(1247234327), ZenbeMex.Lists.ListLevelAlignment.Right, 1584,
            1584, -144, 9, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        return list;
    }

    /// <summary>
    /// Legal heading outline: all levels are Arabic, left-aligned and tab-terminated, with the
    /// extra argument equal to level + 1. The first two values are 432 + 144 × level and the third
    /// is their negation, so level 0 gets 432, 432, -432 and level 8 gets 1584, 1584, -1584.
    /// </summary>
    private static ZenbeMex.Lists.List CreateOutlineHeadingsLegal(ZenbeMex.Lists.ListCollection lists) {
        ZenbeMex.Lists.List list = lists.fgkh(ListKind.MultiLevel);
        ListLevelWriter.bpau(list, 0, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247179712), ZenbeMex.Lists.ListLevelAlignment.Left, 432, 432, -432,
            1, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 1, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1246942389), ZenbeMex.Lists.ListLevelAlignment.Left, 576, 576, -576,
            2, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 2, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1246942371), ZenbeMex.Lists.ListLevelAlignment.Left, 720, 720, -720,
            3, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 3, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1246942367), ZenbeMex.Lists.ListLevelAlignment.Left, 864, 864, -864,
            4, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 4, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1246942345), ZenbeMex.Lists.ListLevelAlignment.Left, 1008, 1008,
            -1008, 5, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 5, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1246942329), ZenbeMex.Lists.ListLevelAlignment.Left, 1152, 1152,
            -1152, 6, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 6, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1246942319), ZenbeMex.Lists.ListLevelAlignment.Left, 1296, 1296,
            -1296, 7, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 7, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1246942291), ZenbeMex.Lists.ListLevelAlignment.Left, 1440, 1440,
            -1440, 8, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 8, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1246942277), ZenbeMex.Lists.ListLevelAlignment.Left, 1584, 1584,
            -1584, 9, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        return list;
    }

    /// <summary>
    /// Numbered heading outline with a different style on each level, all left-aligned and
    /// tab-terminated, with the extra argument equal to level + 1. The first value is 360 + 720 ×
    /// level, the second is 720 × level, and the third is 0. For example, level 3 gets 2520, 2160,
    /// 0.
    /// </summary>
    private static ZenbeMex.Lists.List CreateOutlineHeadingsNumbers(ZenbeMex.Lists.ListCollection lists) {
        ZenbeMex.Lists.List list = lists.fgkh(ListKind.MultiLevel);
        ListLevelWriter.bpau(list, 0, ZenbeMex.NumberStyle.UppercaseRoman, StringTable.cgza(1247150888), ZenbeMex.Lists.ListLevelAlignment.Left, 360, 0,
            0, 1, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 1, ZenbeMex.NumberStyle.UppercaseLetter, StringTable.cgza(1247234442), ZenbeMex.Lists.ListLevelAlignment.Left, 1080,
            720, 0, 2, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 2, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247234433), ZenbeMex.Lists.ListLevelAlignment.Left, 1800, 1440, 0,
            3, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 3, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.cgza(1247234424), ZenbeMex.Lists.ListLevelAlignment.Left, 2520,
            2160, 0, 4, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 4, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1247234423), ZenbeMex.Lists.ListLevelAlignment.Left, 3240, 2880, 0,
            5, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 5, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.cgza(1247234413), ZenbeMex.Lists.ListLevelAlignment.Left, 3960,
            3600, 0, 6, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 6, ZenbeMex.NumberStyle.LowercaseRoman, StringTable.cgza(1247234395), ZenbeMex.Lists.ListLevelAlignment.Left, 4680,
            4320, 0, 7, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 7, ZenbeMex.NumberStyle.LowercaseLetter, StringTable.cgza(1247234385), ZenbeMex.Lists.ListLevelAlignment.Left, 5400,
            5040, 0, 8, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        ListLevelWriter.bpau(list, 8, ZenbeMex.NumberStyle.LowercaseRoman, StringTable.cgza(1247234383), ZenbeMex.Lists.ListLevelAlignment.Left, 6120,
            5760, 0, 9, ZenbeMex.Lists.ListTrailingCharacter.Tab);
        return list;
    }

    /// <summary>
    /// Chapter heading outline where only level 0 is numbered. Levels 1 to 8 have NumberStyle.None,
    /// an empty format and a trailing Nothing. All their values are 0, and the extra argument is
    /// still level + 1.
    /// </summary>
    private static ZenbeMex.Lists.List CreateOutlineHeadingsChapter(ZenbeMex.Lists.ListCollection lists) {
        ZenbeMex.Lists.List list = lists.fgkh(ListKind.MultiLevel);
        // Level 0 here is the only level in any heading template with a Space trailing character;
        // the other heading templates use Tab.
        ListLevelWriter.bpau(list, 0, ZenbeMex.NumberStyle.Arabic, StringTable.cgza(1246942253), ZenbeMex.Lists.ListLevelAlignment.Left, 0, 0, 0, 1,
            ZenbeMex.Lists.ListTrailingCharacter.Space);
        ListLevelWriter.bpau(list, 1, ZenbeMex.NumberStyle.None, string.Empty, ZenbeMex.Lists.ListLevelAlignment.Left, 0, 0, 0, 2,
            ZenbeMex.Lists.ListTrailingCharacter.Nothing);
        ListLevelWriter.bpau(list, 2, ZenbeMex.NumberStyle.None, string.Empty, ZenbeMex.Lists.ListLevelAlignment.Left, 0, 0, 0, 3,
            ZenbeMex.Lists.ListTrailingCharacter.Nothing);
        ListLevelWriter.bpau(list, 3, ZenbeMex.NumberStyle.None, string.Empty, ZenbeMex.Lists.ListLevelAlignment.Left, 0, 0, 0, 4,
            ZenbeMex.Lists.ListTrailingCharacter.Nothing);
        ListLevelWriter.bpau(list, 4, ZenbeMex.NumberStyle.None, string.Empty, ZenbeMex.Lists.ListLevelAlignment.Left, 0, 0, 0, 5,
            ZenbeMex.Lists.ListTrailingCharacter.Nothing);
        ListLevelWriter.bpau(list, 5, ZenbeMex.NumberStyle.None, string.Empty, ZenbeMex.Lists.ListLevelAlignment.Left, 0, 0, 0, 6,
            ZenbeMex.Lists.ListTrailingCharacter.Nothing);
        ListLevelWriter.bpau(list, 6, ZenbeMex.NumberStyle.None, string.Empty, ZenbeMex.Lists.ListLevelAlignment.Left, 0, 0, 0, 7,
            ZenbeMex.Lists.ListTrailingCharacter.Nothing);
        ListLevelWriter.bpau(list, 7, ZenbeMex.NumberStyle.None, string.Empty, ZenbeMex.Lists.ListLevelAlignment.Left, 0, 0, 0, 8,
            ZenbeMex.Lists.ListTrailingCharacter.Nothing);
        ListLevelWriter.bpau(list, 8, ZenbeMex.NumberStyle.None, string.Empty, ZenbeMex.Lists.ListLevelAlignment.Left, 0, 0, 0, 9,
            ZenbeMex.Lists.ListTrailingCharacter.Nothing);
        return list;
    }
}
