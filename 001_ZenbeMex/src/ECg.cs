/// <summary>
/// Builds list-level numbering descriptions in three ways: from one level's start value and style,
/// from space-separated legacy texts, or from override data read off a stream. In templates, a
/// character whose code is 0 through 8 stands for that list level. The legacy path runs in a fixed
/// order: placeholders are replaced, styles are chosen from the levels the template uses, start
/// values depend on those styles, and the number text is built from all three. Each created object
/// comes from the private constructor, which stores the template and then each style and start
/// value.
/// </summary>
internal sealed class ECg : BCg
{
    private ECg(iCg level, wCg kind, string numberText, string template, fg numberStyles, fg startValues) : base(level, kind, numberText)
    {
        this.e((kCg)1);
        this.N(template);
        fg.aqh styleEnumerator = numberStyles.F();
        ZenbeMex.NumberStyle numberStyle;
        while (styleEnumerator.t())
        {
            numberStyle = (ZenbeMex.NumberStyle)styleEnumerator.O();
            this.Y(styleEnumerator.m(), numberStyle);
        }
        fg.aqh startValueEnumerator = startValues.F();
        while (startValueEnumerator.t())
        {
            this.M(startValueEnumerator.m(), startValueEnumerator.O());
        }
    }

    internal static ECg CreateLevelInfoFromLegacyNumberingOverrideFormat(tCK stream, string listName, int listId)
    {
        // The count is read with the stream switched by K to mode 1, and mode 0 is set again right
        // after; the same switch wraps the read below.
        stream.K((hCK)1, false);
        int count = stream.V();
        stream.K((hCK)0, false);
        // No entries means no override, so the caller receives null.
        if (count == 0)
        {
            return null;
        }
        iCg level = new iCg(listId);
        uCK overrideInfo;
        int levelCount = level.t() + 1;
        // For count 5 and level.t() 2, levelCount is 3, skip is 2 and missing is 0, while count 1
        // gives skip 0 and missing 2.
        int skip = System.Math.Max(0, count - levelCount);
        int missing = System.Math.Max(0, levelCount - count);
        stream.K((hCK)1, false);
        overrideInfo = stream.U(skip, missing);
        stream.K((hCK)0, false);
        return new ECg(level, (wCg)2, listName, overrideInfo.t(), overrideInfo.B(), overrideInfo.n());
    }

    internal static ECg CreateSimpleListLevelInfo(int levelNumber, int startValue, ZenbeMex.NumberStyle numberStyle)
    {
        iCg level = new iCg(levelNumber);
        fg numberStyles, startValues;
        string numText = sUb.d(startValue, numberStyle, true) + YFP.O(-745830588);
        // The template is this level's placeholder character plus the same suffix added to the
        // number text, and each collection gets one entry under level.t().
        string template = new string((char)level.t(), 1) + YFP.O(-745830588);
        numberStyles = new fg();
        numberStyles.T(level.t(), (int)numberStyle);
        startValues = new fg();
        startValues.T(level.t(), startValue);
        return new ECg(level, (wCg)1, numText, template, numberStyles, startValues);
    }

    internal static ECg CreateLegacyListLevelInfo(string numberingText, string startValueText, string numberStyleText, int listId)
    {
        iCg level = new iCg(listId);
        string template = ReplaceLevelPlaceholders(numberingText);
        fg numberStyles = ParseNumberStyles(SplitItems(numberStyleText), template, level.t());
        fg startValues = ParseStartValues(SplitItems(startValueText), template, numberStyles);
        string numText = BuildNumberText(template, numberStyles, startValues);
        return new ECg(level, (wCg)0, numText, template, numberStyles, startValues);
    }

    internal override void BCgiFn(zCg ctx)
    {
        BCg.b(ctx.n(this.O().t()).e().K3());
    }

    private static string ReplaceLevelPlaceholders(string numberingText)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(numberingText);
        for (int i = 0; i < 9; i++)
        {
            // Each text ZCe.C gives for levels 0 through 8 becomes the character whose code is
            // that level, which the later steps search for.
            stringBuilder.Replace(ZCe.C(i), new string((char)i, 1));
        }
        return stringBuilder.ToString();
    }

    private static fg ParseNumberStyles(string[] items, string template, int ownLevel)
    {
        fg numberStyles = new fg();
        int index = 0;
        for (int i = 0; i < 9; i++)
        {
            char value = (char)i;
            // Levels used in the template, plus the own level, take the next item in order; with
            // items a and b, placeholders 0 and 2 and own level 1, levels 0 and 1 take a and b and
            // level 2 falls back to style 0.
            if (template.IndexOf(value) != -1 || i == ownLevel)
            {
                if (index < items.Length)
                {
                    numberStyles.T(i, (int)ParseNumberStyle(items[index]));
                }
                else
                {
                    numberStyles.T(i, 0);
                }
                index++;
            }
        }
        return numberStyles;
    }

    private static fg ParseStartValues(string[] items, string template, fg numberStyles)
    {
        fg startValues = new fg();
        int index = 0;
        for (int i = 0; i < 9; i++)
        {
            char value = (char)i;
            // Only template levels whose style passes QUa.I consume an item, so items may line up
            // with different levels than in the style list; a missing item gives 1.
            if (template.IndexOf(value) != -1 && QUa.I((ZenbeMex.NumberStyle)numberStyles[i]))
            {
                if (index < items.Length)
                {
                    startValues.T(i, ParseStartValue(items[index]));
                }
                else
                {
                    startValues.T(i, 1);
                }
                index++;
            }
        }
        return startValues;
    }

    private static string[] SplitItems(string text)
    {
        return text.Split(new char[1] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
    }

    private static ZenbeMex.NumberStyle ParseNumberStyle(string item)
    {
        return nUb.S(item);
    }

    private static int ParseStartValue(string item)
    {
        // Text that is not a number or lies outside the int range yields 1, the same default used
        // for missing items.
        try
        {
            return System.Convert.ToInt32(item);
        }
        catch (System.FormatException)
        {
            return 1;
        }
        catch (System.OverflowException)
        {
            return 1;
        }
    }

    private static string BuildNumberText(string template, fg numberStyles, fg startValues)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(template);
        for (int i = 0; i < 9; i++)
        {
            char c = (char)i;
            if (template.IndexOf(c) != -1)
            {
                ZenbeMex.NumberStyle numberStyle = (ZenbeMex.NumberStyle)numberStyles[i];
                string replacement = sUb.d(startValues[i], numberStyle, true);
                // Every occurrence of the placeholder becomes the start value formatted in that
                // level's style.
                stringBuilder.Replace(c.ToString(), replacement);
            }
        }
        return stringBuilder.ToString();
    }
}
