/// <summary>
/// Converts between text names and enum codes for font families, number styles, line styles, style
/// types and footnote or endnote separator types, using six static name-to-code tables. The static
/// constructor fills each table once through AddRange, which takes ids of names held in
/// StringTable2 and assigns them consecutive codes from a starting value. Each Parse method looks a
/// name up and casts the resulting code to its enum. Each Format method looks a code up and returns
/// its name. Both pass a value for the case where the table has no match.
/// </summary>
internal sealed class FractionParser
{
    static FractionParser()
    {
        // lineStyles gets codes 0 to 3 here. The next call's 22 ids take 6 to 27, and the 113 ids
        // after that take 64 to 176. Codes 4, 5 and 28 to 63 get no name.
        AddRange(FractionParser.lineStyles, 0,
            -2076936680, -2076997559, -2076997564, -2076907319);
        AddRange(FractionParser.lineStyles, 6,
            -2076799406, -2076997520, -2077015865, -2077015922, -2076997533,
            -2076433136, -2076433091, -2076433062, -2076433030, -2076433050,
            -2076433022, -2076432991, -2076432946, -2076432917, -2076795097,
            -2076433397, -2076433351, -2076278483, -2076278442, -2076278407,
            -2076996704, -2076996653);
        AddRange(FractionParser.lineStyles, 64,
            -2076996657, -2076278429, -2076278379, -2076278343, -2076278353,
            -2076278313, -2076278280, -2076278297, -2076278776, -2076278730,
            -2076278689, -2076278714, -2076278673, -2076278635, -2076278595,
            -2076278620, -2076996291, -2076996310, -2076278589, -2076996268,
            -2076278544, -2076278553, -2076277994, -2076277960, -2076277977,
            -2076277930, -2076277889, -2076277913, -2076996128, -2076277873,
            -2076277838, -2076277850, -2076277811, -2076996539, -2076996496,
            -2076996510, -2076277776, -2076278245, -2076278260, -2076278229,
            -2076278178, -2076278201, -2076278164, -2076278133, -2076278086,
            -2076278112, -2076278069, -2076278029, -2076277478, -2076995654,
            -2076277489, -2076277441, -2076277471, -2076277417, -2076277381,
            -2076277388, -2076277346, -2076277368, -2076277318, -2076277344,
            -2076277298, -2076995980, -2076995999, -2076995938, -2076277251,
            -2076277733, -2076277747, -2076277706, -2076277665, -2076277693,
            -2076277644, -2076277608, -2076277629, -2076999349, -2076277584,
            -2076719844, -2076277542, -2076277559, -2076277512, -2076277524,
            -2076999256, -2076276973, -2076999217, -2076276986, -2076999190,
            -2076276940, -2076276898, -2076276915, -2076276877, -2076276895,
            -2076276846, -2076276863, -2076999572, -2076276811, -2076999551,
            -2076999491, -2076276769, -2076999457, -2076999473, -2076999429,
            -2076276787, -2076276749, -2076276767, -2076998855, -2076277225,
            -2076277243, -2076998839, -2076998789, -2076277205, -2076277153,
            -2076998774, -2076277171, -2076277135);
        // Codes 178 and 177 are added singly and out of order. They fill the gap between 176 and
        // the next run, which starts at 179 and, with 49 ids, ends at 227.
        AddRange(FractionParser.lineStyles, 178, -2076277151);
        AddRange(FractionParser.lineStyles, 177, -2076277109);
        AddRange(FractionParser.lineStyles, 179,
            -2076998672, -2076277059, -2076999147, -2076999163, -2076999119,
            -2076999124, -2076277088, -2076277036, -2076999054, -2076276997,
            -2076277012, -2076264175, -2076998994, -2076264134, -2076998975,
            -2076998928, -2076998943, -2076998383, -2076264148, -2076264100,
            -2076264115, -2076264077, -2076795685, -2076998333, -2076264090,
            -2076264043, -2076998250, -2076264002, -2076998218, -2076264031,
            -2076263982, -2076263997, -2076263940, -2076263955, -2076264418,
            -2076264433, -2076264399, -2076921645, -2076998622, -2076264357,
            -2076264370, -2076264334, -2076264347, -2076264312, -2076998479,
            -2076264260, -2076264286, -2076264235, -2076264249);

        // The 45 ids here take codes 0 to 44. With the single entries below and the 8-id run from
        // 48, numberStyles covers 0 to 59 without gaps, plus 255.
        AddRange(FractionParser.numberStyles, 0,
            -2076907347, -2076433664, -2076433646, -2076264214, -2076263649,
            -2076726586, -2076254873, -2076254892, -2076725993, -2076997673,
            -2076254461, -2076254421, -2076998125, -2076998129, -2076255125,
            -2076255086, -2076255029, -2076254216, -2076255212, -2076263668,
            -2076255602, -2076255551, -2076254926, -2076890631, -2076997912,
            -2076985061, -2076254805, -2076255160, -2076255178, -2076254773,
            -2076254273, -2076263638, -2076263597, -2076255047, -2076254341,
            -2076254311, -2076254381, -2076255561, -2076254741, -2076254837,
            -2076263568, -2076254978, -2076254692, -2076254937, -2076263527);
        AddRange(FractionParser.numberStyles, 56, -2076263549);
        AddRange(FractionParser.numberStyles, 58, -2076263511, -2076263459);
        // This name id is the same one lineStyles maps to code 0; the two tables are separate
        // objects, so the reuse is per table.
        AddRange(FractionParser.numberStyles, 255, -2076936680);
        AddRange(FractionParser.numberStyles, 57, -2076263487);
        AddRange(FractionParser.numberStyles, 45, -2076255007);
        AddRange(FractionParser.numberStyles, 47, -2076254446);
        AddRange(FractionParser.numberStyles, 46, -2076254963);
        AddRange(FractionParser.numberStyles, 48,
            -2076254952, -2076263436, -2076263911, -2076263934, -2076263882,
            -2076263847, -2076263858, -2076263821);

        // Style types start at 1, so these four names take codes 1 to 4; ParseStyleType and
        // FormatStyleType also use code 1 and its name as their Or values.
        AddRange(FractionParser.styleTypes, 1,
            -2076890679, -2076799705, -2076873820, -2076872756);

        AddRange(FractionParser.fontFamilies, 0, -2076773370);
        AddRange(FractionParser.fontFamilies, 5, -2076263833);
        AddRange(FractionParser.fontFamilies, 3, -2076263786);
        AddRange(FractionParser.fontFamilies, 1, -2076910813);
        AddRange(FractionParser.fontFamilies, 4, -2076263807);
        AddRange(FractionParser.fontFamilies, 2, -2076263748);

        // Footnote separators take codes -1 to 2. Endnote separators share the first name at -1
        // but map the other three names to 3, 4 and 5. The same text therefore yields a different
        // code depending on which table is used.
        AddRange(FractionParser.footnoteSeparatorTypes, -1,
            -2076939930, -2076984750, -2076263768, -2076263733);

        AddRange(FractionParser.endnoteSeparatorTypes, -1, -2076939930);
        AddRange(FractionParser.endnoteSeparatorTypes, 3,
            -2076984750, -2076263768, -2076263733);
    }

