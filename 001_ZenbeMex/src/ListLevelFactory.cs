/*
 * Builds one list-level ObjectCache from a PropertyBag5 by running a fixed sequence of Apply
 * helpers. Each helper reads one property, found by a StringTable2 key, interprets it and writes
 * it to the level through an ObjectCache overload, but only when the value is usable. Absent or
 * unrecognised properties leave the level untouched, so the result holds only what the bag
 * supplies. Keyword properties are lowercased with the invariant culture and compared with table
 * strings, using MatchesAny where several strings map to one result. The last five helpers also
 * take the FontResolver2 and write text forms of indents and tab stops after the numeric forms.
 */
using ZenbeMex;
using ZenbeMex.Lists;

internal sealed class ListLevelFactory
{
    internal static ObjectCache CreateLevel(PropertyBag5 properties, FontResolver2 resolver)
    {
        ObjectCache level = new ObjectCache();
        // Steps are independent except where two of them write through the same overload name:
        // ApplyLeftIndent and ApplyLeftIndentText both call chqr, the hanging-indent pair both
        // call chqt, and the first-line pair both call chqv, so the text form always runs after
        // the numeric one.
        ListLevelFactory.ApplyStartValue(level, properties);
        ListLevelFactory.ApplyTemplateKind(level, properties);
        ListLevelFactory.ApplyNumericLevel(level, properties);
        ListLevelFactory.ApplyLevelText(level, properties);
        ListLevelFactory.ApplyRestartFlag(level, properties);
        ListLevelFactory.ApplyLegalFlag(level, properties);
        ListLevelFactory.ApplyTabPosition(level, properties);
        ListLevelFactory.ApplyTabPositionEmu(level, properties);
        ListLevelFactory.ApplySpaceFlag(level, properties);
        ListLevelFactory.ApplyNumberStyle(level, properties);
        ListLevelFactory.ApplyAlignment(level, properties);
        ListLevelFactory.ApplyLevelIndex(level, properties);
        ListLevelFactory.ApplySpacing(level, properties);
        ListLevelFactory.ApplyStyleName(level, properties);
        ListLevelFactory.ApplyTrailingCharacter(level, properties);
        ListLevelFactory.ApplyLeftIndent(level, properties);
        ListLevelFactory.ApplyLevelValueText(level, properties);
        ListLevelFactory.ApplyStartOverride(level, properties);
        ListLevelFactory.ApplyHangingIndent(level, properties);
        ListLevelFactory.ApplyFirstLineIndent(level, properties);
        ListLevelFactory.ApplyLeftIndentText(level, properties, resolver);
        ListLevelFactory.ApplyHangingIndentText(level, properties, resolver);
        ListLevelFactory.ApplyFirstLineIndentText(level, properties, resolver);
        ListLevelFactory.ApplyTabStopText(level, properties, resolver);
        ListLevelFactory.ApplyTabPositionText(level, properties, resolver);
        return level;
    }

    private static void ApplyStartValue(ObjectCache level, PropertyBag5 properties)
    {
        // The number is cast to int, which truncates toward zero (3.9 gives 3), and it is written
        // only when MathUtil.efpt returns false for it.
        double num = properties.fbed(StringTable2.Lookup(-2076255366));
        if (!MathUtil.efpt(num))
        {
            level.chqq((int)num);
        }
    }

    private static void ApplyTemplateKind(ObjectCache level, PropertyBag5 properties)
    {
        // The value is lowercased first, so a table string containing any uppercase letter could
        // never match. Three recognised strings pick the template kind, and any other value
        // returns without writing.
        string value = properties.fbeb(StringTable2.Lookup(-2076255384)).ToLowerInvariant();
        ListTemplateKind templateKind;
        if (!(value == StringTable2.Lookup(-2076255332)))
        {
            if (!(value == StringTable2.Lookup(-2076357707)))
            {
                if (!(value == StringTable2.Lookup(-2076255345)))
                {
                    return;
                }
                templateKind = ListTemplateKind.SingleLevel;
            }
            else
            {
                templateKind = ListTemplateKind.MultiLevel;
            }
        }
        else
        {
            templateKind = ListTemplateKind.HybridMultiLevel;
        }
        level.chqq(templateKind);
    }

    private static void ApplyNumericLevel(ObjectCache level, PropertyBag5 properties)
    {
        // The property must exist and every element in its list must be of kind Number; a single
        // non-number element aborts without writing.
        PropertyItem2 item = properties[StringTable2.Lookup(-2076255302)];
        if (item == null)
        {
            return;
        }
        int index = 0;
        while (index < item.dosx().abbg())
        {
            if (item.dosx()[index].cjkm() != ElementKind.Number)
            {
                return;
            }
            index++;
        }
        // The element returned by abbo is read as a double and truncated to int, so 1.5 yields 1.
        double num = item.dosx().abbo().ayve();
        level.chqu((int)num);
    }

