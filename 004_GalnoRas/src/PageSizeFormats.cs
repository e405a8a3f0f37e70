/*
 * Maps integer slide-size codes to display names for an int enum interpreter, with -1 mapped to
 * "n/a".
 */
using System.Collections.Generic;

/// <summary>
/// The predefined slide sizes map
/// </summary>
internal sealed class PageSizeFormats : EnumValueInterpreter3<int>
{
    /// <summary>
    /// The keys are not contiguous: codes such as 3, 4 or 11 have no entry, so a lookup of an
    /// unlisted code finds nothing in this table.
    /// </summary>
    private static readonly Dictionary<int, string> Formats = new Dictionary<int, string>
    {
        { -1,  "n/a" },
        { 0,   "Large" },
        { 1,   "Medium" },
        { 2,   "Small" },
        { 5,   "Medium 1" },
        { 6,   "Medium 2" },
        { 7,   "Medium 3" },
        { 8,   "Postcard" },
        { 9,   "Widescreen" },
        { 10,  "Medium Widescreen" },
        { 14,  "Small 1" },
        { 15,  "Small 2" },
        { 16,  "Small 3" },
        { 128, "640x480 Movie" },
        { 129, "Medium Movie" },
        { 130, "Small Movie" },
        { 137, "1280x720 Movie" },
        { 142, "1920x1080 Movie" },
        { 143, "4096x2160 Movie" }
    };
}
