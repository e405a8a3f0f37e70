/*
 * Maps a symbol name and a zero-based position to one character of a short fixed sequence. Most
 * sequences are a Hebrew consonant followed by a vowel point, or an Arabic base letter followed by
 * a harakat mark; a few are runs of Arabic presentation forms. LookupChar narrows the candidates
 * by name length, then by one character at a fixed position. It confirms the match with an exact
 * comparison against a string from ResourceStrings and passes the matched sequence and position to
 * SelectChar. Null or unmatched names fall through to ClassifyName, and no state is kept between
 * calls.
 */
#pragma warning disable
internal sealed partial class CharacterMap : CharacterMapBase2
{
    /// <summary>
    /// Returns the character at index within the sequence tied to name. The two-level switch only
    /// filters: a name reaches a return only when it equals the resource string exactly. The length
    /// and probe character of each case must therefore agree with that stored string, or the entry
    /// can never match. A matched name never reaches ClassifyName, even when index is out of range;
    /// SelectChar then yields the null character instead. At most three resource strings are
    /// fetched per call, which is the most any single probe branch holds.
    /// </summary>
    public char LookupChar(string name, int index)
    {
        // A null name skips all matching and goes straight to ClassifyName, so the probe reads
        // below never see a null string.
        if (name != null)
        {
            // Switching on length first keeps every probe read in range, because each inner switch
            // reads a position smaller than the length of its case. For example, twenty-character
            // names are read at position 9 and eight-character names at position 4.
            switch (name.Length)
            {
                case 20:
                    // Position 9 splits twenty-character names into five single-entry groups; a
                    // name with any other character there breaks out and is classified
                    // generically.
                    switch (name[9])
                    {
                        case 'a':
                            // The string equality operator is ordinal and case-sensitive, so a
                            // name that differs only in letter case does not match here.
                            if (name == ResourceStrings.GetString(-1405698806))
                            {
                                // Yields a two-character sequence: index 0 gives the Hebrew final
                                // kaf, index 1 the vowel point after it, and any other index gives
                                // the null character. The same pair is also returned for one
                                // fourteen-character name, so several names can share a sequence.
                                return SelectChar(index, 'ך', 'ָ');
                            }
                            break;
                        case 'h':
                            if (name == ResourceStrings.GetString(-1405702260))
                            {
                                // This entry pairs two Arabic marks rather than a base letter and
                                // a mark, so index 0 is itself a combining mark.
                                return SelectChar(index, 'ّ', 'ً');
                            }
                            break;
                        case 'i':
                            if (name == ResourceStrings.GetString(-1405725465))
                            {
                                // Both characters here come from the Arabic presentation-forms
                                // block, so each already encodes a contextual letter shape rather
                                // than a base letter plus mark.
                                return SelectChar(index, 'ﻧ', 'ﻬ');
                            }
                            break;
                        case 'p':
                            if (name == ResourceStrings.GetString(-1405704197))
                            {
                                return SelectChar(index, 'ר', 'ֲ');
                            }
                            break;
                        case 's':
                            if (name == ResourceStrings.GetString(-1405704405))
                            {
                                return SelectChar(index, 'ר', 'ֱ');
                            }
                            break;
                    }
                    // Reached when position 9 matched a case but the full comparison failed;
                    // control leaves the outer switch and falls through to ClassifyName.
                    break;
                case 15:
                    // Fifteen-character names are probed at position 5, the same position used for
                    // nine-character names. Both lengths return the same resh and qof sequences
                    // for most probe characters.
                    switch (name[5])
                    {
                        case 'a':
                            if (name == ResourceStrings.GetString(-1405706061))
                            {
                                return SelectChar(index, 'ר', 'ַ');
                            }
                            break;
                        case 'b':
                            if (name == ResourceStrings.GetString(-1405705549))
                            {
                                return SelectChar(index, 'ק', 'ֻ');
                            }
                            break;
                        case 'e':
                            if (name == ResourceStrings.GetString(-1405706195))
                            {
                                return SelectChar(index, 'ר', 'ֶ');
                            }
                            break;
                        case 'h':
                            // Three names share this probe character, so they are tried one after
                            // another. Each resource string is fetched only after the earlier
                            // comparisons failed, and the first equal string decides the result.
                            if (name == ResourceStrings.GetString(-1405698455))
                            {
                                return SelectChar(index, 'ד', 'ֲ');
                            }
                            if (name == ResourceStrings.GetString(-1405706153))
                            {
                                return SelectChar(index, 'ר', 'ְ');
                            }
                            if (name == ResourceStrings.GetString(-1405698137))
                            {
                                return SelectChar(index, 'ד', 'ֱ');
                            }
                            break;
                        case 'i':
                            if (name == ResourceStrings.GetString(-1405704337))
                            {
                                return SelectChar(index, 'ר', 'ִ');
                            }
                            break;
                        case 'm':
                            if (name == ResourceStrings.GetString(-1405705591))
                            {
                                return SelectChar(index, 'ק', 'ָ');
                            }
                            break;
                        case 'o':
                            if (name == ResourceStrings.GetString(-1405706103))
                            {
                                return SelectChar(index, 'ר', 'ֹ');
                            }
                            break;
                        case 's':
                            if (name == ResourceStrings.GetString(-1405706127))
                            {
                                return SelectChar(index, 'ר', 'ֵ');
                            }
                            break;
                    }
                    break;
                case 14:
                    // Fourteen-character names are probed at position 4, the same position used
                    // for eight-character names. Most probe characters give the same
                    // qof-plus-vowel pair at both lengths.
                    switch (name[4])
                    {
                        case 'a':
                            if (name == ResourceStrings.GetString(-1405705876))
                            {
                                return SelectChar(index, 'ק', 'ַ');
                            }
                            break;
                        case 'e':
                            if (name == ResourceStrings.GetString(-1405705508))
                            {
                                return SelectChar(index, 'ק', 'ֶ');
                            }
                            break;
                        case 'h':
                            if (name == ResourceStrings.GetString(-1405705480))
                            {
                                return SelectChar(index, 'ק', 'ְ');
                            }
                            // The remaining two names under this probe return resh sequences that
                            // two twenty-character names also return, so the length alone does not
                            // determine the letter.
                            if (name == ResourceStrings.GetString(-1405704210))
                            {
                                return SelectChar(index, 'ר', 'ֲ');
                            }
                            if (name == ResourceStrings.GetString(-1405704418))
                            {
                                return SelectChar(index, 'ר', 'ֱ');
                            }
                            break;
                        case 'i':
                            if (name == ResourceStrings.GetString(-1405705948))
                            {
                                return SelectChar(index, 'ק', 'ִ');
                            }
                            break;
                        case 'l':
                            if (name == ResourceStrings.GetString(-1405698575))
                            {
                                return SelectChar(index, 'ך', 'ָ');
                            }
                            break;
                        case 'o':
                            if (name == ResourceStrings.GetString(-1405705920))
                            {
                                return SelectChar(index, 'ק', 'ֹ');
                            }
                            break;
                        case 's':
                            if (name == ResourceStrings.GetString(-1405705692))
                            {
                                return SelectChar(index, 'ק', 'ֵ');
                            }
                            break;
                    }
                    break;
                case 16:
                    // Sixteen-character names are probed at position 6 and mix Hebrew entries with
                    // Arabic hamza entries, so the script of the result is not fixed by length or
                    // probe character.
                    switch (name[6])
                    {
                        case 'a':
                            // Two Arabic names are tried before a Hebrew one under the same probe.
                            // Order matters only if two stored strings were equal, in which case
                            // the first check would win.
                            if (name == ResourceStrings.GetString(-1405702304))
                            {
                                return SelectChar(index, 'ء', 'َ');
                            }
                            if (name == ResourceStrings.GetString(-1405702370))
                            {
                                return SelectChar(index, 'ء', 'ُ');
                            }
                            // Dalet with patah, the same pair that a ten-character name returns
                            // under the same probe position and character.
                            if (name == ResourceStrings.GetString(-1405698240))
                            {
                                return SelectChar(index, 'ד', 'ַ');
                            }
                            break;
                        case 'b':
                            if (name == ResourceStrings.GetString(-1405706238))
                            {
                                return SelectChar(index, 'ר', 'ֻ');
                            }
                            break;
                        case 'e':
                            if (name == ResourceStrings.GetString(-1405699900))
                            {
                                return SelectChar(index, 'ד', 'ֶ');
                            }
                            break;
                        case 'h':
                            if (name == ResourceStrings.GetString(-1405699860))
                            {
                                return SelectChar(index, 'ד', 'ְ');
                            }
                            break;
                        case 'i':
                            if (name == ResourceStrings.GetString(-1405698064))
                            {
                                return SelectChar(index, 'ד', 'ִ');
                            }
                            break;
                        case 'm':
                            if (name == ResourceStrings.GetString(-1405706022))
                            {
                                return SelectChar(index, 'ר', 'ָ');
                            }
                            break;
                        case 'o':
                            if (name == ResourceStrings.GetString(-1405698684))
                            {
                                return SelectChar(index, 'ל', 'ֹ');
                            }
                            if (name == ResourceStrings.GetString(-1405698280))
                            {
                                return SelectChar(index, 'ד', 'ֹ');
                            }
                            if (name == ResourceStrings.GetString(-1405699000))
                            {
                                // This candidate returns three characters: lamed, holam and
                                // dagesh. Index 2 is valid here, whereas in the two-character
                                // entries index 2 gives the null character.
                                return SelectChar(index, 'ל', 'ֹ', 'ּ');
                            }
                            break;
                        case 's':
                            if (name == ResourceStrings.GetString(-1405700076))
                            {
                                return SelectChar(index, 'ד', 'ֵ');
                            }
                            break;
                        case 'u':
                            if (name == ResourceStrings.GetString(-1405702600))
                            {
                                return SelectChar(index, 'ء', 'ْ');
                            }
                            break;
                    }
                    break;
                case 9:
                    // Nine-character names are the shortest group probed at position 5, which lies
                    // inside the name because valid indices run from 0 to 8.
                    switch (name[5])
                    {
                        case 'a':
                            if (name == ResourceStrings.GetString(-1405706077))
                            {
                                return SelectChar(index, 'ר', 'ַ');
                            }
                            break;
                        case 'b':
                            if (name == ResourceStrings.GetString(-1405705565))
                            {
                                return SelectChar(index, 'ק', 'ֻ');
                            }
                            break;
                        case 'e':
                            if (name == ResourceStrings.GetString(-1405706211))
                            {
                                return SelectChar(index, 'ר', 'ֶ');
                            }
                            break;
                        case 'h':
                            if (name == ResourceStrings.GetString(-1405706169))
                            {
                                return SelectChar(index, 'ר', 'ְ');
                            }
                            break;
                        case 'i':
                            if (name == ResourceStrings.GetString(-1405704353))
                            {
                                return SelectChar(index, 'ר', 'ִ');
                            }
                            break;
                        case 'm':
                            if (name == ResourceStrings.GetString(-1405705863))
                            {
                                return SelectChar(index, 'ק', 'ָ');
                            }
                            break;
                        case 'o':
                            if (name == ResourceStrings.GetString(-1405704327))
                            {
                                return SelectChar(index, 'ר', 'ֹ');
                            }
                            break;
                        case 's':
                            if (name == ResourceStrings.GetString(-1405706143))
                            {
                                return SelectChar(index, 'ר', 'ֵ');
                            }
                            break;
                    }
                    break;
                case 19:
                    // Nineteen-character names are probed at position 5 and mix Hebrew final kaf
                    // and qof entries with Arabic hamza-plus-mark pairs.
                    switch (name[5])
                    {
                        case 'd':
                            if (name == ResourceStrings.GetString(-1405703943))
                            {
                                // Hamza followed by a tanwin mark; index 0 gives the base letter
                                // and index 1 the mark.
                                return SelectChar(index, 'ء', 'ٌ');
                            }
                            break;
                        case 'f':
                            if (name == ResourceStrings.GetString(-1405704136))
                            {
                                return SelectChar(index, 'ء', 'ً');
                            }
                            break;
                        case 'h':
                            if (name == ResourceStrings.GetString(-1405725540))
                            {
                                // The longest sequence in the map: four Arabic characters mixing
                                // base letters with presentation forms. Valid indices run from 0
                                // to 3, so index 1 returns the second character listed and index 4
                                // returns the null character.
                                return SelectChar(index, 'ر', 'ﻳ', 'ﺎ', 'ل');
                            }
                            break;
                        case 'k':
                            if (name == ResourceStrings.GetString(-1405698755))
                            {
                                return SelectChar(index, 'ך', 'ְ');
                            }
                            break;
                        case 'l':
                            if (name == ResourceStrings.GetString(-1405702221))
                            {
                                return SelectChar(index, 'ء', 'ِ');
                            }
                            break;
                        case 't':
                            if (name == ResourceStrings.GetString(-1405705795))
                            {
                                return SelectChar(index, 'ק', 'ֲ');
                            }
                            if (name == ResourceStrings.GetString(-1405705745))
                            {
                                return SelectChar(index, 'ק', 'ֱ');
                            }
                            break;
                    }
                    break;
                case 8:
                    // Eight-character names are probed at position 4, and every entry here returns
                    // qof followed by a vowel point.
                    switch (name[4])
                    {
                        case 'a':
                            if (name == ResourceStrings.GetString(-1405705891))
                            {
                                return SelectChar(index, 'ק', 'ַ');
                            }
                            break;
                        case 'e':
                            if (name == ResourceStrings.GetString(-1405705523))
                            {
                                return SelectChar(index, 'ק', 'ֶ');
                            }
                            break;
                        case 'h':
                            if (name == ResourceStrings.GetString(-1405705495))
                            {
                                return SelectChar(index, 'ק', 'ְ');
                            }
                            break;
                        case 'i':
                            if (name == ResourceStrings.GetString(-1405705963))
                            {
                                return SelectChar(index, 'ק', 'ִ');
                            }
                            break;
                        case 'o':
                            if (name == ResourceStrings.GetString(-1405705935))
                            {
                                return SelectChar(index, 'ק', 'ֹ');
                            }
                            break;
                        case 's':
                            if (name == ResourceStrings.GetString(-1405705707))
                            {
                                return SelectChar(index, 'ק', 'ֵ');
                            }
                            break;
                    }
                    break;
                case 22:
                    // Twenty-two-character names are told apart by their first character; this is
                    // the only group probed at position 0.
                    switch (name[0])
                    {
                        case 'h':
                            if (name == ResourceStrings.GetString(-1405704053))
                            {
                                return SelectChar(index, 'ء', 'ٍ');
                            }
                            break;
                        case 'l':
                            if (name == ResourceStrings.GetString(-1405698973))
                            {
                                return SelectChar(index, 'ל', 'ֹ', 'ּ');
                            }
                            break;
                        case 't':
                            if (name == ResourceStrings.GetString(-1405725281))
                            {
                                // Another pair made only of presentation forms, handed back one
                                // character per index rather than as a combined glyph.
                                return SelectChar(index, 'ﭼ', 'ﻤ');
                            }
                            break;
                    }
                    break;
                case 17:
                    // Seventeen-character names are probed at position 6 and hold only two dalet
                    // entries, the same pairs as the eleven-character group.
                    switch (name[6])
                    {
                        case 'a':
                            if (name == ResourceStrings.GetString(-1405698199))
                            {
                                return SelectChar(index, 'ד', 'ָ');
                            }
                            break;
                        case 'u':
                            if (name == ResourceStrings.GetString(-1405699937))
                            {
                                return SelectChar(index, 'ד', 'ֻ');
                            }
                            break;
                    }
                    break;
                case 10:
                    // Ten-character names share probe position 6, and most of their results, with
                    // the sixteen-character group.
                    switch (name[6])
                    {
                        case 'a':
                            if (name == ResourceStrings.GetString(-1405698253))
                            {
                                return SelectChar(index, 'ד', 'ַ');
                            }
                            break;
                        case 'b':
                            if (name == ResourceStrings.GetString(-1405705995))
                            {
                                return SelectChar(index, 'ר', 'ֻ');
                            }
                            break;
                        case 'e':
                            if (name == ResourceStrings.GetString(-1405699913))
                            {
                                return SelectChar(index, 'ד', 'ֶ');
                            }
                            break;
                        case 'h':
                            if (name == ResourceStrings.GetString(-1405699873))
                            {
                                return SelectChar(index, 'ד', 'ְ');
                            }
                            break;
                        case 'i':
                            if (name == ResourceStrings.GetString(-1405698077))
                            {
                                return SelectChar(index, 'ד', 'ִ');
                            }
                            break;
                        case 'm':
                            if (name == ResourceStrings.GetString(-1405706035))
                            {
                                return SelectChar(index, 'ר', 'ָ');
                            }
                            break;
                        case 'o':
                            if (name == ResourceStrings.GetString(-1405698293))
                            {
                                return SelectChar(index, 'ד', 'ֹ');
                            }
                            if (name == ResourceStrings.GetString(-1405699013))
                            {
                                // This lamed entry has two characters, while the three-character
                                // lamed entries add a dagesh. Index 2 therefore gives the null
                                // character here but a dagesh there.
                                return SelectChar(index, 'ל', 'ֹ');
                            }
                            break;
                        case 's':
                            if (name == ResourceStrings.GetString(-1405700089))
                            {
                                return SelectChar(index, 'ד', 'ֵ');
                            }
                            break;
                    }
                    break;
                case 13:
                    // Thirteen-character names are probed at position 9, which is in range because
                    // indices run from 0 to 12.
                    switch (name[9])
                    {
                        case 'a':
                            if (name == ResourceStrings.GetString(-1405705823))
                            {
                                return SelectChar(index, 'ק', 'ֲ');
                            }
                            break;
                        case 'e':
                            if (name == ResourceStrings.GetString(-1405705773))
                            {
                                return SelectChar(index, 'ק', 'ֱ');
                            }
                            break;
                        case 'h':
                            if (name == ResourceStrings.GetString(-1405698783))
                            {
                                return SelectChar(index, 'ך', 'ְ');
                            }
                            break;
                    }
                    break;
                case 11:
                    switch (name[6])
                    {
                        case 'a':
                            if (name == ResourceStrings.GetString(-1405698213))
                            {
                                return SelectChar(index, 'ד', 'ָ');
                            }
                            break;
                        case 'u':
                            if (name == ResourceStrings.GetString(-1405699967))
                            {
                                return SelectChar(index, 'ד', 'ֻ');
                            }
                            break;
                    }
                    break;
                case 21:
                    // Twenty-one-character names are probed at position 10. Both entries return
                    // dalet with a hataf vowel, the same pairs found under one fifteen-character
                    // probe.
                    switch (name[10])
                    {
                        case 'p':
                            if (name == ResourceStrings.GetString(-1405698173))
                            {
                                return SelectChar(index, 'ד', 'ֲ');
                            }
                            break;
                        case 's':
                            if (name == ResourceStrings.GetString(-1405698127))
                            {
                                return SelectChar(index, 'ד', 'ֱ');
                            }
                            break;
                    }
                    break;
                case 24:
                    // Twenty-four-character names are probed at position 7. Both entries return
                    // three presentation-form characters that share their first two, so the
                    // results differ only at index 2.
                    switch (name[7])
                    {
                        case 'j':
                            if (name == ResourceStrings.GetString(-1405725630))
                            {
                                return SelectChar(index, 'ﻟ', 'ﻤ', 'ﺠ');
                            }
                            break;
                        case 'k':
                            if (name == ResourceStrings.GetString(-1405725595))
                            {
                                return SelectChar(index, 'ﻟ', 'ﻤ', 'ﺨ');
                            }
                            break;
                    }
                    break;
            }
        }
        // Reached for a null name, a length with no case, a probe character with no case, or when
        // every full comparison in the chosen branch failed. ClassifyName receives the original
        // name unchanged.
        return ClassifyName(name);
    }

    /// <summary>
    /// Picks one character from the sequence given by the caller. The params array is built anew on
    /// every call, and its length sets the valid range. For a two-character sequence, indices 0 and
    /// 1 return characters and any other index returns the null character.
    /// </summary>
    private static char SelectChar(int index, params char[] chars)
    {
        // Both bounds are checked, so a negative index such as -1 returns the null character
        // instead of throwing IndexOutOfRangeException.
        if (index >= 0 && index < chars.Length)
        {
            return chars[index];
        }
        // The null character marks a position past either end of the sequence. Because SelectChar
        // runs only after a name matched, a known name with a bad index gets this value from
        // LookupChar, not ClassifyName's result.
        return '\0';
    }
}