    /// <summary>
    /// Instances carry no state; every table and method here is static.
    /// </summary>
    public FractionParser()
    {
    }

    /// <summary>
    /// Each id is resolved to its string through StringTable2 and paired with firstCode plus its
    /// index. For example, firstCode 64 with three ids gives codes 64, 65 and 66, so the order of
    /// nameIds fixes the codes.
    /// </summary>
    private static void AddRange(NameCodeTable table, int firstCode, params int[] nameIds)
    {
        for (int i = 0; i < nameIds.Length; i++)
        {
            table.Add(StringTable2.Lookup(nameIds[i]), firstCode + i);
        }
    }

	internal static ZenbeMex.Fonts.FontFamily ParseFontFamily(string d)
	{
		return (ZenbeMex.Fonts.FontFamily)FractionParser.fontFamilies.GetCodeOr(d, 0);
	}

	internal static string FormatFontFamily(ZenbeMex.Fonts.FontFamily d)
	{
		return FractionParser.fontFamilies.GetNameOr((int)d, string.Empty);
	}

	/// <summary>
	/// The Or value 0 is also the code numberStyles gives its first name, so an unmatched name and
	/// that first name yield the same enum value.
	/// </summary>
	internal static ZenbeMex.NumberStyle ParseNumberStyle(string d)
	{
		return (ZenbeMex.NumberStyle)FractionParser.numberStyles.GetCodeOr(d, 0);
	}