    private static void ApplyLevelText(ObjectCache level, PropertyBag5 properties)
    {
        PropertyItem2 item = properties[StringTable2.Lookup(-2076255322)];
        // Only a property holding exactly one element is used; zero or several elements leave the
        // level unchanged.
        if (item == null || item.dosx().abbg() != 1)
        {
            return;
        }
        ValueKind3 value = item.dosx().abbo();
        string text;
        // Text runs give their text through bwwy, the listed scalar kinds through cjki, and every
        // other kind gives null; only a result accepted by StringHelper.IsValid reaches chqq.
        switch (value.cjkm())
        {
            case ElementKind.Text:
                text = ((TextRun3)value).bwwy();
                break;
            case ElementKind.String:
            case ElementKind.Name:
            case ElementKind.Number:
            case ElementKind.Integer:
            case ElementKind.Boolean:
            case ElementKind.Date:
            case ElementKind.Time:
            case ElementKind.Color:
                text = value.cjki();
                break;
            default:
                text = null;
                break;
        }
        if (StringHelper.IsValid(text))
        {
            level.chqq(text);
        }
    }

    private static void ApplyRestartFlag(ObjectCache level, PropertyBag5 properties)
    {
        string value = properties.fbeb(StringTable2.Lookup(-2076255286)).ToLowerInvariant();
        // Two recognised strings call the chqq and chqu overloads with true. No string ever writes
        // false, so an unrecognised value leaves both untouched.
        if (value == StringTable2.Lookup(-2076255248))
        {
            level.chqq(true);
            return;
        }
        if (value == StringTable2.Lookup(-2076255262))
        {
            level.chqu(true);
        }
    }

    private static void ApplyLegalFlag(ObjectCache level, PropertyBag5 properties)
    {
        string value = properties.fbeb(StringTable2.Lookup(-2076255725)).ToLowerInvariant();
        // These two keys are the same pair ApplySpaceFlag uses, mapping to false and true; any
        // other value writes nothing.
        if (value == StringTable2.Lookup(-2076874054))
        {
            level.chrb(false);
            return;
        }
        if (value == StringTable2.Lookup(-2076432507))
        {
            level.chrb(true);
        }
    }

    private static void ApplyTabPosition(ObjectCache level, PropertyBag5 properties)
    {
        // fbdz is tried first, and fbee is read for the same key only when MathUtil.efpt rejects
        // the fbdz result, so at most one of chqq and chqu is called.
        double num = properties.fbdz(StringTable2.Lookup(-2076255740));
        if (!MathUtil.efpt(num))
        {
            level.chqq(num);
            return;
        }
        double num2 = properties.fbee(StringTable2.Lookup(-2076255740));
        if (!MathUtil.efpt(num2))
        {
            level.chqu(num2);
        }
    }

    private static void ApplyTabPositionEmu(ObjectCache level, PropertyBag5 properties)
    {
        // This uses the same two-step fallback as ApplyTabPosition, with chrb for the fbdz result
        // and chrk for the fbee result.
        double num = properties.fbdz(StringTable2.Lookup(-2076255706));
        if (!MathUtil.efpt(num))
        {
            level.chrb(num);
            return;
        }
        double num2 = properties.fbee(StringTable2.Lookup(-2076255706));
        if (!MathUtil.efpt(num2))
        {
            level.chrk(num2);
        }
    }

    private static void ApplySpaceFlag(ObjectCache level, PropertyBag5 properties)
    {
        string value = properties.fbeb(StringTable2.Lookup(-2076255679)).ToLowerInvariant();
        // This writes false or true through chrk for the same two keys as ApplyLegalFlag; other
        // values write nothing.
        if (value == StringTable2.Lookup(-2076874054))
        {
            level.chrk(false);
            return;
        }
        if (value == StringTable2.Lookup(-2076432507))
        {
            level.chrk(true);
        }
    }

