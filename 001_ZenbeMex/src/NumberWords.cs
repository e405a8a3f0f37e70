/*
 * Spells a number from 1 to 1000 as words built from StringTable pieces. Negative numbers give an
 * empty string, and 0 or anything above 1000 gives one fixed string. Otherwise the digits are
 * split into units, tens and hundreds, words are added for each nonzero digit, hundreds first, and
 * the words are joined with a separator string.
 */
using System;
using System.Collections.Generic;

internal static class NumberWords
{
    /// <summary>
    /// Index 0 is null and never read, since every lookup is guarded by a nonzero digit.
    /// </summary>
    private static readonly string[] DigitNames = new[] {
        null,
        StringTable.GetString(1247110538), StringTable.GetString(1247110523), StringTable.GetString(1247110513),
        StringTable.GetString(1247110504), StringTable.GetString(1247110489), StringTable.GetString(1247110484),
        StringTable.GetString(1247110469), StringTable.GetString(1247110454), StringTable.GetString(1247110439)
    };

    internal static string ToEnglishWords(long number)
    {
        if (number < 0L)
            return String.Empty;
        if (number == 0L || number > 1000L)
            return StringTable.GetString(1247110422);
        if (number == 1000L)
            return DigitNames[1] + StringTable.GetString(1247110402);
        List<int> divs = DigitSplitter.Split(number, 1);
        int d0 = divs[0];
        int d1 = divs.Count > 1 ? divs[1] : 0;
        int d2 = divs.Count > 2 ? divs[2] : 0;
        List<string> list = new List<string>();

        // For 305: d2 = 3 adds a digit word and the hundreds word, and d1 = 0 adds nothing. d0 = 5
        // then adds the connector and DigitNames[5], because the special form for 5 needs a
        // nonzero tens digit.
        if (d2 != 0)
        {
            list.Add(DigitNames[d2]);
            list.Add(StringTable.GetString(1247110391));
        }

        if (d1 != 0)
        {
            if (d1 == 1)
            {
                list.Add(StringTable.GetString(1247110368));
            }
            else
            {
                list.Add(DigitNames[d1]);
                list.Add(StringTable.GetString(1247110359));
            }
        }

        if (d0 != 0)
        {
            // The connector word appears only when the hundreds digit is nonzero and the tens digit
            // is 0.
            if (d2 != 0 && d1 == 0)
            {
                list.Add(StringTable.GetString(1247110336));
            }
            if (d0 == 1 && d1 > 1)
            {
                list.Add(StringTable.GetString(1247110323));
            }
            else if (d0 == 5 && d1 != 0)
            {
                list.Add(StringTable.GetString(1247110316));
            }
            else
            {
                list.Add(DigitNames[d0]);
            }
        }

        return String.Join(StringTable.GetString(1247032340), list);
    }
}
