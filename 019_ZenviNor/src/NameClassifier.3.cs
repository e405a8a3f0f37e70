internal sealed partial class NameClassifier : ClassifierBase
{
    /// <summary>
    /// Returns the UTF-16 code unit at position index of the character sequence bound to name. Name
    /// is compared with one key from ResourceStrings2 after another, in source order, using the
    /// string == operator, which is ordinal and case-sensitive. The first key that matches decides
    /// the result, and no later branch is looked at. Inside a match, a switch on index picks the
    /// code unit. Names that match no key go to FirstChar(name), which is never given the index.
    /// </summary>
    public char CharAt(string name, int index)
    {
        if (name == ResourceStrings2.GetString(-923656349))
        {
            // Every branch uses this switch shape. Only the listed indexes return a character, and
            // the default arm takes every other int, including negative values and values past the
            // sequence, so no index throws here.
            switch (index)
            {
                case 0:
                    return '\uFEE7';
                case 1:
                    return '\uFEEC';
                // A caller reading index 0, 1, 2 and so on meets '\0' at the first position past
                // the sequence. For this two-character entry that is index 2.
                default:
                    return '\0';
            }
        }
        // Hebrew resh (U+05E8) followed by the point hiriq (U+05B4), with the combining mark
        // stored after its base letter. Each Hebrew sequence in this method comes back for exactly
        // two different keys, and this pair is repeated under a later key.
        if (name == ResourceStrings2.GetString(-923655189))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05B4';
                default:
                    return '\0';
            }
        }
        // Resh with segol (U+05B6). In every Hebrew branch, index 0 is the base letter and index 1
        // is a point.
        if (name == ResourceStrings2.GetString(-923655383))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05B6';
                default:
                    return '\0';
            }
        }
        // Qof (U+05E7) with sheva (U+05B0). Branch order only matters if two keys resolve to the
        // same string, because the earlier branch would then always win.
        if (name == ResourceStrings2.GetString(-923654842))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05B0';
                default:
                    return '\0';
            }
        }
        // Qof with patah (U+05B7). A second key further down returns the same pair.
        if (name == ResourceStrings2.GetString(-923654678))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05B7';
                default:
                    return '\0';
            }
        }
        // Lamed (U+05DC) with holam (U+05B9). Two other keys return these two characters plus
        // dagesh as a third, so only the key decides whether the sequence is two or three
        // characters long.
        if (name == ResourceStrings2.GetString(-923649797))
        {
            switch (index)
            {
                case 0:
                    return '\u05DC';
                case 1:
                    return '\u05B9';
                default:
                    return '\0';
            }
        }
        // Dalet (U+05D3) with hataf patah (U+05B2).
        if (name == ResourceStrings2.GetString(-923649298))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05B2';
                default:
                    return '\0';
            }
        }
        // Resh with hataf segol (U+05B1).
        if (name == ResourceStrings2.GetString(-923655625))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05B1';
                default:
                    return '\0';
            }
        }
        // Resh with holam (U+05B9).
        if (name == ResourceStrings2.GetString(-923655227))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05B9';
                default:
                    return '\0';
            }
        }
        // Same resh and hiriq pair as the earlier resh branch, reached through a different key.
        // Changing the characters of one entry does not change its duplicate.
        if (name == ResourceStrings2.GetString(-923655653))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05B4';
                default:
                    return '\0';
            }
        }
        // Qof with hataf patah (U+05B2).
        if (name == ResourceStrings2.GetString(-923654983))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05B2';
                default:
                    return '\0';
            }
        }
        // Qof with qubuts (U+05BB).
        if (name == ResourceStrings2.GetString(-923654721))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05BB';
                default:
                    return '\0';
            }
        }
        // Resh with sheva (U+05B0).
        if (name == ResourceStrings2.GetString(-923655405))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05B0';
                default:
                    return '\0';
            }
        }
        // Qof with hiriq (U+05B4).
        if (name == ResourceStrings2.GetString(-923655134))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05B4';
                default:
                    return '\0';
            }
        }
        // This branch and the next return the identical qof and tsere (U+05B5) pair for two
        // adjacent keys.
        if (name == ResourceStrings2.GetString(-923654831))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05B5';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923654878))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05B5';
                default:
                    return '\0';
            }
        }
        // Qof with holam (U+05B9).
        if (name == ResourceStrings2.GetString(-923655154))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05B9';
                default:
                    return '\0';
            }
        }
        // Resh with qubuts (U+05BB).
        if (name == ResourceStrings2.GetString(-923655360))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05BB';
                default:
                    return '\0';
            }
        }
        // Arabic tcheh in initial form (U+FB7C, from Presentation Forms-A) followed by meem in
        // medial form (U+FEE4, from Presentation Forms-B). Both code points already encode a
        // joining position, unlike the nominal letters in the hamza entries below.
        if (name == ResourceStrings2.GetString(-923660069))
        {
            switch (index)
            {
                case 0:
                    return '\uFB7C';
                case 1:
                    return '\uFEE4';
                default:
                    return '\0';
            }
        }
        // Dalet with qubuts (U+05BB).
        if (name == ResourceStrings2.GetString(-923649068))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05BB';
                default:
                    return '\0';
            }
        }
        // Dalet with segol (U+05B6).
        if (name == ResourceStrings2.GetString(-923649093))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05B6';
                default:
                    return '\0';
            }
        }
        // Dalet with tsere (U+05B5).
        if (name == ResourceStrings2.GetString(-923649205))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05B5';
                default:
                    return '\0';
            }
        }
        // Dalet with holam (U+05B9).
        if (name == ResourceStrings2.GetString(-923649441))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05B9';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923649108))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05B6';
                default:
                    return '\0';
            }
        }
        // Final kaf (U+05DA) with qamats (U+05B8). Final kaf is the only final-form letter among
        // the Hebrew entries.
        if (name == ResourceStrings2.GetString(-923649983))
        {
            switch (index)
            {
                case 0:
                    return '\u05DA';
                case 1:
                    return '\u05B8';
                default:
                    return '\0';
            }
        }
        // Qof with segol (U+05B6).
        if (name == ResourceStrings2.GetString(-923654758))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05B6';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923649156))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05B5';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923654995))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05B2';
                default:
                    return '\0';
            }
        }
        // Qof with hataf segol (U+05B1).
        if (name == ResourceStrings2.GetString(-923655009))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05B1';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923649472))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05B9';
                default:
                    return '\0';
            }
        }
        // Arabic hamza (U+0621) with dammatan (U+064C). Each hamza entry pairs the nominal letter
        // with one mark and, unlike the Hebrew sequences, appears under only one key.
        if (name == ResourceStrings2.GetString(-923653307))
        {
            switch (index)
            {
                case 0:
                    return '\u0621';
                case 1:
                    return '\u064C';
                default:
                    return '\0';
            }
        }
        // Resh with hataf patah (U+05B2).
        if (name == ResourceStrings2.GetString(-923655572))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05B2';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923655421))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05B0';
                default:
                    return '\0';
            }
        }
        // Hamza with fatha (U+064E).
        if (name == ResourceStrings2.GetString(-923653138))
        {
            switch (index)
            {
                case 0:
                    return '\u0621';
                case 1:
                    return '\u064E';
                default:
                    return '\0';
            }
        }
        // Resh with patah (U+05B7).
        if (name == ResourceStrings2.GetString(-923655233))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05B7';
                default:
                    return '\0';
            }
        }
        // Dalet with qamats (U+05B8).
        if (name == ResourceStrings2.GetString(-923649520))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05B8';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923649930))
        {
            switch (index)
            {
                case 0:
                    return '\u05DA';
                case 1:
                    return '\u05B8';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923655087))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05B4';
                default:
                    return '\0';
            }
        }
        // Final kaf with sheva (U+05B0).
        if (name == ResourceStrings2.GetString(-923650010))
        {
            switch (index)
            {
                case 0:
                    return '\u05DA';
                case 1:
                    return '\u05B0';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923655061))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05B1';
                default:
                    return '\0';
            }
        }
        // Dalet with sheva (U+05B0).
        if (name == ResourceStrings2.GetString(-923649181))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05B0';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923655335))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05B6';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923649042))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05B8';
                default:
                    return '\0';
            }
        }
        // Hamza with kasra (U+0650).
        if (name == ResourceStrings2.GetString(-923653441))
        {
            switch (index)
            {
                case 0:
                    return '\u0621';
                case 1:
                    return '\u0650';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923654352))
        {
            switch (index)
            {
                case 0:
                    return '\u05DC';
                case 1:
                    return '\u05B9';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923655211))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05B9';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923655143))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05B7';
                default:
                    return '\0';
            }
        }
        // Dalet with hataf segol (U+05B1).
        if (name == ResourceStrings2.GetString(-923649316))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05B1';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923655311))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05BB';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923649288))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05B2';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923649132))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05B0';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923654737))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05BB';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923654795))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05B0';
                default:
                    return '\0';
            }
        }
        // Qof with qamats (U+05B8).
        if (name == ResourceStrings2.GetString(-923654715))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05B8';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923649998))
        {
            switch (index)
            {
                case 0:
                    return '\u05DA';
                case 1:
                    return '\u05B0';
                default:
                    return '\0';
            }
        }
        // Dalet with hiriq (U+05B4).
        if (name == ResourceStrings2.GetString(-923649384))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05B4';
                default:
                    return '\0';
            }
        }
        // Hamza with fathatan (U+064B).
        if (name == ResourceStrings2.GetString(-923653370))
        {
            switch (index)
            {
                case 0:
                    return '\u0621';
                case 1:
                    return '\u064B';
                default:
                    return '\0';
            }
        }
        // Three presentation forms: lam initial (U+FEDF), meem medial (U+FEE4) and khah medial
        // (U+FEA8). Index 2 is valid here, so '\0' first appears at index 3. The lam, meem and
        // jeem entry below differs only in its third character.
        if (name == ResourceStrings2.GetString(-923660063))
        {
            switch (index)
            {
                case 0:
                    return '\uFEDF';
                case 1:
                    return '\uFEE4';
                case 2:
                    return '\uFEA8';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923649082))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05BB';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923654775))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05B6';
                default:
                    return '\0';
            }
        }
        // Hamza with sukun (U+0652).
        if (name == ResourceStrings2.GetString(-923653882))
        {
            switch (index)
            {
                case 0:
                    return '\u0621';
                case 1:
                    return '\u0652';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923655588))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05B1';
                default:
                    return '\0';
            }
        }
        // Resh with qamats (U+05B8).
        if (name == ResourceStrings2.GetString(-923655287))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05B8';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923655249))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05B7';
                default:
                    return '\0';
            }
        }
        // Hamza with kasratan (U+064D).
        if (name == ResourceStrings2.GetString(-923653161))
        {
            switch (index)
            {
                case 0:
                    return '\u0621';
                case 1:
                    return '\u064D';
                default:
                    return '\0';
            }
        }
        // Hamza with damma (U+064F). Across these entries, hamza takes seven of the eight marks
        // from U+064B to U+0652. The only one missing is shadda (U+0651), which appears only in
        // the entry made of marks alone.
        if (name == ResourceStrings2.GetString(-923653540))
        {
            switch (index)
            {
                case 0:
                    return '\u0621';
                case 1:
                    return '\u064F';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923655107))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05B9';
                default:
                    return '\0';
            }
        }
        // Lamed, holam, then dagesh (U+05BC). These are the only Hebrew sequences with a third
        // position, so index 2 gives the dagesh and '\0' starts at index 3. A second key further
        // down returns the same three characters.
        if (name == ResourceStrings2.GetString(-923654385))
        {
            switch (index)
            {
                case 0:
                    return '\u05DC';
                case 1:
                    return '\u05B9';
                // Dagesh comes after holam, so index 1 returns holam for both the two- and
                // three-character lamed entries, and only index 2 tells them apart.
                case 2:
                    return '\u05BC';
                default:
                    return '\0';
            }
        }
        // Shadda (U+0651) then fathatan (U+064B). Unlike every other entry, index 0 here is a
        // combining mark and not a base letter.
        if (name == ResourceStrings2.GetString(-923653430))
        {
            switch (index)
            {
                case 0:
                    return '\u0651';
                case 1:
                    return '\u064B';
                default:
                    return '\0';
            }
        }
        // Lam initial and meem medial as in the earlier three-character entry, but index 2 is jeem
        // in medial form (U+FEA0) instead of khah.
        if (name == ResourceStrings2.GetString(-923656448))
        {
            switch (index)
            {
                case 0:
                    return '\uFEDF';
                case 1:
                    return '\uFEE4';
                case 2:
                    return '\uFEA0';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923655609))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05B2';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923649354))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05B1';
                default:
                    return '\0';
            }
        }
        // Resh with tsere (U+05B5).
        if (name == ResourceStrings2.GetString(-923654915))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05B5';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923655272))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05B8';
                default:
                    return '\0';
            }
        }
        // Dalet with patah (U+05B7). The next branch returns the same pair, so for CharAt the two
        // keys behave the same.
        if (name == ResourceStrings2.GetString(-923649529))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05B7';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923649496))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05B7';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923654376))
        {
            switch (index)
            {
                case 0:
                    return '\u05DC';
                case 1:
                    return '\u05B9';
                case 2:
                    return '\u05BC';
                default:
                    return '\0';
            }
        }
        // Qof with qamats again, under a different key from the earlier qof and qamats branch.
        if (name == ResourceStrings2.GetString(-923654699))
        {
            switch (index)
            {
                case 0:
                    return '\u05E7';
                case 1:
                    return '\u05B8';
                default:
                    return '\0';
            }
        }
        // Four code units, the longest entry, and the only one that mixes nominal letters with
        // presentation forms. Reh (U+0631) and lam (U+0644) are nominal, while U+FEF3 (yeh
        // initial) and U+FE8E (alef final) are already shaped. Index 3 returns lam, and '\0'
        // starts at index 4.
        if (name == ResourceStrings2.GetString(-923656230))
        {
            switch (index)
            {
                case 0:
                    return '\u0631';
                case 1:
                    return '\uFEF3';
                case 2:
                    return '\uFE8E';
                case 3:
                    return '\u0644';
                default:
                    return '\0';
            }
        }
        if (name == ResourceStrings2.GetString(-923654931))
        {
            switch (index)
            {
                case 0:
                    return '\u05E8';
                case 1:
                    return '\u05B5';
                default:
                    return '\0';
            }
        }
        // Dalet with hiriq, the same pair as the earlier dalet and hiriq branch.
        if (name == ResourceStrings2.GetString(-923649417))
        {
            switch (index)
            {
                case 0:
                    return '\u05D3';
                case 1:
                    return '\u05B4';
                default:
                    return '\0';
            }
        }
        // Reached only when name equals none of the keys above. A null name lands here unless some
        // key resolves to null. Every GetString call above has run by this point, so an unknown
        // name goes through the whole chain. The index is not passed on, so for such names the
        // result here does not depend on index.
        return FirstChar(name);
    }
}