    private static void ApplyNumberStyle(ObjectCache level, PropertyBag5 properties)
    {
        string value = properties.fbeb(StringTable2.Lookup(-2076255636)).ToLowerInvariant();
        // The groups are tested in order. The long first group maps to Arabic, the following pairs
        // map to the letter, roman and bullet styles, and single keys map to LeadingZero and None.
        // The first match wins, and no match writes nothing.
        if (MatchesAny(value,
                -2076998125, -2076255602, -2076726616, -2076254952, -2076254963,
                -2076254892, -2076726586, -2076255047, -2076254381, -2076254311,
                -2076254216, -2076254692, -2076998129, -2076255551, -2076254937,
                -2076255029, -2076254978, -2076254421,
                -2076254873, -2076254741, -2076255212, -2076255178, -2076255160,
                -2076254273, -2076254245, -2076255561, -2076255528, -2076255510,
                -2076997912, -2076254926, -2076997673, -2076985061, -2076907347,
                -2076254837, -2076254805, -2076254773, -2076255125, -2076255086,
                -2076255072, -2076255007, -2076254446, -2076254461, -2076254341))
        {
            level.chqq(NumberStyle.Arabic);
        }
        else if (MatchesAny(value, -2076192168, -2076434178))
        {
            level.chqq(NumberStyle.LowercaseLetter);
        }
        else if (MatchesAny(value, -2076192178, -2076434196))
        {
            level.chqq(NumberStyle.UppercaseLetter);
        }
        else if (MatchesAny(value, -2076192132, -2076433646))
        {
            level.chqq(NumberStyle.LowercaseRoman);
        }
        else if (MatchesAny(value, -2076192158, -2076433664))
        {
            level.chqq(NumberStyle.UppercaseRoman);
        }
        else if (MatchesAny(value, -2076890631, -2076718242))
        {
            level.chqq(NumberStyle.Bullet);
        }
        else if (MatchesAny(value, -2076254855))
        {
            level.chqq(NumberStyle.LeadingZero);
        }
        else if (MatchesAny(value, -2076936680))
        {
            level.chqq(NumberStyle.None);
        }
    }

    private static bool MatchesAny(string value, params int[] keys)
    {
        // Each key is looked up again on every call and compared with ordinal string equality; an
        // empty key list returns false.
        foreach (int key in keys)
        {
            if (value == StringTable2.Lookup(key))
            {
                return true;
            }
        }
        return false;
    }

    private static void ApplyAlignment(ObjectCache level, PropertyBag5 properties)
    {
        string value = properties.fbeb(StringTable2.Lookup(-2076254714)).ToLowerInvariant();
        ListLevelAlignment listLevelAlignment;
        // Three table strings select Center, Left or Right, and anything else returns before chqq
        // is called.
        if (value == StringTable2.Lookup(-2076873741))
        {
            listLevelAlignment = ListLevelAlignment.Center;
        }
        else if (value == StringTable2.Lookup(-2076939395))
        {
            listLevelAlignment = ListLevelAlignment.Left;
        }
        else if (value == StringTable2.Lookup(-2076799633))
        {
            listLevelAlignment = ListLevelAlignment.Right;
        }
        else
        {
            return;
        }
        level.chqq(listLevelAlignment);
    }

    private static void ApplyLevelIndex(ObjectCache level, PropertyBag5 properties)
    {
        string text = properties.fbeb(StringTable2.Lookup(-2076254682)).ToLowerInvariant();
        // Nine accepted strings are listed here.
        if (MatchesAny(text,
                -2076255450, -2076254654, -2076254595, -2076254616, -2076254565,
                -2076254570, -2076254591, -2076254532, -2076254545))
        {
            // The zero-based index comes from the sixth character of the matched string, so a '3'
            // there gives 2. This needs every accepted string to have a digit at index 5.
            level.chrb(text[5] - '1');
        }
    }

    private static void ApplySpacing(ObjectCache level, PropertyBag5 properties)
    {
        // The number is truncated to int like the start value and written through chrk only when
        // MathUtil.efpt returns false.
        double num = properties.fbed(StringTable2.Lookup(-2076254502));
        if (!MathUtil.efpt(num))
        {
            level.chrk((int)num);
        }
    }

    private static void ApplyStyleName(ObjectCache level, PropertyBag5 properties)
    {
        // The name is read with fbef rather than fbeb and is not lowercased, so it keeps its case.
        string text = properties.fbef(StringTable2.Lookup(-2076254527));
        if (StringHelper.IsValid(text))
        {
            level.chqu(text);
        }
    }

    private static void ApplyTrailingCharacter(ObjectCache level, PropertyBag5 properties)
    {
        string value = properties.fbeb(StringTable2.Lookup(-2076254482)).ToLowerInvariant();
        ListTrailingCharacter listTrailingCharacter;
        // The key that yields Nothing is the same one that yields NumberStyle.None; Space and Tab
        // have their own keys, and any other value writes nothing.
        if (value == StringTable2.Lookup(-2076936680))
        {
            listTrailingCharacter = ListTrailingCharacter.Nothing;
        }
        else if (value == StringTable2.Lookup(-2076887777))
        {
            listTrailingCharacter = ListTrailingCharacter.Space;
        }
        else if (value == StringTable2.Lookup(-2076315679))
        {
            listTrailingCharacter = ListTrailingCharacter.Tab;
        }
        else
        {
            return;
        }
        level.chqq(listTrailingCharacter);
    }

