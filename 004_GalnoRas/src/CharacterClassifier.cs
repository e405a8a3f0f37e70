/// <summary>
/// Classifies single UTF-16 characters, and in two cases int code points, by script, digit kind and
/// bidirectional class, mostly through hard-coded inclusive range tests. The checks are
/// independent, except that IsRightToLeft combines the Hebrew and Arabic tests and IsNumericToken
/// adds sign characters on top of separators. Int parameters appear where ranges lie above U+FFFF,
/// or where a char is widened before the test.
/// </summary>
internal static class CharacterClassifier
{
    /// <summary>
    /// Accepts any Unicode decimal digit through char.IsDigit, such as Arabic-Indic digits, whereas
    /// IsAsciiDigit accepts only '0' to '9'.
    /// </summary>
    public static bool IsDecimalDigit(char ch)
    {
        return char.IsDigit(ch);
    }

    public static bool IsAsciiDigit(char ch)
    {
        if (ch >= '0')
        {
            return ch <= '9';
        }
        return false;
    }

    public static bool IsBidiLeftOrNeutral(char ch)
    {
        BidiClass bidiClass = CharacterProperties.GetBidiClass(ch);
        if (bidiClass != BidiClass.LeftToRight)
        {
            return bidiClass == BidiClass.OtherNeutral;
        }
        return true;
    }

    public static bool IsBidiSeparator(char ch)
    {
        BidiClass bidiClass = CharacterProperties.GetBidiClass(ch);
        // True for every BidiClass member declared from EuropeanSeparator to WhiteSpace inclusive,
        // so the result depends on the enum's declaration order.
        if (bidiClass >= BidiClass.EuropeanSeparator && bidiClass <= BidiClass.WhiteSpace)
        {
            return true;
        }
        return false;
    }

    public static bool IsMathematicalOperator(char ch)
    {
        if (ch >= '\u2200')
        {
            return ch <= '\u22ff';
        }
        return false;
    }

    public static bool IsRightToLeft(char ch)
    {
        if (!IsHebrew(ch))
        {
            return IsArabicChar(ch);
        }
        return true;
    }

    public static bool IsHebrew(char ch)
    {
        // Hebrew block U+0590–U+05FF, or presentation forms U+FB1D–U+FB4F.
        if (ch < '\u0590' || ch > '\u05ff')
        {
            if (ch >= '\ufb1d')
            {
                return ch <= '\ufb4f';
            }
            return false;
        }
        return true;
    }

    public static bool IsArabicChar(char ch)
    {
        return IsArabic((int)ch);
    }

    public static bool IsArabic(int codePoint)
    {
        // The decimal bounds 1536–1791 and 1872–1919 are U+0600–U+06FF and U+0750–U+077F; the
        // other spans are U+FB50–U+FDFF and U+FE70–U+FEFF, all inclusive.
        if ((codePoint < 1536 || codePoint > 1791) && (codePoint < 1872 || codePoint > 1919) && (codePoint < '\ufb50' || codePoint > '\ufdff'))
        {
            if (codePoint >= '\ufe70')
            {
                return codePoint <= '\ufeff';
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Separators (',', '.', ':' and the three Arabic ones) count whatever allowSigns is, while
    /// '%', '+', '-' and '/' count only when allowSigns is true, so '-' with allowSigns false
    /// returns false.
    /// </summary>
    public static bool IsNumericToken(char ch, bool allowSigns)
    {
        if (IsCommonSeparator(ch) || IsArabicSeparator(ch))
        {
            return true;
        }
        if (!allowSigns)
        {
            return false;
        }
        return IsNumericSign(ch);
    }

    private static bool IsCommonSeparator(char ch)
    {
        if (ch != ',' && ch != '.')
        {
            return ch == ':';
        }
        return true;
    }

    public static bool IsArabicSeparator(char ch)
    {
        if (ch != '\u060c' && ch != '\u066b' && ch != '\u066c')
        {
            return false;
        }
        return true;
    }

    public static bool IsNumericSign(char ch)
    {
        switch (ch)
        {
            case '%':
            case '+':
            case '-':
            case '/':
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Covers U+2E80–U+A4CF, U+A960–U+A97F, U+AC00–U+D7FF, U+F900–U+FAFF, U+FE30–U+FE4F and
    /// U+FF00–U+FFEF; its Hangul span reaches U+D7FF, wider than the U+D7AF limit in
    /// IsHangulSyllable.
    /// </summary>
    public static bool IsEastAsian(char ch)
    {
        if (ch < '\u2e80' || ch > '\ua4cf')
        {
            if (ch >= '\ua960' && ch <= '\ua97f')
            {
                return true;
            }
            if ((ch < '\uac00' || ch > '\ud7ff') && (ch < '\uf900' || ch > '\ufaff') && (ch < '\ufe30' || ch > '\ufe4f') && (ch < '\uff00' || ch > '\uffef'))
            {
                return false;
            }
            return true;
        }
        return true;
    }

    public static bool IsJapaneseOrChinese(char ch)
    {
        // Accepts U+4E00–U+9FFF, U+3040–U+30FF, U+3000–U+303F and U+FF01–U+FF5E, so Hangul returns
        // false here even though IsEastAsian accepts it.
        if ((ch < '\u4e00' || ch > '\u9fff') && (ch < '\u3040' || ch > '\u30ff') && (ch < '\uff01' || ch > '\uff5e') && (ch < '\u3000' || ch > '\u303f'))
        {
            return false;
        }
        return true;
    }

    public static bool IsHangulSyllable(char ch)
    {
        if (ch >= '\uac00')
        {
            return ch <= '\ud7af';
        }
        return false;
    }

    /// <summary>
    /// Takes an int because every tested value is above U+FFFF: U+20000–U+2A6DF, U+2A700–U+2CEAF as
    /// three adjacent spans, and U+2F800–U+2FA1F, so a widened char always returns false.
    /// </summary>
    public static bool IsCjkExtensionIdeograph(int codePoint)
    {
        if (codePoint >= 131072 && codePoint <= 173791)
        {
            return true;
        }
        if ((codePoint < 173824 || codePoint > 177983) && (codePoint < 177984 || codePoint > 178207) && (codePoint < 178208 || codePoint > 183983))
        {
            if (codePoint >= 194560)
            {
                return codePoint <= 195103;
            }
            return false;
        }
        return true;
    }

    public static bool IsThai(char ch)
    {
        if (ch >= '\u0e00')
        {
            return ch <= '\u0e7f';
        }
        return false;
    }

    /// <summary>
    /// Covers U+0900–U+097F, U+A8E0–U+A8FF and U+1CD0–U+1CFF; Bengali U+0980–U+09FF returns false
    /// here and has its own check.
    /// </summary>
    public static bool IsIndic(char ch)
    {
        if ((ch < '\u0900' || ch > '\u097f') && (ch < '\ua8e0' || ch > '\ua8ff'))
        {
            if (ch >= '\u1cd0')
            {
                return ch <= '\u1cff';
            }
            return false;
        }
        return true;
    }

    public static bool IsBengali(char ch)
    {
        if (ch >= '\u0980')
        {
            return ch <= '\u09ff';
        }
        return false;
    }
}
