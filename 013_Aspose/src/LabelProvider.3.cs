internal sealed partial class LabelProvider : ICharStringConverter
{
/// <summary>
/// Maps a string key d and an index v to one character. The key is narrowed first by its length,
/// then by the character at one fixed position chosen for that length, and only then compared in
/// full against StringTable.d entries. A full match returns the v-th character of that entry's list
/// through SelectChar. Any key that fails to match leaves the switches and goes to Classify. For
/// example, the entry in the length-20 'a' branch with v = 1 returns 'ָ'.
/// </summary>
public char ToChar( string d, int v )
{

    // A null key skips all lookups, because reading d.Length would throw, and is passed straight
    // to Classify at the end.
    if( d != null )
    {

        // Length is the first filter. Each case reads a position that exists in every key of that
        // length, so the inner switches cannot index past the end: length 8 reads index 4, length
        // 13 reads index 9 and length 22 reads index 0.
        switch( d.Length )
        {

            case 20:

                // The character at index 9 only preselects candidates. A length-20 string with a
                // matching character there but differing elsewhere still fails the equality test
                // and reaches Classify.
                switch( d[9] )
                {

                    case 'a':
                        // Once the full string equals the entry, the method returns whatever
                        // SelectChar yields, even '\0' for an out-of-range v. A matched key
                        // therefore never reaches Classify.
                        if( d == StringTable.d(2013274319)) return SelectChar( v, 'ך', 'ָ' );
                        break;

                    case 'h':
                        if( d == StringTable.d(2013290049)) return SelectChar( v, 'ّ', 'ً' );
                        break;

                    case 'i':
                        if( d == StringTable.d(2013284856)) return SelectChar( v, 'ﻧ', 'ﻬ' );
                        break;

                    case 'p':
                        if( d == StringTable.d(2013275868)) return SelectChar( v, 'ר', 'ֲ' );
                        break;

                    case 's':
                        if( d == StringTable.d(2013275820)) return SelectChar( v, 'ר', 'ֱ' );
                        break;

                }

            // This break leaves the length switch after a failed inner match, so control goes to
            // the Classify fallback rather than into the next length case.
            break;


            case 15:

                // The length-15 keys are split at index 5. The length-9 case below uses the same
                // index and the same branch letters with the same character pairs, apart from this
                // case's extra 'h' entries.
                switch( d[5] )
                {

                    case 'a':
                        if( d == StringTable.d(2013275412)) return SelectChar( v, 'ר', 'ַ' );
                        break;

                    case 'b':
                        if( d == StringTable.d(2013274900)) return SelectChar( v, 'ק', 'ֻ' );
                        break;

                    case 'e':
                        if( d == StringTable.d(2013275566)) return SelectChar( v, 'ר', 'ֶ' );
                        break;

                    case 'h':
                        if( d == StringTable.d(2013277802)) return SelectChar( v, 'ד', 'ֲ' );
                        // Three entries share 'h' at index 5, so they are tested one after
                        // another. The first exact match returns and the rest are not compared.
                        if( d == StringTable.d(2013275528)) return SelectChar( v, 'ר', 'ְ' );
                        if( d == StringTable.d(2013277752)) return SelectChar( v, 'ד', 'ֱ' );
                        break;

                    case 'i':
                        if( d == StringTable.d(2013275488)) return SelectChar( v, 'ר', 'ִ' );
                        break;

                    case 'm':
                        if( d == StringTable.d(2013274954)) return SelectChar( v, 'ק', 'ָ' );
                        break;

                    case 'o':
                        if( d == StringTable.d(2013275466)) return SelectChar( v, 'ר', 'ֹ' );
                        break;

                    case 's':
                        if( d == StringTable.d(2013275218)) return SelectChar( v, 'ר', 'ֵ' );
                        break;

                }

            break;


            case 14:

                // The length-14 branches give the same pairs as the length-8 branches at the same
                // index 4, plus an 'l' entry and two more 'h' entries.
                switch( d[4] )
                {

                    case 'a':
                        if( d == StringTable.d(2013274977)) return SelectChar( v, 'ק', 'ַ' );
                        break;

                    case 'e':
                        if( d == StringTable.d(2013275121)) return SelectChar( v, 'ק', 'ֶ' );
                        break;

                    // Three keys of length 14 have 'h' at index 4. Each is compared in order, and
                    // a key equal to none of them falls through to Classify.
                    case 'h':
                        if( d == StringTable.d(2013275101)) return SelectChar( v, 'ק', 'ְ' );
                        if( d == StringTable.d(2013275875)) return SelectChar( v, 'ר', 'ֲ' );
                        if( d == StringTable.d(2013275827)) return SelectChar( v, 'ר', 'ֱ' );
                        break;

                    case 'i':
                        if( d == StringTable.d(2013275321)) return SelectChar( v, 'ק', 'ִ' );
                        break;

                    case 'l':
                        if( d == StringTable.d(2013274322)) return SelectChar( v, 'ך', 'ָ' );
                        break;

                    case 'o':
                        if( d == StringTable.d(2013275269)) return SelectChar( v, 'ק', 'ֹ' );
                        break;

                    case 's':
                        if( d == StringTable.d(2013275065)) return SelectChar( v, 'ק', 'ֵ' );
                        break;

                }

            break;


            case 16:

                // The length-16 keys are split at index 6, like the length-10 keys below. Both
                // cases map the branch letters they share to the same pairs, while this case adds
                // the 'u' branch, more 'a' candidates and a three-character 'o' entry.
                switch( d[6] )
                {

                    case 'a':
                        if( d == StringTable.d(2013289829)) return SelectChar( v, 'ء', 'َ' );
                        if( d == StringTable.d(2013290163)) return SelectChar( v, 'ء', 'ُ' );
                        if( d == StringTable.d(2013277829)) return SelectChar( v, 'ד', 'ַ' );
                        break;

                    case 'b':
                        if( d == StringTable.d(2013275591)) return SelectChar( v, 'ר', 'ֻ' );
                        break;

                    case 'e':
                        if( d == StringTable.d(2013277465)) return SelectChar( v, 'ד', 'ֶ' );
                        break;

                    case 'h':
                        if( d == StringTable.d(2013277665)) return SelectChar( v, 'ד', 'ְ' );
                        break;

                    case 'i':
                        if( d == StringTable.d(2013277909)) return SelectChar( v, 'ד', 'ִ' );
                        break;

                    case 'm':
                        if( d == StringTable.d(2013275647)) return SelectChar( v, 'ר', 'ָ' );
                        break;

                    case 'o':
                        if( d == StringTable.d(2013274201)) return SelectChar( v, 'ל', 'ֹ' );
                        if( d == StringTable.d(2013277885)) return SelectChar( v, 'ד', 'ֹ' );
                        // This entry lists three characters, so v may be 0, 1 or 2. For example, v
                        // = 2 returns 'ּ' and v = 3 returns '\0'.
                        if( d == StringTable.d(2013274509)) return SelectChar( v, 'ל', 'ֹ', 'ּ' );
                        break;

                    case 's':
                        if( d == StringTable.d(2013277641)) return SelectChar( v, 'ד', 'ֵ' );
                        break;

                    case 'u':
                        if( d == StringTable.d(2013290397)) return SelectChar( v, 'ء', 'ْ' );
                        break;

                }

            break;


            case 9:

                switch( d[5] )
                {

                    case 'a':
                        if( d == StringTable.d(2013275428)) return SelectChar( v, 'ר', 'ַ' );
                        break;

                    case 'b':
                        if( d == StringTable.d(2013274916)) return SelectChar( v, 'ק', 'ֻ' );
                        break;

                    case 'e':
                        if( d == StringTable.d(2013275582)) return SelectChar( v, 'ר', 'ֶ' );
                        break;

                    case 'h':
                        if( d == StringTable.d(2013275544)) return SelectChar( v, 'ר', 'ְ' );
                        break;

                    case 'i':
                        if( d == StringTable.d(2013275504)) return SelectChar( v, 'ר', 'ִ' );
                        break;

                    case 'm':
                        if( d == StringTable.d(2013274970)) return SelectChar( v, 'ק', 'ָ' );
                        break;

                    case 'o':
                        if( d == StringTable.d(2013275482)) return SelectChar( v, 'ר', 'ֹ' );
                        break;

                    case 's':
                        if( d == StringTable.d(2013275234)) return SelectChar( v, 'ר', 'ֵ' );
                        break;

                }

            break;


            // Length 19 also uses index 5, but with different branch letters and results from the
            // length-15 and length-9 cases.
            case 19:

                switch( d[5] )
                {

                    case 'd':
                        if( d == StringTable.d(2013289946)) return SelectChar( v, 'ء', 'ٌ' );
                        break;

                    case 'f':
                        if( d == StringTable.d(2013289885)) return SelectChar( v, 'ء', 'ً' );
                        break;

                    case 'h':
                        // Four characters are listed, so indexes 0 through 3 are valid. For
                        // example, v = 3 returns 'ל'.
                        if( d == StringTable.d(2013284657)) return SelectChar( v, 'ر', 'ﻳ', 'ﺎ', 'ل' );
                        break;

                    case 'k':
                        if( d == StringTable.d(2013274270)) return SelectChar( v, 'ך', 'ְ' );
                        break;

                    case 'l':
                        if( d == StringTable.d(2013290004)) return SelectChar( v, 'ء', 'ِ' );
                        break;

                    case 't':
                        if( d == StringTable.d(2013275166)) return SelectChar( v, 'ק', 'ֲ' );
                        if( d == StringTable.d(2013275360)) return SelectChar( v, 'ק', 'ֱ' );
                        break;

                }

            break;


            case 8:

                switch( d[4] )
                {

                    case 'a':
                        if( d == StringTable.d(2013275006)) return SelectChar( v, 'ק', 'ַ' );
                        break;

                    case 'e':
                        if( d == StringTable.d(2013274894)) return SelectChar( v, 'ק', 'ֶ' );
                        break;

                    case 'h':
                        if( d == StringTable.d(2013275114)) return SelectChar( v, 'ק', 'ְ' );
                        break;

                    case 'i':
                        if( d == StringTable.d(2013275318)) return SelectChar( v, 'ק', 'ִ' );
                        break;

                    case 'o':
                        if( d == StringTable.d(2013275282)) return SelectChar( v, 'ק', 'ֹ' );
                        break;

                    case 's':
                        if( d == StringTable.d(2013275062)) return SelectChar( v, 'ק', 'ֵ' );
                        break;

                }

            break;


            case 22:

                // For length 22 the deciding position is the first character, index 0, instead of
                // one in the middle.
                switch( d[0] )
                {

                    case 'h':
                        if( d == StringTable.d(2013289804)) return SelectChar( v, 'ء', 'ٍ' );
                        break;

                    case 'l':
                        // This entry uses the same three-character list as one of the length-16
                        // 'o' entries, so both keys give the same result for every v.
                        if( d == StringTable.d(2013274212)) return SelectChar( v, 'ל', 'ֹ', 'ּ' );
                        break;

                    case 't':
                        if( d == StringTable.d(2013284400)) return SelectChar( v, 'ﭼ', 'ﻤ' );
                        break;

                }

            break;


            // The length-17 branches repeat the two pairs of the length-11 case, again split at
            // index 6.
            case 17:

                switch( d[6] )
                {

                    case 'a':
                        if( d == StringTable.d(2013277546)) return SelectChar( v, 'ד', 'ָ' );
                        break;

                    case 'u':
                        if( d == StringTable.d(2013277488)) return SelectChar( v, 'ד', 'ֻ' );
                        break;

                }

            break;


            case 10:

                switch( d[6] )
                {

                    case 'a':
                        if( d == StringTable.d(2013277844)) return SelectChar( v, 'ד', 'ַ' );
                        break;

                    case 'b':
                        if( d == StringTable.d(2013275606)) return SelectChar( v, 'ר', 'ֻ' );
                        break;

                    case 'e':
                        if( d == StringTable.d(2013277480)) return SelectChar( v, 'ד', 'ֶ' );
                        break;

                    case 'h':
                        if( d == StringTable.d(2013277680)) return SelectChar( v, 'ד', 'ְ' );
                        break;

                    case 'i':
                        if( d == StringTable.d(2013277924)) return SelectChar( v, 'ד', 'ִ' );
                        break;

                    case 'm':
                        if( d == StringTable.d(2013275406)) return SelectChar( v, 'ר', 'ָ' );
                        break;

                    case 'o':
                        if( d == StringTable.d(2013277900)) return SelectChar( v, 'ד', 'ֹ' );
                        if( d == StringTable.d(2013274524)) return SelectChar( v, 'ל', 'ֹ' );
                        break;

                    case 's':
                        if( d == StringTable.d(2013277656)) return SelectChar( v, 'ד', 'ֵ' );
                        break;

                }

            break;


            case 13:

                // Length-13 keys are told apart at index 9, which stays in range because 9 < 13.
                switch( d[9] )
                {

                    case 'a':
                        if( d == StringTable.d(2013275170)) return SelectChar( v, 'ק', 'ֲ' );
                        break;

                    case 'e':
                        if( d == StringTable.d(2013275380)) return SelectChar( v, 'ק', 'ֱ' );
                        break;

                    case 'h':
                        if( d == StringTable.d(2013274274)) return SelectChar( v, 'ך', 'ְ' );
                        break;

                }

            break;


            case 11:

                switch( d[6] )
                {

                    case 'a':
                        if( d == StringTable.d(2013277564)) return SelectChar( v, 'ד', 'ָ' );
                        break;

                    case 'u':
                        if( d == StringTable.d(2013277506)) return SelectChar( v, 'ד', 'ֻ' );
                        break;

                }

            break;


            case 21:

                // Index 10 separates the two length-21 candidates. Any other character there goes
                // straight to Classify.
                switch( d[10] )
                {

                    case 'p':
                        if( d == StringTable.d(2013277764)) return SelectChar( v, 'ד', 'ֲ' );
                        break;

                    case 's':
                        if( d == StringTable.d(2013277714)) return SelectChar( v, 'ד', 'ֱ' );
                        break;

                }

            break;


            case 24:

                switch( d[7] )
                {

                    case 'j':
                        // Here v = 0, 1 and 2 return 'ﻟ', 'ﻤ' and 'ﺠ'. The 'k' branch below
                        // differs only in its third character.
                        if( d == StringTable.d(2013284743)) return SelectChar( v, 'ﻟ', 'ﻤ', 'ﺠ' );
                        break;

                    case 'k':
                        if( d == StringTable.d(2013284454)) return SelectChar( v, 'ﻟ', 'ﻤ', 'ﺨ' );
                        break;

                }

            break;

        }

    }


    // Reached for a null key, for a length with no case, for a deciding character with no branch,
    // and for a key that passed the filters but equalled no entry. In every such case the key is
    // handed on unchanged and v is not used.
    return Classify( d );

}

/// <summary>
/// Returns the character at position index in the supplied list, or '\0' for any index outside it.
/// With two values, index 0 and 1 select a character, while -1 or 2 both give '\0'.
/// </summary>
private static char SelectChar( int index, params char[] values )
{
    // The lower-bound test is needed because v reaches here from ToChar unchecked, and a negative
    // index would throw IndexOutOfRangeException on the array.
    if( index >= 0 && index < values.Length )
    {
        return values[index];
    }

    // '\0' means no selection. ToChar returns it unchanged, so a caller whose key matched but
    // whose index did not gets '\0' rather than the Classify result.
    return '\0';
}
}