	internal static string FormatNumberStyle(ZenbeMex.NumberStyle d)
	{
		return FractionParser.numberStyles.GetNameOr((int)d, string.Empty);
	}

	/// <summary>
	/// As with number styles, the Or value 0 coincides with the code of the first line style name.
	/// </summary>
	internal static ZenbeMex.LineStyle ParseLineStyle(string d)
	{
		return (ZenbeMex.LineStyle)FractionParser.lineStyles.GetCodeOr(d, 0);
	}

	internal static string FormatLineStyle(ZenbeMex.LineStyle d)
	{
		// Hairline is answered with the name registered at lineStyles code 1 before the table is
		// consulted. Codes with no name, such as 4, 5 or 28 to 63, get the code 0 name instead of
		// an empty string.
		if (d == ZenbeMex.LineStyle.Hairline)
		{
			return StringTable2.Lookup(-2076997559);
		}
		return FractionParser.lineStyles.GetNameOr((int)d, StringTable2.Lookup(-2076936680));
	}

	internal static ZenbeMex.StyleType ParseStyleType(string d)
	{
		return (ZenbeMex.StyleType)FractionParser.styleTypes.GetCodeOr(d, 1);
	}

	internal static string FormatStyleType(ZenbeMex.StyleType d)
	{
		return FractionParser.styleTypes.GetNameOr((int)d, StringTable2.Lookup(-2076890679));
	}

	internal static ZenbeMex.Notes.FootnoteSeparatorType ParseFootnoteSeparatorType(string d, bool isEndnote)
	{
		// The isEndnote flag picks the table, so parsing and formatting must use the same flag.
		// Endnote codes 3 to 5 have no entry in the footnote table, and footnote codes 0 to 2 have
		// none in the endnote table.
		return (ZenbeMex.Notes.FootnoteSeparatorType)(isEndnote ? FractionParser.endnoteSeparatorTypes : FractionParser.footnoteSeparatorTypes).GetCodeOr(d, -1);
	}

	internal static string FormatFootnoteSeparatorType(ZenbeMex.Notes.FootnoteSeparatorType d, bool isEndnote)
	{
		// Unlike FormatLineStyle and FormatStyleType, an unmatched code here gives an empty
		// string.
		return (isEndnote ? FractionParser.endnoteSeparatorTypes : FractionParser.footnoteSeparatorTypes).GetNameOr((int)d, string.Empty);
	}

	/// <summary>
	/// C# runs these static field initializers before the static constructor body, even though they
	/// appear below it, so AddRange works on tables that already exist.
	/// </summary>
	private static readonly NameCodeTable fontFamilies = new NameCodeTable();

	private static readonly NameCodeTable numberStyles = new NameCodeTable();

	private static readonly NameCodeTable lineStyles = new NameCodeTable();

	private static readonly NameCodeTable styleTypes = new NameCodeTable();

	private static readonly NameCodeTable footnoteSeparatorTypes = new NameCodeTable();

	private static readonly NameCodeTable endnoteSeparatorTypes = new NameCodeTable();
}
