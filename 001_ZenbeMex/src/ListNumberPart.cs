using System;
using System.Text;
using ZenbeMex;

/// <summary>
/// A numbering string part that shows list level numbers.
/// </summary>
internal sealed class ListNumberPart : gym
{
    /// <summary>
    /// Initialize a new list number part instance.
    /// </summary>
    private ListNumberPart(sni level, gjf type, string text, string levelText,
                ChangeCounter numberStyles, ChangeCounter startNumbers) : base(level, type, text)
    {
        this.bpai(jue.LevelNumber);
        this.bpai(levelText);

        ChangeCounter.RowKeyCursor styleCursor = numberStyles.evhc();
        NumberStyle numberStyle;
        while (styleCursor.evhm())
        {
            numberStyle = (NumberStyle)styleCursor.evhr();
            // Each level that has a style or start entry is recorded; levels without one get no
            // entry here.
            this.bpai(styleCursor.evhq(), numberStyle);
        }

        ChangeCounter.RowKeyCursor startCursor = startNumbers.evhc();
        while (startCursor.evhm())
        {
            this.bpai(startCursor.evhq(), startCursor.evhr());
        }
    }

    /// <summary>
    /// Reads a list number part from the given reader.
    /// </summary>
    internal static ListNumberPart ReadField(akp list, string fieldParameters, int level)
    {
        list.adja(ElementId.Level, false);
        int pLvlBase = list.adje();
        list.adja(ElementId.None, false);

        // A zero level base yields no part, and callers must handle null.
        if (pLvlBase == 0)
            return null;

        sni newLevel = new sni(level);

        RangeResult range;
        // Only one of skipCount and padCount can be non-zero. For example, if dzss() gives 2,
        // startLevel is 3: a base of 5 gives skip 2 and pad 0, and a base of 1 gives skip 0 and
        // pad 2.
        int startLevel = newLevel.dzss() + 1;
        int skipCount = Math.Max(0, pLvlBase - startLevel);
        int padCount = Math.Max(0, startLevel - pLvlBase);

        list.adja(ElementId.Level, false);
        range = list.adja(skipCount, padCount);
        list.adja(ElementId.None, false);

        return new ListNumberPart(newLevel, gjf.ListNumber, fieldParameters,
            range.eppf(), range.epph(), range.eppg());
    }

    /// <summary>
    /// Create a new list ('auto' numbering) instance.
    /// </summary>
    internal static ListNumberPart CreateSequence(int level, int startAt, NumberStyle numberStyle)
    {
        sni pLevel = new sni(level);
        ChangeCounter numberStyles, startNumbers;
        string nText = NumberFormatter2.apgm(startAt, numberStyle, true) + StringTable.cgza(1247084107);
        // The level text is one character whose code is the level index, the same form
        // GetFieldString gives to level references.
        string levelText = new string((char)pLevel.dzss(), 1) + StringTable.cgza(1247084107);

        numberStyles = new ChangeCounter();
        numberStyles.evha(pLevel.dzss(), (int)numberStyle);
        startNumbers = new ChangeCounter();
        startNumbers.evha(pLevel.dzss(), startAt);

        return new ListNumberPart(pLevel, gjf.Auto, nText, levelText, numberStyles, startNumbers);
    }

    /// <summary>
    /// Create a custom list.
    /// </summary>
    internal static ListNumberPart CreateNumbered(string fieldParameters, string pStart, string pFilter, int level)
    {
        sni pLevel = new sni(level);
        // Placeholders become characters 0 to 8, so later steps can find level references with
        // IndexOf((char)i).
        string number = GetFieldString(fieldParameters);

        // Parse the parameter strings.
        ChangeCounter numberStyles = ParseNumberStyles(ParseFilter(pFilter), number, pLevel.dzss());
        // Styles must be parsed first, because start values are kept only for levels whose style
        // passes yio.
        ChangeCounter startNumbers = ParseStartValues(ParseFilter(pStart), number, numberStyles);
        string text = FillFieldValues(number, numberStyles, startNumbers);

        return new ListNumberPart(pLevel, gjf.Custom, text, number, numberStyles, startNumbers);
    }

