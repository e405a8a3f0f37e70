/*
 * Keeps one static table from names to packed 32-bit color values; the table is filled when the
 * type is first used, and its names come from StringDecoder. Lookups by name go straight through
 * the dictionary. GetColorName runs the other way: it scans the entries, compares each value
 * reinterpreted as a signed int with its argument, and returns the first matching name or else a
 * "Value" text built from the number. Nothing is cached, so each reverse lookup costs a pass over
 * the table.
 */
using System.Collections.Generic;

/// <summary>
/// Every stored value has 0xFF as its top byte, and several values sit under more than one name;
/// for example, 0xFF00FFFF, 0xFFA9A9A9, 0xFF808080 and 0xFFFF00FF each appear twice. The collection
/// initializer adds names with Dictionary.Add, so two equal decoded names would make the type
/// initializer throw and leave the class unusable. Keys use the default string comparer, so name
/// lookups are ordinal and case-sensitive. Only the field reference is readonly, so entries added
/// or removed at run time change what both lookups find.
/// </summary>
internal sealed class NamedColorTable
{
    /// <summary>
    /// Contains system defined colors with their UInt32 value.
    /// </summary>
    public static readonly Dictionary<string, uint> Colors = new Dictionary<string, uint>
    {
        {StringDecoder.DecodeString(312703883), 0xFFF0F8FF},
        {StringDecoder.DecodeString(312703899), 0xFFFAEBD7},
        {StringDecoder.DecodeString(312703910), 0xFF00FFFF},
        {StringDecoder.DecodeString(312703933), 0xFF7FFFD4},
        {StringDecoder.DecodeString(312703818), 0xFFF0FFFF},
        {StringDecoder.DecodeString(312703838), 0xFFF5F5DC},
        {StringDecoder.DecodeString(312703826), 0xFFFFE4C4},
        {StringDecoder.DecodeString(312703847), 0xFF000000},
        {StringDecoder.DecodeString(312703867), 0xFFFFEBCD},
        {StringDecoder.DecodeString(312703748), 0xFF0000FF},
        {StringDecoder.DecodeString(312703771), 0xFF8A2BE2},
        {StringDecoder.DecodeString(312703784), 0xFFA52A2A},
        {StringDecoder.DecodeString(312703804), 0xFFDEB887},
        {StringDecoder.DecodeString(312703692), 0xFF5F9EA0},
        {StringDecoder.DecodeString(312703708), 0xFF7FFF00},
        {StringDecoder.DecodeString(312703725), 0xFFD2691E},
        {StringDecoder.DecodeString(312703741), 0xFFFF7F50},
        {StringDecoder.DecodeString(312703729), 0xFF6495ED},
        {StringDecoder.DecodeString(312703642), 0xFFFFF8DC},
        {StringDecoder.DecodeString(312703661), 0xFFDC143C},
        {StringDecoder.DecodeString(312703679), 0xFF00FFFF},
        {StringDecoder.DecodeString(312703666), 0xFF00008B},
        {StringDecoder.DecodeString(312703557), 0xFF008B8B},
        {StringDecoder.DecodeString(312703572), 0xFFB8860B},
        {StringDecoder.DecodeString(312703584), 0xFFA9A9A9},
        {StringDecoder.DecodeString(312703603), 0xFF006400},
        {StringDecoder.DecodeString(312703491), 0xFFA9A9A9},
        {StringDecoder.DecodeString(312703506), 0xFFBDB76B},
        {StringDecoder.DecodeString(312703522), 0xFF8B008B},
        {StringDecoder.DecodeString(312703536), 0xFF556B2F},
        {StringDecoder.DecodeString(312704477), 0xFFFF8C00},
        {StringDecoder.DecodeString(312704490), 0xFF9932CC},
        {StringDecoder.DecodeString(312704507), 0xFF8B0000},
        {StringDecoder.DecodeString(312704397), 0xFFE9967A},
        {StringDecoder.DecodeString(312704410), 0xFF8FBC8F},
        {StringDecoder.DecodeString(312704425), 0xFF483D8B},
        {StringDecoder.DecodeString(312704437), 0xFF2F4F4F},
        {StringDecoder.DecodeString(312704321), 0xFF2F4F4F},
        {StringDecoder.DecodeString(312704365), 0xFF00CED1},
        {StringDecoder.DecodeString(312704377), 0xFF9400D3},
        {StringDecoder.DecodeString(312704262), 0xFFFF1493},
        {StringDecoder.DecodeString(312704281), 0xFF00BFFF},
        {StringDecoder.DecodeString(312704295), 0xFF696969},
        {StringDecoder.DecodeString(312704313), 0xFF696969},
        {StringDecoder.DecodeString(312704203), 0xFF1E90FF},
        {StringDecoder.DecodeString(312704216), 0xFFB22222},
        {StringDecoder.DecodeString(312704232), 0xFFFFFAF0},
        {StringDecoder.DecodeString(312704246), 0xFF228B22},
        {StringDecoder.DecodeString(312704132), 0xFFFF00FF},
        {StringDecoder.DecodeString(312704150), 0xFFDCDCDC},
        {StringDecoder.DecodeString(312704166), 0xFFF8F8FF},
        {StringDecoder.DecodeString(312704183), 0xFFFFD700},
        {StringDecoder.DecodeString(312704074), 0xFFDAA520},
        {StringDecoder.DecodeString(312704090), 0xFF808080},
        {StringDecoder.DecodeString(312704081), 0xFF008000},
        {StringDecoder.DecodeString(312704101), 0xFFADFF2F},
        {StringDecoder.DecodeString(312704115), 0xFF808080},
        {StringDecoder.DecodeString(312704006), 0xFFF0FFF0},
        {StringDecoder.DecodeString(312704025), 0xFFFF69B4},
        {StringDecoder.DecodeString(312704043), 0xFFCD5C5C},
        {StringDecoder.DecodeString(312704059), 0xFF4B0082},
        {StringDecoder.DecodeString(312704972), 0xFFFFFFF0},
        {StringDecoder.DecodeString(312704960), 0xFFF0E68C},
        {StringDecoder.DecodeString(312704980), 0xFFE6E6FA},
        {StringDecoder.DecodeString(312704999), 0xFFFFF0F5},
        {StringDecoder.DecodeString(312705011), 0xFF7CFC00},
        {StringDecoder.DecodeString(312704899), 0xFFFFFACD},
        {StringDecoder.DecodeString(312704942), 0xFFADD8E6},
        {StringDecoder.DecodeString(312704958), 0xFFF08080},
        {StringDecoder.DecodeString(312704847), 0xFFE0FFFF},
        {StringDecoder.DecodeString(312704863), 0xFFFAFAD2},
        {StringDecoder.DecodeString(312704866), 0xFFD3D3D3},
        {StringDecoder.DecodeString(312704882), 0xFF90EE90},
        {StringDecoder.DecodeString(312704771), 0xFFD3D3D3},
        {StringDecoder.DecodeString(312704787), 0xFFFFB6C1},
        {StringDecoder.DecodeString(312704803), 0xFFFFA07A},
        {StringDecoder.DecodeString(312704817), 0xFF20B2AA},
        {StringDecoder.DecodeString(312704733), 0xFF87CEFA},
        {StringDecoder.DecodeString(312704744), 0xFF778899},
        {StringDecoder.DecodeString(312704757), 0xFF778899},
        {StringDecoder.DecodeString(312704670), 0xFFB0C4DE},
        {StringDecoder.DecodeString(312704683), 0xFFFFFFE0},
        {StringDecoder.DecodeString(312704697), 0xFF00FF00},
        {StringDecoder.DecodeString(312704588), 0xFF32CD32},
        {StringDecoder.DecodeString(312704604), 0xFFFAF0E6},
        {StringDecoder.DecodeString(312704592), 0xFFFF00FF},
        {StringDecoder.DecodeString(312704610), 0xFF800000},
        {StringDecoder.DecodeString(312704631), 0xFF66CDAA},
        {StringDecoder.DecodeString(312704542), 0xFF0000CD},
        {StringDecoder.DecodeString(312704559), 0xFFBA55D3},
        {StringDecoder.DecodeString(312704570), 0xFF9370DB},
        {StringDecoder.DecodeString(312672713), 0xFF3CB371},
        {StringDecoder.DecodeString(312672722), 0xFF7B68EE},
        {StringDecoder.DecodeString(312672764), 0xFF00FA9A},
        {StringDecoder.DecodeString(312672644), 0xFF48D1CC},
        {StringDecoder.DecodeString(312672686), 0xFFC71585},
        {StringDecoder.DecodeString(312672696), 0xFF191970},
        {StringDecoder.DecodeString(312672583), 0xFFF5FFFA},
        {StringDecoder.DecodeString(312672599), 0xFFFFE4E1},
        {StringDecoder.DecodeString(312672615), 0xFFFFE4B5},
        {StringDecoder.DecodeString(312672630), 0xFFFFDEAD},
        {StringDecoder.DecodeString(312672516), 0xFF000080},
        {StringDecoder.DecodeString(312672539), 0xFFFDF5E6},
        {StringDecoder.DecodeString(312672557), 0xFF808000},
        {StringDecoder.DecodeString(312672545), 0xFF6B8E23},
        {StringDecoder.DecodeString(312672561), 0xFFFFA500},
        {StringDecoder.DecodeString(312672450), 0xFFFF4500},
        {StringDecoder.DecodeString(312672466), 0xFFDA70D6},
        {StringDecoder.DecodeString(312672487), 0xFFEEE8AA},
        {StringDecoder.DecodeString(312672499), 0xFF98FB98},
        {StringDecoder.DecodeString(312672387), 0xFFAFEEEE},
        {StringDecoder.DecodeString(312672431), 0xFFDB7093},
        {StringDecoder.DecodeString(312672443), 0xFFFFEFD5},
        {StringDecoder.DecodeString(312672328), 0xFFFFDAB9},
        {StringDecoder.DecodeString(312672344), 0xFFCD853F},
        {StringDecoder.DecodeString(312672367), 0xFFFFC0CB},
        {StringDecoder.DecodeString(312672354), 0xFFDDA0DD},
        {StringDecoder.DecodeString(312672377), 0xFFB0E0E6},
        {StringDecoder.DecodeString(312672262), 0xFF800080},
        {StringDecoder.DecodeString(313132765), 0xFF663399},
        {StringDecoder.DecodeString(312672283), 0xFFFF0000},
        {StringDecoder.DecodeString(312672273), 0xFFBC8F8F},
        {StringDecoder.DecodeString(312672289), 0xFF4169E1},
        {StringDecoder.DecodeString(312672305), 0xFF8B4513},
        {StringDecoder.DecodeString(312673247), 0xFFFA8072},
        {StringDecoder.DecodeString(312673232), 0xFFF4A460},
        {StringDecoder.DecodeString(312673249), 0xFF2E8B57},
        {StringDecoder.DecodeString(312673264), 0xFFFFF5EE},
        {StringDecoder.DecodeString(312673155), 0xFFA0522D},
        {StringDecoder.DecodeString(312673172), 0xFFC0C0C0},
        {StringDecoder.DecodeString(312673193), 0xFF87CEEB},
        {StringDecoder.DecodeString(312673211), 0xFF6A5ACD},
        {StringDecoder.DecodeString(312673099), 0xFF708090},
        {StringDecoder.DecodeString(312673115), 0xFF708090},
        {StringDecoder.DecodeString(312673131), 0xFFFFFAFA},
        {StringDecoder.DecodeString(312673150), 0xFF00FF7F},
        {StringDecoder.DecodeString(312673036), 0xFF4682B4},
        {StringDecoder.DecodeString(312673052), 0xFFD2B48C},
        {StringDecoder.DecodeString(312673042), 0xFF008080},
        {StringDecoder.DecodeString(312673065), 0xFFD8BFD8},
        {StringDecoder.DecodeString(312673083), 0xFFFF6347},
        {StringDecoder.DecodeString(312672972), 0xFF40E0D0},
        {StringDecoder.DecodeString(312672988), 0xFFEE82EE},
        {StringDecoder.DecodeString(312672977), 0xFFF5DEB3},
        {StringDecoder.DecodeString(312672997), 0xFFFFFFFF},
        {StringDecoder.DecodeString(312673017), 0xFFF5F5F5},
        {StringDecoder.DecodeString(312672902), 0xFFFFFF00},
        {StringDecoder.DecodeString(312672923), 0xFF9ACD32}
    };
    /// <summary>
    /// Gets the name of the color with the given value.
    /// </summary>
    /// <param name="value">Value to look up.</param>
    /// <returns>The color name.</returns>
    public static string GetColorName(int value)
    {
        // A Dictionary does not promise an enumeration order. When two names share a value, this
        // code does not fix which of them comes back. The scan stops at the first hit and visits
        // every entry only when nothing matches.
        foreach (var entry in Colors)
        {
            // In the default unchecked context the uint-to-int cast keeps the bit pattern, so
            // 0xFF000000 compares as -16777216. Because every stored value has its top byte set,
            // only negative arguments can match. Passing 0x00FF0000 (16711680) never finds a name
            // and falls through to the text below, while -65536, the int form of 0xFFFF0000,
            // returns the name stored with that value. An opaque color's
            // System.Drawing.Color.ToArgb result has this signed form.
            if ((int)entry.Value == value)
            {
                // The key is returned as stored, so its spelling and case are exactly what
                // StringDecoder produced.
                return entry.Key;
            }
        }
        // Reached when no entry matches, which includes every argument of zero or above. The
        // number is formatted with a decoded format string through Int32.ToString(string), which
        // uses the current culture, and is prefixed with "Value ". For example, GetColorName(0)
        // returns "Value " followed by zero in that format.
        return  $"Value {value.ToString(StringDecoder.DecodeString(312938280))}";
    }
}
