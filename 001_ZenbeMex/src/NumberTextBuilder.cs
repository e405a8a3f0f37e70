/*
 * Specializes NumberWordFormatter's text building by overriding the hooks that choose and join
 * words and by adjusting the text the base appends. Two fixed cases are answered before the base
 * runs: a single digit in a single group, and the value 10. Otherwise the base builds the text,
 * and unless the caller passed g = true, the ending is trimmed of one vowel and a final é is
 * replaced. The plain unit and tens arrays throw, so text comes from the alternate arrays and
 * fixed lookups. The hyphen, the separators and the conjunction are all empty, so the parts are
 * joined directly.
 */
using System;
using System.Text;

internal sealed class NumberTextBuilder : NumberWordFormatter
{
    public NumberTextBuilder()
    {
    }

    /// <summary>
    /// Appends the unit word for e unless e is 1, then always appends the group word that
    /// SelectGroupWord picks from cs[dl]. Example: e = 1 appends only the group word, while e = 3
    /// appends the unit word for 3 first.
    /// </summary>
    internal override void AppendNumber(StringBuilder d, int e, bool x, bool y, bool fs, bool ns, bool ex, System.Collections.Generic.List<int> cs, int dl)
    {
        if (e != 1)
        {
            AppendWord(d, GetUnitWord(e, true), false);
        }
        AppendWord(d, SelectGroupWord(cs, dl, x), false);
    }

    /// <summary>
    /// Chooses between two fixed words based on the last two digits of d[e], and x forces the first
    /// word. Example: d[e] = 281 gives y = 81 and z = 8, so the second word; 15 gives y = 15 and z
    /// = 1, so the first. The values 0, 1 and 8 also take the second word.
    /// </summary>
    private static string SelectGroupWord(System.Collections.Generic.List<int> d, int e, bool x)
    {
        int y = d[e] % 100;
        int z = y / 10;
        if (x)
        {
            return StringTable2.Lookup(-2076944229);
        }
        if (z == 8 || y <= 1 || y == 8)
        {
            return StringTable2.Lookup(-2076887335);
        }
        return StringTable2.Lookup(-2076944229);
    }

    /// <summary>
    /// When g is false, a lone digit or the value 10 is answered by TryAppendSpecial. Otherwise the
    /// base builds the text with g forced to true, and the ending is adjusted only if the caller
    /// passed false.
    /// </summary>
    internal override void AppendNumberSplit(StringBuilder d, int e, int f, bool g, bool h, bool i, bool j, System.Collections.Generic.List<int> k, int l)
    {
        if (!g && TryAppendSpecial(d, e, f, k))
        {
            return;
        }
        base.AppendNumberSplit(d, e, f, true, h, i, j, k, l);
        if (g)
        {
            return;
        }
        // The vowel trim runs before the é replacement. A final é is not in Vowels, so it is never
        // trimmed; it becomes a plain e, which then stays.
        TrimTrailingVowel(d);
        ReplaceAccentedEnding(d);
    }

