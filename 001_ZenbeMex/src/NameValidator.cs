/*
 * Classifies a name into one of two fixed sets of strings from StringTable2, after dropping any
 * '#' suffix. Each check switches on the name's length, then on one character at a position every
 * name of that length reaches. Only then does it compare against one to three candidate strings
 * with ordinal, case-sensitive equality. Lengths or characters without a case fall through to
 * false, and IsUnrecognized combines both checks.
 */
using System;

internal static class NameValidator
{
    /// <summary>
    /// True only when the stripped name equals a candidate of the first set; the switches only pick
    /// which candidates to compare.
    /// </summary>
    public static bool IsTypeOne(string name)
    {
        // The fragment is stripped before measuring, so the length switch sees only the part
        // before the first '#'.
        name = StripFragment(name);
        if (name != null)
        {
            int length = name.Length;
            // Each length case either probes one character or compares directly; a length missing
            // from the switch, such as 40, goes straight to return false.
            switch (length)
            {
                case 56:
                    // Index 49 is within range because this case guarantees 56 characters.
                    switch (name[49])
                    {
                        case 'd': return name == StringTable2.Lookup(-2076766922);
                        case 'f': return name == StringTable2.Lookup(-2076768599);
                        // Short-circuit ||: the comparisons stop at the first candidate that
                        // matches.
                        case 'm': return name == StringTable2.Lookup(-2076768534) || name == StringTable2.Lookup(-2076755669) || name == StringTable2.Lookup(-2076755596);
                        case 't': return name == StringTable2.Lookup(-2076768274) || name == StringTable2.Lookup(-2076768721) || name == StringTable2.Lookup(-2076768664);
                    }
                    // An unlisted character at the probed position breaks out to return false
                    // without any string comparison.
                    break;
                case 66:
                    switch (name[38])
                    {
                        // For 66-character names the probe is index 38, and only '8' or '9' there
                        // lead to a comparison.
                        case '8': return name == StringTable2.Lookup(-2076767554);
                        case '9': return name == StringTable2.Lookup(-2076755531);
                    }
                    break;
                case 55:
                    // Index 54 is the last character of a 55-character name, so these candidates
                    // are told apart by their final character.
                    switch (name[54])
                    {
                        case '1': return name == StringTable2.Lookup(-2076755864);
                        case '2': return name == StringTable2.Lookup(-2076755476) || name == StringTable2.Lookup(-2076755922);
                        case '3': return name == StringTable2.Lookup(-2076755022) || name == StringTable2.Lookup(-2076754948) || name == StringTable2.Lookup(-2076755394);
                        case '4': return name == StringTable2.Lookup(-2076755336) || name == StringTable2.Lookup(-2076755270);
                        case '5': return name == StringTable2.Lookup(-2076755798);
                        case '6': return name == StringTable2.Lookup(-2076755724) || name == StringTable2.Lookup(-2076755146) || name == StringTable2.Lookup(-2076755088);
                    }
                    break;
                case 54:
                    switch (name[49])
                    {
                        case 'g': return name == StringTable2.Lookup(-2076754681);
                        case 'l': return name == StringTable2.Lookup(-2076755260);
                        case 'v': return name == StringTable2.Lookup(-2076754622) || name == StringTable2.Lookup(-2076754547);
                    }
                    break;
                case 58:
                    // The probe here is also the final character, index 57 of 58.
                    switch (name[57])
                    {
                        case '1': return name == StringTable2.Lookup(-2076754047);
                        case '2': return name == StringTable2.Lookup(-2076754488) || name == StringTable2.Lookup(-2076754929);
                        case '3': return name == StringTable2.Lookup(-2076754803) || name == StringTable2.Lookup(-2076754740) || name == StringTable2.Lookup(-2076754173);
                        case '5': return name == StringTable2.Lookup(-2076754110);
                        case '7': return name == StringTable2.Lookup(-2076753984);
                        case '9': return name == StringTable2.Lookup(-2076754866);
                    }
                    break;
                case 57:
                    switch (name[56])
                    {
                        case '1': return name == StringTable2.Lookup(-2076754233) || name == StringTable2.Lookup(-2076757753) || name == StringTable2.Lookup(-2076767246);
                        case '2': return name == StringTable2.Lookup(-2076754425) || name == StringTable2.Lookup(-2076754361) || name == StringTable2.Lookup(-2076754297);
                        case '3': return name == StringTable2.Lookup(-2076757689);
                        case '5': return name == StringTable2.Lookup(-2076757625);
                    }
                    break;
                case 61:
                    switch (name[37])
                    {
                        case '0': return name == StringTable2.Lookup(-2076757900);
                        case '1': return name == StringTable2.Lookup(-2076757968);
                    }
                    break;
                case 59:
                    switch (name[49])
                    {
                        case 'h': return name == StringTable2.Lookup(-2076757848);
                        case 'r': return name == StringTable2.Lookup(-2076757778);
                    }
                    break;
                // Lengths 39, 72 and 67 each have a single candidate, so no character probe is
                // needed.
                case 39:
                    return name == StringTable2.Lookup(-2076766808);
                case 72:
                    return name == StringTable2.Lookup(-2076757561);
                case 67:
                    return name == StringTable2.Lookup(-2076757204);
            }
        }
        // Reached for any length without a case and after any inner break.
        return false;
    }

