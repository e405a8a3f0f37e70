/// <summary>
/// Maps names to color values.
/// </summary>
internal static class ParseModeTable
{
    /// <summary>
    /// Name-to-color lookup, filled once in the static constructor and afterwards only read, by
    /// ParseOrDefault.
    /// </summary>
    private static readonly LookupTable2<ColorValue2> table;

    /// <summary>
    /// Runs once before the first use of ParseOrDefault. If any string lookup or insertion throws
    /// here, the type fails to initialize, and every later call to ParseOrDefault throws
    /// TypeInitializationException.
    /// </summary>
    static ParseModeTable()
    {
        table = new LookupTable2<ColorValue2>(false);

        // Each id is resolved through StringTable2.Lookup to the name stored in the table. The id
        // at a given position belongs to the color at the same position in values, so the two
        // arrays must keep the same length and order; both hold 190 entries, 19 rows of ten ids
        // against 38 rows of five colors.
        int[] keyIds =
        {
            -2076900446, -2076900398, -2076900409, -2076900356, -2076900381, -2076900833, -2076900853, -2076900858, -2076900814, -2076900827,
            -2076900782, -2076900799, -2076900739, -2076900755, -2076900707, -2076900724, -2076900676, -2076900696, -2076900653, -2076900660,
            -2076900610, -2076900629, -2076900636, -2076900075, -2076900039, -2076900054, -2076900006, -2076900021, -2076899973, -2076899991,
            -2076899940, -2076899965, -2076899918, -2076899924, -2076899885, -2076899904, -2076899852, -2076900328, -2076900340, -2076900304,
            -2076900313, -2076900272, -2076900282, -2076900240, -2076900254, -2076900195, -2076900216, -2076900162, -2076900183, -2076900133,
            -2076900138, -2076900160, -2076900112, -2076900123, -2076899562, -2076899577, -2076899533, -2076899540, -2076899501, -2076899519,
            -2076899465, -2076899483, -2076899445, -2076899452, -2076899413, -2076899365, -2076899383, -2076899329, -2076899351, -2076899815,
            -2076899832, -2076899835, -2076899787, -2076899806, -2076899746, -2076899764, -2076899719, -2076899734, -2076899740, -2076899692,
            -2076899705, -2076899661, -2076899665, -2076899624, -2076899636, -2076899588, -2076899615, -2076886767, -2076886784, -2076886736,
            -2076886691, -2076886707, -2076886660, -2076886676, -2076886628, -2076886654, -2076886602, -2076886565, -2076886578, -2076886543,
            -2076886556, -2076887030, -2076887033, -2076886985, -2076887005, -2076886946, -2076886968, -2076886917, -2076886941, -2076886882,
            -2076886904, -2076886853, -2076886858, -2076886873, -2076886826, -2076886842, -2076886796, -2076886246, -2076886264, -2076886215,
            -2076886229, -2076886234, -2076886198, -2076886204, -2076886163, -2076886116, -2076886143, -2076886090, -2076886055, -2076886077,
            -2076886037, -2076886499, -2076886521, -2076886473, -2076886489, -2076886443, -2076886406, -2076886419, -2076886382, -2076886393,
            -2076886348, -2076886364, -2076886316, -2076886331, -2076886293, -2076886304, -2076885742, -2076885746, -2076885698, -2076885719,
            -2076885671, -2076885676, -2076885640, -2076885656, -2076885604, -2076885632, -2076885577, -2076885593, -2076885540, -2076885559,
            -2076885562, -2076885515, -2076885536, -2076885986, -2076886002, -2076885954, -2076885972, -2076885921, -2076885938, -2076885889,
            -2076885912, -2076885861, -2076885866, -2076885888, -2076885840, -2076885856, -2076885808, -2076885811, -2076885773, -2076885789,
            -2076885223, -2076885226, -2076885248, -2076885197, -2076885213, -2076885154, -2076885174, -2076885178, -2076885131, -2076885152,
        };

        // Colors repeat, so several names map to one color: positions 24 and 26 both give Color25,
        // and positions 36 and 37 both give Color36. Whole runs repeat too: the Color22 to Color38
        // sequence starting at position 21 appears again from position 44. Inserting or removing
        // one entry here shifts every later pairing.
        ColorValue2[] values =
        {
            ColorValue2.Color1, ColorValue2.Color2, ColorValue2.Color3, ColorValue2.Color4, ColorValue2.Color5,
            ColorValue2.Color6, ColorValue2.Color7, ColorValue2.Color8, ColorValue2.Color9, ColorValue2.Color10,
            ColorValue2.Color11, ColorValue2.Color12, ColorValue2.Color13, ColorValue2.Color14, ColorValue2.Color15,
            ColorValue2.Color16, ColorValue2.Color17, ColorValue2.Color18, ColorValue2.Color19, ColorValue2.Color20,
            ColorValue2.Color21, ColorValue2.Color22, ColorValue2.Color23, ColorValue2.Color24, ColorValue2.Color25,
            ColorValue2.Color26, ColorValue2.Color25, ColorValue2.Color27, ColorValue2.Color28, ColorValue2.Color29,
            ColorValue2.Color30, ColorValue2.Color31, ColorValue2.Color32, ColorValue2.Color33, ColorValue2.Color34,
            ColorValue2.Color35, ColorValue2.Color36, ColorValue2.Color36, ColorValue2.Color37, ColorValue2.Color38,
            ColorValue2.Color39, ColorValue2.Color40, ColorValue2.Color41, ColorValue2.Color41, ColorValue2.Color22,
            ColorValue2.Color23, ColorValue2.Color24, ColorValue2.Color25, ColorValue2.Color26, ColorValue2.Color25,
            ColorValue2.Color27, ColorValue2.Color28, ColorValue2.Color29, ColorValue2.Color30, ColorValue2.Color31,
            ColorValue2.Color32, ColorValue2.Color33, ColorValue2.Color34, ColorValue2.Color35, ColorValue2.Color36,
            ColorValue2.Color36, ColorValue2.Color37, ColorValue2.Color38, ColorValue2.Color42, ColorValue2.Color43,
            ColorValue2.Color44, ColorValue2.Color45, ColorValue2.Color46, ColorValue2.Color47, ColorValue2.Color48,
            ColorValue2.Color49, ColorValue2.Color53, ColorValue2.Color50, ColorValue2.Color51, ColorValue2.Color52,
            ColorValue2.Color50, ColorValue2.Color54, ColorValue2.Color55, ColorValue2.Color56, ColorValue2.Color57,
            ColorValue2.Color58, ColorValue2.Color59, ColorValue2.Color60, ColorValue2.Color61, ColorValue2.Color62,
            ColorValue2.Color63, ColorValue2.Color64, ColorValue2.Color65, ColorValue2.Color66, ColorValue2.Color67,
            ColorValue2.Color68, ColorValue2.Color69, ColorValue2.Color68, ColorValue2.Color70, ColorValue2.Color71,
            ColorValue2.Color72, ColorValue2.Color73, ColorValue2.Color74, ColorValue2.Color74, ColorValue2.Color75,
            ColorValue2.Color76, ColorValue2.Color77, ColorValue2.Color78, ColorValue2.Color79, ColorValue2.Color64,
            ColorValue2.Color65, ColorValue2.Color66, ColorValue2.Color67, ColorValue2.Color68, ColorValue2.Color69,
            ColorValue2.Color68, ColorValue2.Color70, ColorValue2.Color71, ColorValue2.Color72, ColorValue2.Color73,
            ColorValue2.Color74, ColorValue2.Color74, ColorValue2.Color75, ColorValue2.Color76, ColorValue2.Color80,
            ColorValue2.Color81, ColorValue2.Color82, ColorValue2.Color83, ColorValue2.Color82, ColorValue2.Color83,
            ColorValue2.Color84, ColorValue2.Color85, ColorValue2.Color86, ColorValue2.Color87, ColorValue2.Color88,
            ColorValue2.Color89, ColorValue2.Color90, ColorValue2.Color84, ColorValue2.Color85, ColorValue2.Color86,
            ColorValue2.Color87, ColorValue2.Color88, ColorValue2.Color89, ColorValue2.Color90, ColorValue2.Color91,
            ColorValue2.Color92, ColorValue2.Color93, ColorValue2.Color94, ColorValue2.Color95, ColorValue2.Color96,
            ColorValue2.Color97, ColorValue2.Color98, ColorValue2.Color99, ColorValue2.Color100, ColorValue2.Color101,
            ColorValue2.Color102, ColorValue2.Color103, ColorValue2.Color104, ColorValue2.Color105, ColorValue2.Color106,
            ColorValue2.Color107, ColorValue2.Color108, ColorValue2.Color109, ColorValue2.Color110, ColorValue2.Color111,
            ColorValue2.Color112, ColorValue2.Color113, ColorValue2.Color114, ColorValue2.Color115, ColorValue2.Color116,
            ColorValue2.Color117, ColorValue2.Color118, ColorValue2.Color119, ColorValue2.Color120, ColorValue2.Color121,
            ColorValue2.Color122, ColorValue2.Color123, ColorValue2.Color124, ColorValue2.Color125, ColorValue2.Color126,
            ColorValue2.Color126, ColorValue2.Color127, ColorValue2.Color128, ColorValue2.Color129, ColorValue2.Color130,
            ColorValue2.Color131, ColorValue2.Color132, ColorValue2.Color133, ColorValue2.Color134, ColorValue2.Color135,
            ColorValue2.Color136, ColorValue2.Color137, ColorValue2.Color138, ColorValue2.Color139, ColorValue2.Color140,
        };

        // Pairs by index and bounds the loop by keyIds alone, so a values array shorter than
        // keyIds throws IndexOutOfRangeException during type initialization, while extra values
        // would be ignored. For example, the name from keyIds[0] is stored with Color1 and the
        // name from keyIds[5] with Color6.
        for (int i = 0; i < keyIds.Length; i++)
            table.Set(StringTable2.Lookup(keyIds[i]), values[i]);
    }

    /// <summary>
    /// Returns the value registered for the name, or the undefined value when there is none.
    /// </summary>
    public static ColorValue2 ParseOrDefault(string name)
    {
        // Callers never receive null: a null from the indexer becomes ColorValue2.Undefined, and
        // any other result is returned as stored.
        ColorValue2 value = table[name];
        if (value == null)
            return ColorValue2.Undefined;
        return value;
    }
}