    /// <summary>
    /// A single group with f = 0 and e below 10 takes SingleDigitWords[e - 1], so e must be at
    /// least 1 there. The value e = 10 takes a fixed word whatever g and f are.
    /// </summary>
    private bool TryAppendSpecial(StringBuilder d, int e, int f, System.Collections.Generic.List<int> g)
    {
        if (g.Count == 1 && f == 0 && e < 10)
        {
            AppendWord(d, SingleDigitWords[e - 1], false);
            return true;
        }
        if (e == 10)
        {
            AppendWord(d, StringTable2.Lookup(-2076944233), false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Drops the final character when it is a vowel and the character before it is not. For
    /// example, an ending "xa" becomes "x", while "ia" is kept. The builder must hold at least one
    /// character, and two when the last one is a vowel, because both positions are read directly.
    /// </summary>
    private static void TrimTrailingVowel(StringBuilder d)
    {
        if (!IsVowel(d[d.Length - 1]))
        {
            return;
        }
        if (IsVowel(d[d.Length - 2]))
        {
            return;
        }
        d.Length -= 1;
    }

    /// <summary>
    /// Tests membership in Vowels, which holds only lowercase a, o, i and e.
    /// </summary>
    private static bool IsVowel(char d)
    {
        return Array.IndexOf(Vowels, d) != -1;
    }

    private static void ReplaceAccentedEnding(StringBuilder d)
    {
        if (d[d.Length - 1] == '\u00e9')
        {
            d[d.Length - 1] = 'e';
        }
    }

    /// <summary>
    /// Ignores d and always returns the same word.
    /// </summary>
    internal override string GetSignWord(bool d)
    {
        return StringTable2.Lookup(-2076887555);
    }

    /// <summary>
    /// Picks a fixed word by group position d (1 to 3) and flag e; any other d throws
    /// ArgumentOutOfRangeException. For d = 1 the checks run in order: e false with y[0] equal to 0
    /// comes first, then x other than 1, and otherwise the third word.
    /// </summary>
    internal override string FormatGroup(int d, bool e, int x, System.Collections.Generic.List<int> y)
    {
        switch (d)
        {
            case 1:
                {
                    if (!e && y[0] == 0)
                    {
                        return StringTable2.Lookup(-2076944254);
                    }
                    if (x != 1)
                    {
                        return StringTable2.Lookup(-2076917794);
                    }
                    return StringTable2.Lookup(-2076925107);
                }

            case 2:
                {
                    if (!e)
                    {
                        return StringTable2.Lookup(-2076944193);
                    }
                    return StringTable2.Lookup(-2076944214);
                }

            case 3:
                {
                    if (!e)
                    {
                        return StringTable2.Lookup(-2076921676);
                    }
                    return StringTable2.Lookup(-2076944220);
                }

            default:
                {
                    throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076944171));
                }
        }
    }

    /// <summary>
    /// When ns is false and e = 3, a fixed word replaces the base output if x is nonzero or fs is
    /// set. Otherwise the base runs with y forced to true.
    /// </summary>
    protected override void AppendSmallNumber(StringBuilder d, int e, int x, bool y, bool fs, bool ns, bool ex, System.Collections.Generic.List<int> cs, int dl)
    {
        if (!ns && e == 3 && (x != 0 || fs))
        {
            AppendWord(d, StringTable2.Lookup(-2076944190), false);
            return;
        }
        base.AppendSmallNumber(d, e, x, true, fs, ns, ex, cs, dl);
    }

    /// <summary>
    /// For a unit digit x of 1 or 8, every trailing a, o, i or e is stripped from the tens word,
    /// which is then joined directly to the unit word. When ex is false and x = 3, a fixed suffix
    /// is joined to the tens word instead. All other cases go to the base with fs forced to true.
    /// </summary>
    protected override void AppendCompound(StringBuilder d, int e, int x, int y, bool fs, bool ns, bool ex, bool cs, System.Collections.Generic.List<int> dl, int el)
    {
        if (x == 1 || x == 8)
        {
            string fl = GetTensWord(e, true).TrimEnd(Vowels) + GetUnitWord(x, true);
            AppendWord(d, fl, false);
            return;
        }
        if (!ex && x == 3)
        {
            string gl = GetTensWord(e, true) + StringTable2.Lookup(-2076944190);
            AppendWord(d, gl, false);
            return;
        }
        base.AppendCompound(d, e, x, y, true, ns, ex, cs, dl, el);
    }

    /// <summary>
    /// Returns an empty string when e is set, when d is 10 or less (negatives included), or when d
    /// ends in 10, as with 110 or 510. Otherwise it returns a fixed word, for example for 25 or
    /// 111.
    /// </summary>
    internal override string FormatLongAlternate(long d, bool e)
    {
        if (e)
        {
            return string.Empty;
        }
        if (d <= 10L || d % 100L == 10L)
        {
            return string.Empty;
        }
        return StringTable2.Lookup(-2076944136);
    }

    /// <summary>
    /// Together with the empty hyphen and separators below, this means these hooks insert nothing
    /// between parts.
    /// </summary>
    protected override string GetConjunction()
    {
        return string.Empty;
    }

    internal override bool HasSpecialForm()
    {
        return false;
    }

    internal override string GetNegativeWord()
    {
        return StringTable2.Lookup(-2076887098);
    }

    /// <summary>
    /// Always throws InvalidOperationException; unit words come only from GetAlternateUnitWords.
    /// </summary>
    protected override string[] GetUnitWords()
    {
        throw new InvalidOperationException();
    }

    protected override string[] GetAlternateUnitWords()
    {
        return AlternateUnitWords;
    }

    /// <summary>
    /// Always throws InvalidOperationException; tens words come only from GetAlternateTensWords.
    /// </summary>
    protected override string[] GetTensWords()
    {
        throw new InvalidOperationException();
    }

    protected override string[] GetAlternateTensWords()
    {
        return AlternateTensWords;
    }

    protected override string GetHyphen()
    {
        return string.Empty;
    }

    protected override string GetFinalSeparator()
    {
        return string.Empty;
    }

    protected override string GetSeparator()
    {
        return string.Empty;
    }

    /// <summary>
    /// Nineteen entries, returned by GetAlternateUnitWords.
    /// </summary>
    private static readonly string[] AlternateUnitWords = new string[]
    {
        StringTable2.Lookup(-2076924161), StringTable2.Lookup(-2076924171), StringTable2.Lookup(-2076924189),
        StringTable2.Lookup(-2076944103), StringTable2.Lookup(-2076944117), StringTable2.Lookup(-2076918745),
        StringTable2.Lookup(-2076944122), StringTable2.Lookup(-2076944078), StringTable2.Lookup(-2076918119),
        StringTable2.Lookup(-2076944081), StringTable2.Lookup(-2076944037), StringTable2.Lookup(-2076944042),
        StringTable2.Lookup(-2076944063), StringTable2.Lookup(-2076944013), StringTable2.Lookup(-2076944031),
        StringTable2.Lookup(-2076943982), StringTable2.Lookup(-2076943987), StringTable2.Lookup(-2076943949),
        StringTable2.Lookup(-2076943956)
    };

    /// <summary>
    /// Eight entries, returned by GetAlternateTensWords.
    /// </summary>
    private static readonly string[] AlternateTensWords = new string[]
    {
        StringTable2.Lookup(-2076943917), StringTable2.Lookup(-2076921816), StringTable2.Lookup(-2076921765),
        StringTable2.Lookup(-2076921772), StringTable2.Lookup(-2076943921), StringTable2.Lookup(-2076943880),
        StringTable2.Lookup(-2076943895), StringTable2.Lookup(-2076944357)
    };

    /// <summary>
    /// Nine entries indexed by e - 1 in TryAppendSpecial, covering e from 1 to 9.
    /// </summary>
    private static readonly string[] SingleDigitWords = new string[]
    {
        StringTable2.Lookup(-2076944363), StringTable2.Lookup(-2076944383), StringTable2.Lookup(-2076944333),
        StringTable2.Lookup(-2076944337), StringTable2.Lookup(-2076944294), StringTable2.Lookup(-2076944299),
        StringTable2.Lookup(-2076944319), StringTable2.Lookup(-2076944269), StringTable2.Lookup(-2076944274)
    };

    /// <summary>
    /// Shared by IsVowel and by the TrimEnd call in AppendCompound; é is not in the set.
    /// </summary>
    private static readonly char[] Vowels = new char[] { 'a', 'o', 'i', 'e' };
}
