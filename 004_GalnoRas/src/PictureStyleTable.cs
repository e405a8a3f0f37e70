/*
 * Holds a static map from integer picture style codes to display names, built once when the type
 * is first initialized.
 */
using System.Collections.Generic;

/// <summary>
/// Names of picture style values
/// </summary>
internal sealed class PictureStyleTable : EnumValueInterpreter3<int>
{
    /// <summary>
    /// The collection initializer calls Add for each entry, so a repeated key would throw during
    /// type initialization. The keys fall into groups: 0 to 7, 0x21 to 0x23, 0x41 to 0x43 and 0x81
    /// to 0x88, plus 0xFF and 0xFFFF.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> Names = new Dictionary<int, string>{
        {0,"None"},
        {0x21,"User Def. 1"},
        {0x83,"Landscape"},
        {1,"Standard" },
        {0x22,"User Def. 2" },
        {0x84,"Neutral" },
        {2,"Portrait" },
        {0x23,"User Def. 3" },
        {0x85,"Faithful" },
        {3,"High Saturation" },
        {0x41,"PC 1" },
        {0x86,"Monochrome" },
        {4,"Adobe RGB]" },
        {0x42,"PC 2" },
        {0x87,"Auto" },
        {5,"Low Saturation" },
        {0x43,"PC 3" },
        {0x88,"Fine Detail"},
        {6,"CM Set 1" },
        {0x81,"Standard]" },
        {0xFF,"n/a"},
        {7,"CM Set 2" },
        {0x82, "Portrait]" },
        { 0xFFFF, "n/a(2)"},
    };
}
