/*
 * Translates option text to values and back for many enum types, and handles space-separated lists
 * of booleans, integers and enum values plus an identifier that is either a number or a Guid. Each
 * enum type has a static NameCodeTable built once from a name array and a code array of equal
 * length, listed in matching order. Parse methods pass a per-type fallback code to GetCodeOr, and
 * format methods pass string.Empty to GetNameOr. Many tables reuse the same looked-up names but
 * give them different codes, so what a name means depends on the table that is asked. List methods
 * split on single spaces and join with single spaces.
 */
using System;
using System.Text;

/// <summary>
/// Converts option values to and from their text names.
/// </summary>
internal static class FlagSetConverter
{
    /// <summary>
    /// Names and codes are written in matching order, so any added name needs its code at the same
    /// position; here every code equals its position, 0 to 3, and the first name's code 0 is also
    /// ParseFlagSet01's fallback.
    /// </summary>
    private static readonly NameCodeTable mFlagSet01Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076766408), StringTable2.Lookup(-2076766412), StringTable2.Lookup(-2076766425), StringTable2.Lookup(-2076766377) },
        new int[] { 0, 1, 2, 3 });

    /// <summary>
    /// The codes are out of order: the first name gets 2, the second 0, the third 1, the fourth 4,
    /// the fifth 3 and the sixth 5. The fallback 2 in ParseFlagSet02 is the first name's code. All
    /// six names reappear in mFlagSet06Names under other codes, so the first name here is 2 but 3
    /// there.
    /// </summary>
    private static readonly NameCodeTable mFlagSet02Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076766339), StringTable2.Lookup(-2076766358), StringTable2.Lookup(-2076894775), StringTable2.Lookup(-2076766361), StringTable2.Lookup(-2076766308), StringTable2.Lookup(-2076766323) },
        new int[] { 2, 0, 1, 4, 3, 5 });

    /// <summary>
    /// Its two names also open mFileFormatNames, mFlagSet23Names and mFlagSet30Names. In those
    /// tables the second name gets 2 or 3 rather than 1, because other names sit between the two.
    /// </summary>
    private static readonly NameCodeTable mFlagSet03Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076873746), StringTable2.Lookup(-2076887458) },
        new int[] { 0, 1 });

    /// <summary>
    /// Ten names take codes 0 to 9 by position. The third name is reused as the first entry of
    /// mFlagSet17Names, where its code is 0 instead of 2.
    /// </summary>
    private static readonly NameCodeTable mFlagSet04Names = AttributeListFactory.CreateAttributeList(
        new string[]
        {
            StringTable2.Lookup(-2076766274), StringTable2.Lookup(-2076765155), StringTable2.Lookup(-2076766290), StringTable2.Lookup(-2076766246), StringTable2.Lookup(-2076766262),
            StringTable2.Lookup(-2076766213), StringTable2.Lookup(-2076766223), StringTable2.Lookup(-2076766226), StringTable2.Lookup(-2076766694), StringTable2.Lookup(-2076766703)
        },
        new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 });

    /// <summary>
    /// Thirteen names take codes 0 to 12. The eighth name, at code 7, is the key shared by many
    /// other tables, and 7 is also ParseFlagSet05's fallback. The third, fourth and last names come
    /// back in mFlagSet08Names renumbered 0, 1 and 2.
    /// </summary>
    private static readonly NameCodeTable mFlagSet05Names = AttributeListFactory.CreateAttributeList(
        new string[]
        {
            StringTable2.Lookup(-2076766712), StringTable2.Lookup(-2076766716), StringTable2.Lookup(-2076766678), StringTable2.Lookup(-2076766687), StringTable2.Lookup(-2076766625),
            StringTable2.Lookup(-2076766641), StringTable2.Lookup(-2076766598), StringTable2.Lookup(-2076936680), StringTable2.Lookup(-2076766614), StringTable2.Lookup(-2076766624),
            StringTable2.Lookup(-2076766573), StringTable2.Lookup(-2076766589), StringTable2.Lookup(-2076766536)
        },
        new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 });

    /// <summary>
    /// The codes run 0 to 9 by position, which gives six shared names other codes than
    /// mFlagSet02Names gives them. For example, the fourth name here is 3 but it is the first name
    /// there, with code 2.
    /// </summary>
    private static readonly NameCodeTable mFlagSet06Names = AttributeListFactory.CreateAttributeList(
        new string[]
        {
            StringTable2.Lookup(-2076936327), StringTable2.Lookup(-2076766358), StringTable2.Lookup(-2076894775), StringTable2.Lookup(-2076766339), StringTable2.Lookup(-2076766539),
            StringTable2.Lookup(-2076766553), StringTable2.Lookup(-2076766511), StringTable2.Lookup(-2076766308), StringTable2.Lookup(-2076766361), StringTable2.Lookup(-2076766323)
        },
        new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 });

    /// <summary>
    /// The codes are 1, 2, 3, 0, so the last name, the widely shared key, gets 0. ParseFlagSet07
    /// also falls back to 0, so unmatched text reads the same as that last name. Its first three
    /// names reappear in mFlagSet16Names as 0, 2 and 4.
    /// </summary>
    private static readonly NameCodeTable mFillStyleNames = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076766514), StringTable2.Lookup(-2076766524), StringTable2.Lookup(-2076766478), StringTable2.Lookup(-2076936680) },
        new int[] { 1, 2, 3, 0 });

    /// <summary>
    /// Three names taken from mFlagSet05Names are renumbered 0 to 2 here. The fallback 2 in
    /// ParseFlagSet08 is the third name's code.
    /// </summary>
    private static readonly NameCodeTable mFlagSet08Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076766678), StringTable2.Lookup(-2076766687), StringTable2.Lookup(-2076766536) },
        new int[] { 0, 1, 2 });

    /// <summary>
    /// The second name here is also the seventh name of mFlagSet06Names, where its code is 6.
    /// </summary>
    private static readonly NameCodeTable mFlagSet09Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076766511), StringTable2.Lookup(-2076766488) },
        new int[] { 0, 1 });

    /// <summary>
    /// The codes 2, 4, 0, 1, 3 mean, for example, that the first name parses to 2 and the third to
    /// 0. The fifth name's code 3 is also the fallback in ParseFlagSet10.
    /// </summary>
    private static readonly NameCodeTable mFlagSet10Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076766490), StringTable2.Lookup(-2076770029), StringTable2.Lookup(-2076887522), StringTable2.Lookup(-2076887506), StringTable2.Lookup(-2076770040) },
        new int[] { 2, 4, 0, 1, 3 });

    /// <summary>
    /// The codes are 2, 0, 1, so the second name, the widely shared key, is 0. The fallback 1 used
    /// by ParseFlagSet11 is the third name's code.
    /// </summary>
    private static readonly NameCodeTable mFlagSet11Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076770042), StringTable2.Lookup(-2076936680), StringTable2.Lookup(-2076887574) },
        new int[] { 2, 0, 1 });

    /// <summary>
    /// The codes are reversed, 2, 1, 0, so the last name, the widely shared key, is 0, which
    /// matches the fallback in ParseFlagSet12. The first name also leads mFlagSet19Names and
    /// others, where its code is 0 instead of 2.
    /// </summary>
    private static readonly NameCodeTable mChoiceSetTenNames = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076769999), StringTable2.Lookup(-2076770001), StringTable2.Lookup(-2076936680) },
        new int[] { 2, 1, 0 });

    /// <summary>
    /// The second name's code 1 is the fallback in ParseFlagSet13.
    /// </summary>
    private static readonly NameCodeTable mFlagSet13Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076770011), StringTable2.Lookup(-2076936405) },
        new int[] { 0, 1 });

    private static readonly NameCodeTable mFlagSet14Names = AttributeListFactory.CreateAttributeList(
        new string[]
        {
            StringTable2.Lookup(-2076769967), StringTable2.Lookup(-2076769969), StringTable2.Lookup(-2076769925), StringTable2.Lookup(-2076769932),
            StringTable2.Lookup(-2076769950), StringTable2.Lookup(-2076769892), StringTable2.Lookup(-2076769905), StringTable2.Lookup(-2076725846)
        },
        new int[] { 0, 1, 2, 3, 4, 5, 6, 7 });

    /// <summary>
    /// The codes are 1 to 7, then 0, 8, 9: the eighth name, the widely shared key, gets 0, and the
    /// seventh gets 7. The fallback 0 in ParseFlagSet15 therefore equals that eighth name's code.
    /// </summary>
    private static readonly NameCodeTable mFlagSet15Names = AttributeListFactory.CreateAttributeList(
        new string[]
        {
            StringTable2.Lookup(-2076769862), StringTable2.Lookup(-2076769868), StringTable2.Lookup(-2076769882), StringTable2.Lookup(-2076769835), StringTable2.Lookup(-2076769855),
            StringTable2.Lookup(-2076849706), StringTable2.Lookup(-2076769796), StringTable2.Lookup(-2076936680), StringTable2.Lookup(-2076769821), StringTable2.Lookup(-2076770276)
        },
        new int[] { 1, 2, 3, 4, 5, 6, 7, 0, 8, 9 });

    /// <summary>
    /// The codes run 0 to 5 by position. The first, third and fifth names are the first three names
    /// of mFillStyleNames, which gives them 1, 2, 3 where this table gives 0, 2, 4.
    /// </summary>
    private static readonly NameCodeTable mFlagSet16Names = AttributeListFactory.CreateAttributeList(
        new string[]
        {
            StringTable2.Lookup(-2076766514), StringTable2.Lookup(-2076770304), StringTable2.Lookup(-2076766524),
            StringTable2.Lookup(-2076909467), StringTable2.Lookup(-2076766478), StringTable2.Lookup(-2076770241)
        },
        new int[] { 0, 1, 2, 3, 4, 5 });

    /// <summary>
    /// The third name's code 2 is the fallback in ParseFlagSet17.
    /// </summary>
    private static readonly NameCodeTable mFlagSet17Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076766290), StringTable2.Lookup(-2076718036), StringTable2.Lookup(-2076940222) },
        new int[] { 0, 1, 2 });

    /// <summary>
    /// The codes are swapped: the first name is 1 and the second is 0. ParseFlagSet18 falls back to
    /// 1, the same value as the first name.
    /// </summary>
    private static readonly NameCodeTable mCipherKindNames = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076770251), StringTable2.Lookup(-2076770260) },
        new int[] { 1, 0 });

    /// <summary>
    /// These same three names reappear in mFlagSet28Names in another order, so each name's code
    /// depends on the table.
    /// </summary>
    private static readonly NameCodeTable mFlagSet19Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076769999), StringTable2.Lookup(-2076887522), StringTable2.Lookup(-2076887506) },
        new int[] { 0, 1, 2 });

    /// <summary>
    /// The middle name is shared with mFlagSet23Names and mFlagSet30Names. Unmatched text in
    /// ParseFlagSet20 gives 0, the first name's code.
    /// </summary>
    private static readonly NameCodeTable mFileFormatNames = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076873746), StringTable2.Lookup(-2076770214), StringTable2.Lookup(-2076887458) },
        new int[] { 0, 1, 2 });

    /// <summary>
    /// Both names reappear first in mFlagSet33Names with the same codes, 0 and 1.
    /// </summary>
    private static readonly NameCodeTable mFlagSet21Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076770224), StringTable2.Lookup(-2076770225) },
        new int[] { 0, 1 });

    /// <summary>
    /// The widely shared key sits third with code 2, which is also the fallback in ParseFlagSet22.
    /// </summary>
    private static readonly NameCodeTable mFlagSet22Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076769999), StringTable2.Lookup(-2076887522), StringTable2.Lookup(-2076936680), StringTable2.Lookup(-2076887506) },
        new int[] { 0, 1, 2, 3 });

    /// <summary>
    /// The same three names as mFileFormatNames appear here, but the shared key inserted at code 2
    /// pushes the last name from 2 to 3.
    /// </summary>
    private static readonly NameCodeTable mFlagSet23Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076873746), StringTable2.Lookup(-2076770214), StringTable2.Lookup(-2076936680), StringTable2.Lookup(-2076887458) },
        new int[] { 0, 1, 2, 3 });

    private static readonly NameCodeTable mFlagSet24Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076770234), StringTable2.Lookup(-2076770180), StringTable2.Lookup(-2076770193) },
        new int[] { 0, 1, 2 });

    private static readonly NameCodeTable mFlagSet25Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076769999), StringTable2.Lookup(-2076767933) },
        new int[] { 0, 1 });

    private static readonly NameCodeTable mFlagSet26Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076770149), StringTable2.Lookup(-2076770154) },
        new int[] { 0, 1 });

    /// <summary>
    /// The codes are 0, 2, 1, so the second name is 2 and the third is 1. The fallback 2 in
    /// ParseFlagSet27 is the second name's code.
    /// </summary>
    private static readonly NameCodeTable mFlagSet27Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076936680), StringTable2.Lookup(-2076770176), StringTable2.Lookup(-2076770114) },
        new int[] { 0, 2, 1 });

    /// <summary>
    /// These are the same three names as mFlagSet19Names, reordered: the first name here is 0 but 1
    /// there, and the second name is 1 here but 0 there.
    /// </summary>
    private static readonly NameCodeTable mFlagSet28Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076887522), StringTable2.Lookup(-2076769999), StringTable2.Lookup(-2076887506) },
        new int[] { 0, 1, 2 });

    private static readonly NameCodeTable mFlagSet29Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076769999), StringTable2.Lookup(-2076936680) },
        new int[] { 0, 1 });

    /// <summary>
    /// The name and code arrays are the same as mFileFormatNames, but ParseFlagSet30 falls back to
    /// 1 where ParseFlagSet20 falls back to 0.
    /// </summary>
    private static readonly NameCodeTable mFlagSet30Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076873746), StringTable2.Lookup(-2076770214), StringTable2.Lookup(-2076887458) },
        new int[] { 0, 1, 2 });

    private static readonly NameCodeTable mFlagSet31Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076725917), StringTable2.Lookup(-2076770133) },
        new int[] { 0, 1 });

    /// <summary>
    /// There are 64 names, and each code from 0 to 63 appears once. Only the first 32 codes are
    /// shuffled: the fourth name is 5, the sixth is 2, the thirteenth is 8 and the twenty-sixth is
    /// 22. From the thirty-third name on, every code equals its position.
    /// </summary>
    private static readonly NameCodeTable mOpCodeNames = AttributeListFactory.CreateAttributeList(
        new string[]
        {
            StringTable2.Lookup(-2076936680), StringTable2.Lookup(-2076770144), StringTable2.Lookup(-2076770095), StringTable2.Lookup(-2076770109),
            StringTable2.Lookup(-2076770052), StringTable2.Lookup(-2076873746), StringTable2.Lookup(-2076770065), StringTable2.Lookup(-2076769509),
            StringTable2.Lookup(-2076769520), StringTable2.Lookup(-2076769523), StringTable2.Lookup(-2076769473), StringTable2.Lookup(-2076769484),
            StringTable2.Lookup(-2076769498), StringTable2.Lookup(-2076769449), StringTable2.Lookup(-2076769460), StringTable2.Lookup(-2076769410),
            StringTable2.Lookup(-2076887050), StringTable2.Lookup(-2076769431), StringTable2.Lookup(-2076769434), StringTable2.Lookup(-2076887522),
            StringTable2.Lookup(-2076769389), StringTable2.Lookup(-2076769393), StringTable2.Lookup(-2076887506), StringTable2.Lookup(-2076769404),
            StringTable2.Lookup(-2076769360), StringTable2.Lookup(-2076769363), StringTable2.Lookup(-2076769316), StringTable2.Lookup(-2076769344),
            StringTable2.Lookup(-2076769296), StringTable2.Lookup(-2076769300), StringTable2.Lookup(-2076766694), StringTable2.Lookup(-2076769763),
            StringTable2.Lookup(-2076887458), StringTable2.Lookup(-2076769779), StringTable2.Lookup(-2076769735), StringTable2.Lookup(-2076769738),
            StringTable2.Lookup(-2076769758), StringTable2.Lookup(-2076769698), StringTable2.Lookup(-2076769718), StringTable2.Lookup(-2076769722),
            StringTable2.Lookup(-2076769678), StringTable2.Lookup(-2076769682), StringTable2.Lookup(-2076769638), StringTable2.Lookup(-2076769642),
            StringTable2.Lookup(-2076769662), StringTable2.Lookup(-2076769602), StringTable2.Lookup(-2076769622), StringTable2.Lookup(-2076769626),
            StringTable2.Lookup(-2076769582), StringTable2.Lookup(-2076769586), StringTable2.Lookup(-2076769542), StringTable2.Lookup(-2076769546),
            StringTable2.Lookup(-2076769566), StringTable2.Lookup(-2076768994), StringTable2.Lookup(-2076769014), StringTable2.Lookup(-2076769018),
            StringTable2.Lookup(-2076768974), StringTable2.Lookup(-2076768978), StringTable2.Lookup(-2076768934), StringTable2.Lookup(-2076768938),
            StringTable2.Lookup(-2076768958), StringTable2.Lookup(-2076887482), StringTable2.Lookup(-2076768898), StringTable2.Lookup(-2076768917)
        },
        new int[]
        {
            0, 1, 3, 5, 4, 2, 6, 7, 9, 10, 11, 12, 8, 13, 14, 15,
            16, 17, 18, 19, 20, 21, 24, 25, 26, 22, 23, 27, 29, 28, 30, 31,
            32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47,
            48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61, 62, 63
        });

    /// <summary>
    /// The first two names and their codes match mFlagSet21Names. A third name adds code 2, and
    /// ParseFlagSet33 falls back to 1.
    /// </summary>
    private static readonly NameCodeTable mFlagSet33Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076770224), StringTable2.Lookup(-2076770225), StringTable2.Lookup(-2076768928) },
        new int[] { 0, 1, 2 });

    private static readonly NameCodeTable mFlagSet34Names = AttributeListFactory.CreateAttributeList(
        new string[]
        {
            StringTable2.Lookup(-2076768867), StringTable2.Lookup(-2076768886), StringTable2.Lookup(-2076764442), StringTable2.Lookup(-2076767971),
            StringTable2.Lookup(-2076769999), StringTable2.Lookup(-2076768889), StringTable2.Lookup(-2076768836), StringTable2.Lookup(-2076768855),
            StringTable2.Lookup(-2076768860), StringTable2.Lookup(-2076764432), StringTable2.Lookup(-2076764433)
        },
        new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 });

    /// <summary>
    /// The second name is the first name of mFlagSet34Names, which gives it 0 where this table
    /// gives 1.
    /// </summary>
    private static readonly NameCodeTable mFlagSet35Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076768815), StringTable2.Lookup(-2076768867), StringTable2.Lookup(-2076768817) },
        new int[] { 0, 1, 2 });

    /// <summary>
    /// The fourth name's code 3 is the fallback in ParseFlagSet36.
    /// </summary>
    private static readonly NameCodeTable mFlagSet36Names = AttributeListFactory.CreateAttributeList(
        new string[] { StringTable2.Lookup(-2076768773), StringTable2.Lookup(-2076768784), StringTable2.Lookup(-2076768788), StringTable2.Lookup(-2076769252) },
        new int[] { 0, 1, 2, 3 });

    #region Bool Array
    /// <summary>
    /// Returns one bool for each space-separated token, in order. Split keeps empty tokens, so "a
    /// b" with two spaces gives three entries and the middle one is an empty string passed to
    /// IsTruthy. A null s throws NullReferenceException.
    /// </summary>
    internal static bool[] ParseBoolList(string s)
    {
        string[] strArray = s.Split(' ');
        bool[] boolArray = new bool[strArray.Length];
        for (int i = 0; i < strArray.Length; i++)
        {
            boolArray[i] = XmlReaderWrapper.IsTruthy(strArray[i]);
        }

        return boolArray;
    }

    /// <summary>
    /// Writes one of two looked-up texts for each value. The value order is kept and an empty array
    /// gives an empty string.
    /// </summary>
    internal static string FormatBoolList(bool[] arr)
    {
        StringBuilder st = new StringBuilder();
        foreach (bool val in arr)
        {
            st.Append(val ? StringTable2.Lookup(-2076897078) : StringTable2.Lookup(-2076897058));
            st.Append(' ');
        }

        // Trim removes the space added after the last value. It would also strip any whitespace at
        // the outer ends of the looked-up texts.
        return st.ToString().Trim();
    }
    #endregion

    #region Int Array
    /// <summary>
    /// Each token goes to NumberFormatter3.IntParse, so "1 2 3" gives {1, 2, 3}. Empty tokens from
    /// doubled or edge spaces are passed as well.
    /// </summary>
    internal static int[] ParseIntList(string s)
    {
        string[] strArray = s.Split(' ');
        int[] intArray = new int[strArray.Length];
        for (int i = 0; i < strArray.Length; i++)
        {
            intArray[i] = NumberFormatter3.IntParse(strArray[i]);
        }

        return intArray;
    }

    internal static string FormatIntList(int[] arr)
    {
        StringBuilder st = new StringBuilder();
        foreach (int val in arr)
        {
            st.Append(val);
            st.Append(' ');
        }

        // For {1, 22, 3} the builder holds "1 22 3 " and Trim returns "1 22 3".
        return st.ToString().Trim();
    }
    #endregion

    #region Identifier
    /// <summary>
    /// Converts a string to an identifier.
    /// </summary>
    internal static Identifier ParseIdentifier(string s)
    {
        // Text rejected by StringHelper.IsValid yields null instead of an exception.
        if (!StringHelper.IsValid(s))
        {
            return null;
        }

        int number = NumberFormatter3.Int32TryParse(s);
        // int.MinValue is the value this code reads as a failed integer parse, so the text then
        // goes to the Guid constructor, which throws FormatException for text that has no Guid
        // layout.
        if (number == int.MinValue)
        {
            return new GuidIdentifier(new Guid(s));
        }

        // For example, "42" becomes NumericIdentifier(42).
        return new NumericIdentifier(number);
    }

    /// <summary>
    /// A numeric identifier is written through its ToString. A Guid identifier is upper-cased and
    /// wrapped between two looked-up strings. Null or any other subtype yields string.Empty.
    /// </summary>
    internal static string FormatIdentifier(Identifier s)
    {
        if ((object)s is NumericIdentifier numericIdentifier)
        {
            return numericIdentifier.ToString();
        }

        if ((object)s is GuidIdentifier guidIdentifier)
        {
            return StringTable2.Lookup(-2076718641) + guidIdentifier.ToString().ToUpper() + StringTable2.Lookup(-2076769271);
        }

        return string.Empty;
    }
    #endregion

    #region Enum
    internal static FlagSet01 ParseFlagSet01(string s)
    {
        return (FlagSet01)mFlagSet01Names.GetCodeOr(s, 0);
    }

    /// <summary>
    /// A value with no entry in the table, such as (FlagSet01)9, formats as an empty string.
    /// </summary>
    internal static string FormatFlagSet01(FlagSet01 e)
    {
        return mFlagSet01Names.GetNameOr((int)e, string.Empty);
    }

    internal static FlagSet02 ParseFlagSet02(string s)
    {
        // Unmatched text yields 2, the same value as the first listed name.
        return (FlagSet02)mFlagSet02Names.GetCodeOr(s, 2);
    }

    internal static string FormatFlagSet02(FlagSet02 e)
    {
        return mFlagSet02Names.GetNameOr((int)e, string.Empty);
    }

    internal static FlagSet03 ParseFlagSet03(string s)
    {
        return (FlagSet03)mFlagSet03Names.GetCodeOr(s, 0);
    }

    internal static string FormatFlagSet03(FlagSet03 e)
    {
        return mFlagSet03Names.GetNameOr((int)e, string.Empty);
    }

    internal static FlagSet04 ParseFlagSet04(string s)
    {
        return (FlagSet04)mFlagSet04Names.GetCodeOr(s, 0);
    }

    internal static string FormatFlagSet04(FlagSet04 e)
    {
        return mFlagSet04Names.GetNameOr((int)e, string.Empty);
    }

    internal static FlagSet05 ParseFlagSet05(string s)
    {
        // Unmatched text yields 7, the code of the eighth name.
        return (FlagSet05)mFlagSet05Names.GetCodeOr(s, 7);
    }

    internal static string FormatFlagSet05(FlagSet05 e)
    {
        return mFlagSet05Names.GetNameOr((int)e, string.Empty);
    }

    /// <summary>
    /// Each token is parsed with ParseFlagSet05, so unknown or empty tokens become 7 instead of
    /// raising an error.
    /// </summary>
    internal static FlagSet05[] ParseFlagSetList05(string s)
    {
        string[] strArray = s.Split(' ');
        var values = new FlagSet05[strArray.Length];
        for (int i = 0; i < strArray.Length; i++)
        {
            values[i] = ParseFlagSet05(strArray[i]);
        }

        return values;
    }

    /// <summary>
    /// A value with no name adds an empty string. {0, 99, 1} therefore gives two names with a
    /// double space between them, because Trim only cleans the ends.
    /// </summary>
    internal static string FormatFlagSetList05(FlagSet05[] e)
    {
        StringBuilder st = new StringBuilder();
        foreach (var val in e)
        {
            st.Append(FormatFlagSet05(val));
            st.Append(' ');
        }

        return st.ToString().Trim();
    }

    internal static FlagSet06 ParseFlagSet06(string s)
    {
        return (FlagSet06)mFlagSet06Names.GetCodeOr(s, 0);
    }

    internal static string FormatFlagSet06(FlagSet06 e)
    {
        return mFlagSet06Names.GetNameOr((int)e, string.Empty);
    }

    internal static FlagSet06[] ParseFlagSetList06(string s)
    {
        string[] strArray = s.Split(' ');
        var values = new FlagSet06[strArray.Length];
        for (int i = 0; i < strArray.Length; i++)
        {
            values[i] = ParseFlagSet06(strArray[i]);
        }

        return values;
    }

    internal static string FormatFlagSetList06(FlagSet06[] e)
    {
        StringBuilder st = new StringBuilder();
        foreach (var val in e)
        {
            st.Append(FormatFlagSet06(val));
            st.Append(' ');
        }

        return st.ToString().Trim();
    }

    /// <summary>
    /// Although the method is numbered 07, it returns FillStyle2 from mFillStyleNames. Unmatched
    /// text gives 0, the code of the last name.
    /// </summary>
    internal static FillStyle2 ParseFlagSet07(string s)
    {
        return (FillStyle2)mFillStyleNames.GetCodeOr(s, 0);
    }

    internal static string FormatFlagSet07(FillStyle2 e)
    {
        return mFillStyleNames.GetNameOr((int)e, string.Empty);
    }

    internal static FlagSet08 ParseFlagSet08(string s)
    {
        return (FlagSet08)mFlagSet08Names.GetCodeOr(s, 2);
    }

    internal static string FormatFlagSet08(FlagSet08 e)
    {
        return mFlagSet08Names.GetNameOr((int)e, string.Empty);
    }

    internal static FlagSet09 ParseFlagSet09(string s)
    {
        return (FlagSet09)mFlagSet09Names.GetCodeOr(s, 0);
    }

    internal static string FormatFlagSet09(FlagSet09 e)
    {
        return mFlagSet09Names.GetNameOr((int)e, string.Empty);
    }

    internal static bool HasFlagSet09(string s)
    {
        // GetCode is called without a fallback, and IsMissing tests its result. This is the only
        // way to tell an unknown text from the first name, because ParseFlagSet09 returns 0 for
        // both.
        return !NameCodeTable.IsMissing(mFlagSet09Names.GetCode(s));
    }

    internal static FlagSet10 ParseFlagSet10(string s)
    {
        // Unmatched text yields 3, the code of the fifth name.
        return (FlagSet10)mFlagSet10Names.GetCodeOr(s, 3);
    }

    internal static string FormatFlagSet10(FlagSet10 e)
    {
        return mFlagSet10Names.GetNameOr((int)e, string.Empty);
    }

    internal static bool HasFlagSet10(string s)
    {
        return !NameCodeTable.IsMissing(mFlagSet10Names.GetCode(s));
    }

    internal static FlagSet11 ParseFlagSet11(string s)
    {
        // Unmatched text yields 1, the code of the third name.
        return (FlagSet11)mFlagSet11Names.GetCodeOr(s, 1);
    }

    internal static string FormatFlagSet11(FlagSet11 e)
    {
        return mFlagSet11Names.GetNameOr((int)e, string.Empty);
    }

    internal static bool HasFlagSet11(string s)
    {
        return !NameCodeTable.IsMissing(mFlagSet11Names.GetCode(s));
    }

    internal static ChoiceSetTen ParseFlagSet12(string s)
    {
        // Unmatched text yields 0, the code of the last name.
        return (ChoiceSetTen)mChoiceSetTenNames.GetCodeOr(s, 0);
    }

    internal static string FormatFlagSet12(ChoiceSetTen e)
    {
        return mChoiceSetTenNames.GetNameOr((int)e, string.Empty);
    }

    internal static bool HasFlagSet12(string s)
    {
        return !NameCodeTable.IsMissing(mChoiceSetTenNames.GetCode(s));
    }

    internal static FlagSet13 ParseFlagSet13(string s)
    {
        return (FlagSet13)mFlagSet13Names.GetCodeOr(s, 1);
    }

    internal static string FormatFlagSet13(FlagSet13 e)
    {
        return mFlagSet13Names.GetNameOr((int)e, string.Empty);
    }

    internal static bool HasFlagSet13(string s)
    {
        return !NameCodeTable.IsMissing(mFlagSet13Names.GetCode(s));
    }

    internal static FlagSet14 ParseFlagSet14(string s)
    {
        return (FlagSet14)mFlagSet14Names.GetCodeOr(s, 0);
    }

    internal static string FormatFlagSet14(FlagSet14 e)
    {
        return mFlagSet14Names.GetNameOr((int)e, string.Empty);
    }

    internal static FlagSet15 ParseFlagSet15(string s)
    {
        // Unmatched text yields 0, the code of the eighth name.
        return (FlagSet15)mFlagSet15Names.GetCodeOr(s, 0);
    }

    internal static string FormatFlagSet15(FlagSet15 e)
    {
        return mFlagSet15Names.GetNameOr((int)e, string.Empty);
    }

    internal static FlagSet16 ParseFlagSet16(string s)
    {
        return (FlagSet16)mFlagSet16Names.GetCodeOr(s, 0);
    }

    internal static string FormatFlagSet16(FlagSet16 e)
    {
        return mFlagSet16Names.GetNameOr((int)e, string.Empty);
    }

    internal static FlagSet17 ParseFlagSet17(string s)
    {
        return (FlagSet17)mFlagSet17Names.GetCodeOr(s, 2);
    }

    internal static string FormatFlagSet17(FlagSet17 e)
    {
        return mFlagSet17Names.GetNameOr((int)e, string.Empty);
    }

    internal static CipherKind ParseFlagSet18(string s)
    {
        // Unmatched text yields 1, the same value as the first name.
        return (CipherKind)mCipherKindNames.GetCodeOr(s, 1);
    }

    internal static string FormatFlagSet18(CipherKind e)
    {
        return mCipherKindNames.GetNameOr((int)e, string.Empty);
    }

    internal static FlagSet19 ParseFlagSet19(string s)
    {
        return (FlagSet19)mFlagSet19Names.GetCodeOr(s, 0);
    }

    internal static string FormatFlagSet19(FlagSet19 e)
    {
        return mFlagSet19Names.GetNameOr((int)e, string.Empty);
    }

    internal static FileFormat ParseFlagSet20(string s)
    {
        return (FileFormat)mFileFormatNames.GetCodeOr(s, 0);
    }

    internal static string FormatFlagSet20(FileFormat e)
    {
        return mFileFormatNames.GetNameOr((int)e, string.Empty);
    }

    internal static FlagSet21 ParseFlagSet21(string s)
    {
        return (FlagSet21)mFlagSet21Names.GetCodeOr(s, 0);
    }

    internal static string FormatFlagSet21(FlagSet21 e)
    {
        return mFlagSet21Names.GetNameOr((int)e, string.Empty);
    }

    internal static FlagSet22 ParseFlagSet22(string s)
    {
        return (FlagSet22)mFlagSet22Names.GetCodeOr(s, 2);
    }

    internal static string FormatFlagSet22(FlagSet22 e)
    {
        return mFlagSet22Names.GetNameOr((int)e, string.Empty);
    }

    /// <summary>
    /// Converts string to enum.
    /// </summary>
    public static FlagSet23 ParseFlagSet23(string s)
    {
        return (FlagSet23)mFlagSet23Names.GetCodeOr(s, 2);
    }

    internal static string FormatFlagSet23(FlagSet23 e)
    {
        return mFlagSet23Names.GetNameOr((int)e, string.Empty);
    }

    internal static FlagSet24 ParseFlagSet24(string s)
    {
        return (FlagSet24)mFlagSet24Names.GetCodeOr(s, 1);
    }

    internal static FlagSet25 ParseFlagSet25(string s)
    {
        return (FlagSet25)mFlagSet25Names.GetCodeOr(s, 1);
    }

    internal static FlagSet26 ParseFlagSet26(string s)
    {
        return (FlagSet26)mFlagSet26Names.GetCodeOr(s, 1);
    }

    internal static FlagSet27 ParseFlagSet27(string s)
    {
        return (FlagSet27)mFlagSet27Names.GetCodeOr(s, 2);
    }

    internal static FlagSet28 ParseFlagSet28(string s)
    {
        // The fallback 1 is the code of the second name, which is the first name of
        // mFlagSet19Names and is 0 there.
        return (FlagSet28)mFlagSet28Names.GetCodeOr(s, 1);
    }

    internal static FlagSet29 ParseFlagSet29(string s)
    {
        return (FlagSet29)mFlagSet29Names.GetCodeOr(s, 1);
    }

    internal static FlagSet30 ParseFlagSet30(string s)
    {
        // These tables match those of ParseFlagSet20, but here unmatched text gives 1 instead of
        // 0.
        return (FlagSet30)mFlagSet30Names.GetCodeOr(s, 1);
    }

    internal static FlagSet31 ParseFlagSet31(string s)
    {
        return (FlagSet31)mFlagSet31Names.GetCodeOr(s, 0);
    }

    internal static OpCode3 ParseFlagSet32(string s)
    {
        // Unmatched text yields 0, the code of the first name.
        return (OpCode3)mOpCodeNames.GetCodeOr(s, 0);
    }

    internal static string FormatFlagSet32(OpCode3 e)
    {
        return mOpCodeNames.GetNameOr((int)e, string.Empty);
    }

    internal static FlagSet33 ParseFlagSet33(string s)
    {
        return (FlagSet33)mFlagSet33Names.GetCodeOr(s, 1);
    }

    internal static FlagSet34 ParseFlagSet34(string s)
    {
        return (FlagSet34)mFlagSet34Names.GetCodeOr(s, 0);
    }

    internal static FlagSet35 ParseFlagSet35(string s)
    {
        return (FlagSet35)mFlagSet35Names.GetCodeOr(s, 1);
    }

    internal static FlagSet36 ParseFlagSet36(string s)
    {
        // Unmatched text yields 3, the same value as the last listed name.
        return (FlagSet36)mFlagSet36Names.GetCodeOr(s, 3);
    }
    #endregion
}
