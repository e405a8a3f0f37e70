/*
 * Builds three fixed lookup tables that map unsigned status codes to resource strings, filled once
 * by the static constructor before the class is first used. Lookups go through the public fields.
 * A code that is absent from a table throws KeyNotFoundException on indexer access, so TryGetValue
 * suits codes that may not be listed.
 */
using System.Collections.Generic;

internal static class StatusCodeTables
{
    /// <summary>
    /// Keys 1 through 19 plus 0x80000000u, twenty entries in all.
    /// </summary>
    public static Dictionary<uint, string> PrimaryCodes;
    /// <summary>
    /// Keys 1 through 16 plus 0x80000000u. The entries for 0x80000000u and 1 use the same resource
    /// keys as PrimaryCodes, but from 2 onward every text differs.
    /// </summary>
    public static Dictionary<uint, string> SecondaryCodes;
    /// <summary>
    /// Only three keys: 0x80000000u, 1 and 4. Codes 2 and 3 are not present, and 4 maps to a text
    /// of its own.
    /// </summary>
    public static Dictionary<uint, string> TertiaryCodes;

    static StatusCodeTables()
    {
        // All three tables are assigned in one static constructor, so any access to the class sees
        // them complete.
        PrimaryCodes = new Dictionary<uint, string> {
            { 0x80000000u, ResourceStrings2.GetString(-923277998) },
            { 1u, ResourceStrings2.GetString(-923278043) },
            { 2u, ResourceStrings2.GetString(-923278032) },
            { 3u, ResourceStrings2.GetString(-923278066) },
            { 4u, ResourceStrings2.GetString(-923278054) },
            { 5u, ResourceStrings2.GetString(-923277577) },
            { 6u, ResourceStrings2.GetString(-923277630) },
            { 7u, ResourceStrings2.GetString(-923277603) },
            { 8u, ResourceStrings2.GetString(-923277656) },
            { 9u, ResourceStrings2.GetString(-923277695) },
            { 10u, ResourceStrings2.GetString(-923277669) },
            { 11u, ResourceStrings2.GetString(-923277706) },
            { 12u, ResourceStrings2.GetString(-923277746) },
            { 13u, ResourceStrings2.GetString(-923277785) },
            { 14u, ResourceStrings2.GetString(-923277762) },
            { 15u, ResourceStrings2.GetString(-923277816) },
            { 16u, ResourceStrings2.GetString(-923277342) },
            { 17u, ResourceStrings2.GetString(-923277316) },
            { 18u, ResourceStrings2.GetString(-923277354) },
            { 19u, ResourceStrings2.GetString(-923277406) }
        };
        SecondaryCodes = new Dictionary<uint, string> {
            { 0x80000000u, ResourceStrings2.GetString(-923277998) },
            { 1u, ResourceStrings2.GetString(-923278043) },
            { 2u, ResourceStrings2.GetString(-923277383) },
            { 3u, ResourceStrings2.GetString(-923277421) },
            { 4u, ResourceStrings2.GetString(-923277461) },
            { 5u, ResourceStrings2.GetString(-923277500) },
            { 6u, ResourceStrings2.GetString(-923277475) },
            { 7u, ResourceStrings2.GetString(-923277513) },
            { 8u, ResourceStrings2.GetString(-923277553) },
            { 9u, ResourceStrings2.GetString(-923277544) },
            { 10u, ResourceStrings2.GetString(-923272961) },
            { 11u, ResourceStrings2.GetString(-923273002) },
            { 12u, ResourceStrings2.GetString(-923273053) },
            { 13u, ResourceStrings2.GetString(-923273030) },
            { 14u, ResourceStrings2.GetString(-923273068) },
            { 15u, ResourceStrings2.GetString(-923273105) },
            { 16u, ResourceStrings2.GetString(-923273094) }
        };
        TertiaryCodes = new Dictionary<uint, string> {
            { 0x80000000u, ResourceStrings2.GetString(-923277998) },
            { 1u, ResourceStrings2.GetString(-923278043) },
            { 4u, ResourceStrings2.GetString(-923273134) }
        };
    }
}