    /// <summary>
    /// Uses the same scheme as IsTypeOne with its own lengths, probe positions and candidates. A
    /// length shared with IsTypeOne, such as 55, can probe a different position: 49 here, 54 there.
    /// </summary>
    public static bool IsTypeTwo(string name)
    {
        name = StripFragment(name);
        if (name != null)
        {
            int length = name.Length;
            switch (length)
            {
                case 54:
                    // Index 37 is probed for 54-character names; only '0' or '1' there lead to a
                    // comparison.
                    switch (name[37])
                    {
                        case '0': return name == StringTable2.Lookup(-2076757443);
                        case '1': return name == StringTable2.Lookup(-2076757006);
                    }
                    break;
                case 55:
                    switch (name[49])
                    {
                        case 'c': return name == StringTable2.Lookup(-2076757384);
                        case 'h': return name == StringTable2.Lookup(-2076767620);
                    }
                    break;
                case 65:
                    // Index 55 of a 65-character name is probed; the match is case-sensitive, so
                    // 'A' and 'a' differ.
                    switch (name[55])
                    {
                        case 'A': return name == StringTable2.Lookup(-2076757318);
                        case 'C': return name == StringTable2.Lookup(-2076757262);
                        case 'r': return name == StringTable2.Lookup(-2076756694);
                    }
                    break;
                case 62:
                    switch (name[49])
                    {
                        case 'O': return name == StringTable2.Lookup(-2076767190);
                        case 'P': return name == StringTable2.Lookup(-2076756571);
                        case 'S': return name == StringTable2.Lookup(-2076756638);
                    }
                    break;
                case 58:
                    switch (name[57])
                    {
                        case '1': return name == StringTable2.Lookup(-2076756777);
                        case '2': return name == StringTable2.Lookup(-2076756202);
                        case '4': return name == StringTable2.Lookup(-2076756911);
                        case '6': return name == StringTable2.Lookup(-2076756848);
                    }
                    break;
                case 70:
                    // Lengths 70, 59 and 67 all probe index 38 and accept two characters each.
                    switch (name[38])
                    {
                        case '8': return name == StringTable2.Lookup(-2076756139);
                        case '9': return name == StringTable2.Lookup(-2076756096);
                    }
                    break;
                case 59:
                    switch (name[38])
                    {
                        case '5': return name == StringTable2.Lookup(-2076756431);
                        case '9': return name == StringTable2.Lookup(-2076755981);
                    }
                    break;
                case 67:
                    switch (name[38])
                    {
                        case '8': return name == StringTable2.Lookup(-2076756361);
                        case '9': return name == StringTable2.Lookup(-2076756307);
                    }
                    break;
                case 60:
                    switch (name[47])
                    {
                        case 'C': return name == StringTable2.Lookup(-2076759781);
                        case 'H': return name == StringTable2.Lookup(-2076759720);
                    }
                    break;
                // From here on each length has one candidate and goes straight to a full
                // comparison.
                case 56:
                    return name == StringTable2.Lookup(-2076757094);
                case 34:
                    return name == StringTable2.Lookup(-2076757029);
                case 64:
                    return name == StringTable2.Lookup(-2076756968);
                case 73:
                    return name == StringTable2.Lookup(-2076766726);
                case 63:
                    return name == StringTable2.Lookup(-2076759651);
                case 61:
                    return name == StringTable2.Lookup(-2076759593);
                case 57:
                    return name == StringTable2.Lookup(-2076760053);
            }
        }
        return false;
    }

    /// <summary>
    /// True when the name matches neither set. Each check strips the fragment itself: for example,
    /// "abc#x" becomes "abc", length 3 has no case in either switch, and the result is true.
    /// </summary>
    public static bool IsUnrecognized(string name)
    {
        return !IsTypeOne(name) && !IsTypeTwo(name);
    }

    /// <summary>
    /// Returns the text before the first '#'. The name must not be null, because IndexOf is called
    /// on it.
    /// </summary>
    private static string StripFragment(string name)
    {
        int index = name.IndexOf('#');
        // Only an index above 0 strips. A name starting with '#', such as "#abc", is kept whole,
        // and a name with no '#' (index -1) is returned unchanged.
        if (index > 0)
        {
            return name.Substring(0, index);
        }
        else
        {
            return name;
        }
    }
}
