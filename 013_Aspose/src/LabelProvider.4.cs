internal sealed partial class LabelProvider : ICharStringConverter
{
    /// <summary>
    /// Returns a small integer code for d by exact lookup, where a matched table string yields 2, 3
    /// or 4 depending on which string it is. The length switch and the single-character switch only
    /// narrow which table strings get compared, so any input reaches at most three string
    /// comparisons.
    /// </summary>
    public int Classify(string d)
    {
        // A null input skips the lookup entirely and goes straight to the code after the switch.
        // An empty string does too, because no case handles length 0.
        if (d != null)
        {
            var ar = d.Length;
            // switch by length, then by a distinguishing character
            switch (ar)
            {
                // Every probed index is below the length its case guarantees, from 0 of 22 up to
                // 10 of 21, so the character reads never go out of range.
                case 20:
                    // For a 20-character input whose tenth character is 'p', only the one string
                    // fetched for that branch is compared. A tenth character such as 'z' matches
                    // no case and falls out to the outer break without any comparison.
                    switch (d[9])
                    {
                        case 'a': if (d == StringTable.d(2013274319)) return 2; break;
                        case 'h': if (d == StringTable.d(2013290049)) return 2; break;
                        case 'i': if (d == StringTable.d(2013284856)) return 2; break;
                        case 'p': if (d == StringTable.d(2013275868)) return 2; break;
                        case 's': if (d == StringTable.d(2013275820)) return 2; break;
                    }

                    // Reaching this break means no table string matched, so control leaves the
                    // outer switch with no code chosen. Every other length case ends the same way.
                    break;
                case 15:
                    switch (d[5])
                    {
                        case 'a': if (d == StringTable.d(2013275412)) return 2; break;
                        case 'b': if (d == StringTable.d(2013274900)) return 2; break;
                        case 'e': if (d == StringTable.d(2013275566)) return 2; break;
                        // Three table strings share length 15 and an 'h' at index 5, so the
                        // character alone cannot separate them. Each is compared in turn until one
                        // is equal.
                        case 'h': if (d == StringTable.d(2013277802) || d == StringTable.d(2013275528) || d == StringTable.d(2013277752)) return 2; break;
                        case 'i': if (d == StringTable.d(2013275488)) return 2; break;
                        case 'm': if (d == StringTable.d(2013274954)) return 2; break;
                        case 'o': if (d == StringTable.d(2013275466)) return 2; break;
                        case 's': if (d == StringTable.d(2013275218)) return 2; break;
                    }

                    break;
                // Length 14 probes index 4 rather than 5, and like length 15 its 'h' branch holds
                // three candidates.
                case 14:
                    switch (d[4])
                    {
                        case 'a': if (d == StringTable.d(2013274977)) return 2; break;
                        case 'e': if (d == StringTable.d(2013275121)) return 2; break;
                        case 'h': if (d == StringTable.d(2013275101) || d == StringTable.d(2013275875) || d == StringTable.d(2013275827)) return 2; break;
                        case 'i': if (d == StringTable.d(2013275321)) return 2; break;
                        case 'l': if (d == StringTable.d(2013274322)) return 2; break;
                        case 'o': if (d == StringTable.d(2013275269)) return 2; break;
                        case 's': if (d == StringTable.d(2013275065)) return 2; break;
                    }

                    break;
                case 16:
                    switch (d[6])
                    {
                        case 'a': if (d == StringTable.d(2013289829) || d == StringTable.d(2013290163) || d == StringTable.d(2013277829)) return 2; break;
                        case 'b': if (d == StringTable.d(2013275591)) return 2; break;
                        case 'e': if (d == StringTable.d(2013277465)) return 2; break;
                        case 'h': if (d == StringTable.d(2013277665)) return 2; break;
                        case 'i': if (d == StringTable.d(2013277909)) return 2; break;
                        case 'm': if (d == StringTable.d(2013275647)) return 2; break;
                        // This is the only branch that can yield two different codes: the first
                        // two strings give 2 and the third gives 3. Here the equality tests decide
                        // the code, not the probed character.
                        case 'o':
                            if (d == StringTable.d(2013274201) || d == StringTable.d(2013277885)) return 2;
                            if (d == StringTable.d(2013274509)) return 3;
                            break;
                        case 's': if (d == StringTable.d(2013277641)) return 2; break;
                        case 'u': if (d == StringTable.d(2013290397)) return 2; break;
                    }

                    break;
                // Length 9 reuses the index-5 probe and the letter set of the length-15 case, but
                // each letter maps to its own table entry.
                case 9:
                    switch (d[5])
                    {
                        case 'a': if (d == StringTable.d(2013275428)) return 2; break;
                        case 'b': if (d == StringTable.d(2013274916)) return 2; break;
                        case 'e': if (d == StringTable.d(2013275582)) return 2; break;
                        case 'h': if (d == StringTable.d(2013275544)) return 2; break;
                        case 'i': if (d == StringTable.d(2013275504)) return 2; break;
                        case 'm': if (d == StringTable.d(2013274970)) return 2; break;
                        case 'o': if (d == StringTable.d(2013275482)) return 2; break;
                        case 's': if (d == StringTable.d(2013275234)) return 2; break;
                    }

                    break;
                // Nineteen-character inputs mix codes: the 'h' branch gives 4, while the 'd', 'f',
                // 'k', 'l' and 't' branches give 2.
                case 19:
                    switch (d[5])
                    {
                        case 'd': if (d == StringTable.d(2013289946)) return 2; break;
                        case 'f': if (d == StringTable.d(2013289885)) return 2; break;
                        // This is the only place that returns 4. A 19-character input with 'h' at
                        // index 5 must equal this one table string.
                        case 'h': if (d == StringTable.d(2013284657)) return 4; break;
                        case 'k': if (d == StringTable.d(2013274270)) return 2; break;
                        case 'l': if (d == StringTable.d(2013290004)) return 2; break;
                        case 't': if (d == StringTable.d(2013275166) || d == StringTable.d(2013275360)) return 2; break;
                    }

                    break;
                case 8:
                    switch (d[4])
                    {
                        case 'a': if (d == StringTable.d(2013275006)) return 2; break;
                        case 'e': if (d == StringTable.d(2013274894)) return 2; break;
                        case 'h': if (d == StringTable.d(2013275114)) return 2; break;
                        case 'i': if (d == StringTable.d(2013275318)) return 2; break;
                        case 'o': if (d == StringTable.d(2013275282)) return 2; break;
                        case 's': if (d == StringTable.d(2013275062)) return 2; break;
                    }

                    break;
                // Inputs of length 22 are told apart by their first character. Among them only the
                // 'l' entry yields 3, while the 'h' and 't' entries yield 2.
                case 22:
                    switch (d[0])
                    {
                        case 'h': if (d == StringTable.d(2013289804)) return 2; break;
                        case 'l': if (d == StringTable.d(2013274212)) return 3; break;
                        case 't': if (d == StringTable.d(2013284400)) return 2; break;
                    }

                    break;
                // Lengths 17 and 11 both probe index 6 and recognise only 'a' and 'u'. Any other
                // character there leaves the input unmatched.
                case 17:
                    switch (d[6])
                    {
                        case 'a': if (d == StringTable.d(2013277546)) return 2; break;
                        case 'u': if (d == StringTable.d(2013277488)) return 2; break;
                    }

                    break;
                // Length 10 probes index 6 with the same eight letters as length 16, and its 'o'
                // branch compares two strings, both giving 2.
                case 10:
                    switch (d[6])
                    {
                        case 'a': if (d == StringTable.d(2013277844)) return 2; break;
                        case 'b': if (d == StringTable.d(2013275606)) return 2; break;
                        case 'e': if (d == StringTable.d(2013277480)) return 2; break;
                        case 'h': if (d == StringTable.d(2013277680)) return 2; break;
                        case 'i': if (d == StringTable.d(2013277924)) return 2; break;
                        case 'm': if (d == StringTable.d(2013275406)) return 2; break;
                        case 'o': if (d == StringTable.d(2013277900) || d == StringTable.d(2013274524)) return 2; break;
                        case 's': if (d == StringTable.d(2013277656)) return 2; break;
                    }

                    break;
                // For 13 characters the probe sits at index 9, four places from the end, rather
                // than near the start as for most lengths.
                case 13:
                    switch (d[9])
                    {
                        case 'a': if (d == StringTable.d(2013275170)) return 2; break;
                        case 'e': if (d == StringTable.d(2013275380)) return 2; break;
                        case 'h': if (d == StringTable.d(2013274274)) return 2; break;
                    }

                    break;
                case 11:
                    switch (d[6])
                    {
                        case 'a': if (d == StringTable.d(2013277564)) return 2; break;
                        case 'u': if (d == StringTable.d(2013277506)) return 2; break;
                    }

                    break;
                case 21:
                    switch (d[10])
                    {
                        case 'p': if (d == StringTable.d(2013277764)) return 2; break;
                        case 's': if (d == StringTable.d(2013277714)) return 2; break;
                    }

                    break;
                // Both 24-character entries yield 3, chosen by the character at index 7. This is
                // the only length where every match gives 3.
                case 24:
                    switch (d[7])
                    {
                        case 'j': if (d == StringTable.d(2013284743)) return 3; break;
                        case 'k': if (d == StringTable.d(2013284454)) return 3; break;
                    }

                    break;
            }
        }

        if (Classify(d) != 0)
        {
            return 1;
        }

        return 0;
    }
}