    private static void ApplyLeftIndent(ObjectCache level, PropertyBag5 properties)
    {
        // The two-argument fbdz overload is checked first, with the same second key that means
        // None and Nothing elsewhere. When it returns true, chqr(true) is written and the numeric
        // indent is skipped.
        if (properties.fbdz(StringTable2.Lookup(-2076258025), StringTable2.Lookup(-2076936680)))
        {
            level.chqr(true);
            return;
        }
        double num = properties.fbdz(StringTable2.Lookup(-2076258025));
        if (!MathUtil.efpt(num))
        {
            level.chqr(num);
        }
    }

    private static void ApplyLevelValueText(ObjectCache level, PropertyBag5 properties)
    {
        PropertyItem2 item = properties[StringTable2.Lookup(-2076257986)];
        // The property must hold exactly one element, as in ApplyLevelText. Only String and Text
        // kinds are accepted here, and their raw cjkk value is cast to string.
        if (item == null || item.dosx().abbg() != 1)
        {
            return;
        }
        ValueKind3 value = item.dosx().abbo();
        ElementKind kind = value.cjkm();
        if (kind == ElementKind.String || kind == ElementKind.Text)
        {
            level.chrb((string)value.cjkk());
        }
    }

    private static void ApplyStartOverride(ObjectCache level, PropertyBag5 properties)
    {
        // The text is read with fbec and passed to the string overload of chrk only when
        // StringHelper.IsValid accepts it.
        string text = properties.fbec(StringTable2.Lookup(-2076430143));
        if (StringHelper.IsValid(text))
        {
            level.chrk(text);
        }
    }

    private static void ApplyHangingIndent(ObjectCache level, PropertyBag5 properties)
    {
        // This uses the double overload of chqt; ApplyHangingIndentText later writes through its
        // string overload.
        double num = properties.fbdz(StringTable2.Lookup(-2076441935));
        if (!MathUtil.efpt(num))
        {
            level.chqt(num);
        }
    }

    private static void ApplyFirstLineIndent(ObjectCache level, PropertyBag5 properties)
    {
        // This uses the double overload of chqv, which ApplyFirstLineIndentText follows with its
        // string overload.
        double num = properties.fbdz(StringTable2.Lookup(-2076432237));
        if (!MathUtil.efpt(num))
        {
            level.chqv(num);
        }
    }

    private static void ApplyLeftIndentText(ObjectCache level, PropertyBag5 properties, FontResolver2 resolver)
    {
        // Unlike the four helpers below it, this fbdz call passes no key string, only a null
        // EmbeddedFontLoader and the caller's resolver.
        string text = properties.fbdz((EmbeddedFontLoader)null, resolver);
        if (StringHelper.IsValid(text))
        {
            level.chqr(text);
        }
    }

    private static void ApplyHangingIndentText(ObjectCache level, PropertyBag5 properties, FontResolver2 resolver)
    {
        // Each text helper passes a null EmbeddedFontLoader with the resolver and writes only when
        // StringHelper.IsValid accepts the result.
        string text = properties.fbdz(StringTable2.Lookup(-2076429321), (EmbeddedFontLoader)null, resolver);
        if (StringHelper.IsValid(text))
        {
            level.chqt(text);
        }
    }

    private static void ApplyFirstLineIndentText(ObjectCache level, PropertyBag5 properties, FontResolver2 resolver)
    {
        string text = properties.fbdz(StringTable2.Lookup(-2076429768), (EmbeddedFontLoader)null, resolver);
        if (StringHelper.IsValid(text))
        {
            level.chqv(text);
        }
    }

    private static void ApplyTabStopText(ObjectCache level, PropertyBag5 properties, FontResolver2 resolver)
    {
        // Tab stop and tab position text go to chqx and chqy, overloads that no other helper
        // calls.
        string text = properties.fbdz(StringTable2.Lookup(-2076428534), (EmbeddedFontLoader)null, resolver);
        if (StringHelper.IsValid(text))
        {
            level.chqx(text);
        }
    }

    private static void ApplyTabPositionText(ObjectCache level, PropertyBag5 properties, FontResolver2 resolver)
    {
        string text = properties.fbdz(StringTable2.Lookup(-2076428443), (EmbeddedFontLoader)null, resolver);
        if (StringHelper.IsValid(text))
        {
            level.chqy(text);
        }
    }
}