    internal override void Render(ListNumberingState list)
    {
        gym.bpai(list.GetLevel(this.bpai().dzss()).bdps().fgnw());
    }

    /// <summary>
    /// Replaces the level placeholders in the field string with level reference characters.
    /// </summary>
    private static string GetFieldString(string fieldParameters)
    {
        StringBuilder sb = new StringBuilder(fieldParameters);

        for (int i = 0; i < 9; i++)
        {
            sb.Replace(CharClass.caml(i), new string((char)i, 1));
        }

        return sb.ToString();
    }

    // Return the number style of each level that is referenced in levels or equals lvl.
    private static ChangeCounter ParseNumberStyles(string[] array, string levels, int lvl)
    {
        ChangeCounter values = new ChangeCounter();
        int It = 0;

        for (int i = 0; i < 9; i++)
        {
            char ch = (char)i;
            // The current level always gets a style, even when the field does not reference it.
            // Tokens are taken in level order, not in the order levels appear in the text. For
            // example, references to 0 and 2 with lvl 4 and two tokens give level 0 the first
            // token, level 2 the second, and level 4 Arabic.
            if (levels.IndexOf(ch) != -1 || i == lvl)
            {
                if (It < array.Length)
                {
                    values.evha(i, (int)ParseNumberStyle(array[It]));
                }
                else
                {
                    values.evha(i, (int)NumberStyle.Arabic);
                }

                It++;
            }
        }

        return values;
    }

    // Return the start value of each referenced level that uses a numbering scheme.
    private static ChangeCounter ParseStartValues(string[] array, string levels, ChangeCounter styleValues)
    {
        ChangeCounter values = new ChangeCounter();
        int It = 0;

        for (int i = 0; i < 9; i++)
        {
            char ch = (char)i;
            // Only referenced levels are counted here, so lvl does not use up a token unless the
            // text references it. A level with no token left starts at 1.
            if (levels.IndexOf(ch) != -1 && TextRenderer.yio((NumberStyle)styleValues[i]))
            {
                if (It < array.Length)
                {
                    values.evha(i, ParseListValue(array[It]));
                }
                else
                {
                    values.evha(i, 1);
                }

                It++;
            }
        }

        return values;
    }

    /// <summary>
    /// Splits a space separated parameter string.
    /// </summary>
    private static string[] ParseFilter(string filter)
    {
        // Empty entries are dropped, so repeated spaces do not shift token positions. An empty
        // filter gives no tokens, and every level falls back to its default.
        return filter.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Parse a number style from its text form.
    /// </summary>
    private static NumberStyle ParseNumberStyle(string filter)
    {
        return EnumTextMaps.ParseNumberStyle(filter);
    }

    /// <summary>
    /// Attempt to parse a numeric from d. If parse fails return 1.
    /// When parse fails no messages are posted.
    /// </summary>
    private static int ParseListValue(string d)
    {
        try
        {
            return Convert.ToInt32(d);
        }
        catch (FormatException)
        {
            return 1;
        }
        catch (OverflowException)
        {
            return 1;
        }
    }

    // This function replaces each level reference in the field string with the
    // start number of that level formatted in the level's number style.
    private static string FillFieldValues(string fieldString, ChangeCounter lNFC, ChangeCounter lStartAt)
    {
        StringBuilder newFieldString = new StringBuilder(fieldString);

        for (int nF = 0; nF < 9; nF++)
        {
            char fPosition = (char)nF;

            // Only levels that appear in the field text are replaced, so lNFC and lStartAt are
            // read only for referenced levels.
            if (fieldString.IndexOf(fPosition) != -1)
            {
                NumberStyle mNumberStyle = (NumberStyle)lNFC[nF];

                // Use the formatted number sequence start and replace occurances of the parameter
                // in the Text token.
                string vmNumber = NumberFormatter2.apgm(lStartAt[nF], mNumberStyle, true);
                newFieldString.Replace(fPosition.ToString(), vmNumber);
            }
        }

        return newFieldString.ToString();
    }
}
