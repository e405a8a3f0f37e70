/*
 * Maps RevisionColor values to ColorValue objects through one static dictionary, and derives from
 * it an eight-entry palette and a few preset colours. Static initializers run in declaration
 * order. So namedColors must stay above palette and the highlight fields, and RedBase above
 * LightRedHighlight, or those lookups would read a field that is still null.
 */
using System.Collections.Generic;
using ZenbeMex.Layout;

internal static class RevisionColors
{
    /// <summary>
    /// Auto and ByAuthor map to ColorValue.azgt and azgs, and NoHighlight maps to null, so a lookup
    /// can return null.
    /// </summary>
    private static readonly Dictionary<RevisionColor, ColorValue> namedColors = new Dictionary<RevisionColor, ColorValue>
    {
        {
            RevisionColor.Auto,
            ColorValue.azgt
        },
        {
            RevisionColor.Black,
            new ColorValue(-16777216)
        },
        {
            RevisionColor.Blue,
            new ColorValue(-13723693)
        },
        {
            RevisionColor.BrightGreen,
            new ColorValue(-8084645)
        },
        {
            RevisionColor.ClassicBlue,
            new ColorValue(-16776961)
        },
        {
            RevisionColor.ClassicRed,
            new ColorValue(-65536)
        },
        {
            RevisionColor.DarkBlue,
            new ColorValue(-13144426)
        },
        {
            RevisionColor.DarkRed,
            new ColorValue(-7858140)
        },
        {
            RevisionColor.DarkYellow,
            new ColorValue(-2057685)
        },
        {
            RevisionColor.Gray25,
            new ColorValue(-6249559)
        },
        {
            RevisionColor.Gray50,
            new ColorValue(-11512226)
        },
        {
            RevisionColor.Green,
            new ColorValue(-13868492)
        },
        {
            RevisionColor.Pink,
            new ColorValue(-3263601)
        },
        {
            RevisionColor.Red,
            new ColorValue(-4913106)
        },
        {
            RevisionColor.Teal,
            new ColorValue(-14967637)
        },
        {
            RevisionColor.Turquoise,
            new ColorValue(-12668990)
        },
        {
            RevisionColor.Violet,
            new ColorValue(-10276233)
        },
        {
            RevisionColor.White,
            new ColorValue(-1)
        },
        {
            RevisionColor.Yellow,
            new ColorValue(-339342)
        },
        {
            RevisionColor.LightPink,
            new ColorValue(-203020)
        },
        {
            RevisionColor.LightBlue,
            new ColorValue(-1969414)
        },
        {
            RevisionColor.LightYellow,
            new ColorValue(-68386)
        },
        {
            RevisionColor.LightPurple,
            new ColorValue(-1384465)
        },
        {
            RevisionColor.LightOrange,
            new ColorValue(-203824)
        },
        {
            RevisionColor.LightGreen,
            new ColorValue(-1443634)
        },
        {
            RevisionColor.Gray,
            new ColorValue(-1053203)
        },
        {
            RevisionColor.ByAuthor,
            ColorValue.azgs
        },
        {
            RevisionColor.NoHighlight,
            null
        }
    };

    /// <summary>
    /// GetPaletteColor cycles through this order: Red, Blue, Violet, Yellow, Pink, Turquoise,
    /// DarkYellow, Green.
    /// </summary>
    private static readonly ColorValue[] palette = new ColorValue[]
    {
        RevisionColors.ResolveNamedColor(RevisionColor.Red),
        RevisionColors.ResolveNamedColor(RevisionColor.Blue),
        RevisionColors.ResolveNamedColor(RevisionColor.Violet),
        RevisionColors.ResolveNamedColor(RevisionColor.Yellow),
        RevisionColors.ResolveNamedColor(RevisionColor.Pink),
        RevisionColors.ResolveNamedColor(RevisionColor.Turquoise),
        RevisionColors.ResolveNamedColor(RevisionColor.DarkYellow),
        RevisionColors.ResolveNamedColor(RevisionColor.Green)
    };

    internal static readonly ColorValue TealHighlight = RevisionColors.ResolveNamedColor(RevisionColor.Teal);

    internal static readonly ColorValue RedHighlight = RevisionColors.ResolveNamedColor(RevisionColor.Red);

    /// <summary>
    /// Same lookup as RedHighlight, used as the input for LightRedHighlight.
    /// </summary>
    internal static readonly ColorValue RedBase = RevisionColors.ResolveNamedColor(RevisionColor.Red);

    internal static readonly ColorValue LightRedHighlight = RevisionColors.Lighten(RevisionColors.RedBase);

    /// <summary>
    /// A value missing from the table, with no bit set in its top byte, makes the dictionary
    /// indexer throw KeyNotFoundException.
    /// </summary>
    internal static ColorValue ResolveNamedColor(RevisionColor color)
    {
        // An enum value with any bit set in bits 24 to 31 is used as a colour itself. A new
        // ColorValue is built from its integer and stored under that key, replacing any earlier
        // entry. Each such call therefore yields a new object and may add a key to the shared
        // table.
        if (((int)color & 0xFF000000L) != 0L)
        {
            RevisionColors.namedColors[color] = new ColorValue((int)color);
        }
        return RevisionColors.namedColors[color];
    }

    /// <summary>
    /// Index 10 gives 10 % 8 = 2, Violet; the index is expected to be zero or more.
    /// </summary>
    internal static ColorValue GetPaletteColor(int index)
    {
        return RevisionColors.palette[index % RevisionColors.palette.Length];
    }

    /// <summary>
    /// Builds an AngleCalculator from the colour, applies atsn with the fixed factor and returns
    /// the colour from atsl().
    /// </summary>
    internal static ColorValue Lighten(ColorValue color)
    {
        AngleCalculator calculator = new AngleCalculator(color);
        calculator.atsn(0.9200000166893005);
        return calculator.atsl();
    }
}
