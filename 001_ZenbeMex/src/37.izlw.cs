/// <summary>
/// Holds static lookup arrays of attribute names beside int code arrays whose lengths match
/// pairwise. WrapAttributes and WrapAttributeTypes have 13 entries each, FillAttributes and
/// FillAttributeTypes have 9, and Keywords and FlagValues have 7, while OffsetAttributes and
/// ColorIndexes have 4 each. The fields are static and not readonly, so a write to any element is
/// seen by every reader, and editing only one array of a pair breaks the equal lengths.
/// </summary>
internal sealed class LookupTables
{
    internal static string[] WrapAttributes = new string[] { "type", "relative", "offset", "wrapDistanceLeft", "wrapDistanceRight", "wrapDistanceTop", "wrapDistanceBottom", "simplePos", "layoutInCell", "verticalAligment", "allowOverlap", "hPercent", "vPercent" };
    internal static int[] WrapAttributeTypes = new int[] { 3, 3, 3, 0, 0, 0, 0, 3, 6, 3, 2, 0, 0 };
    internal static string[] OffsetAttributes = new string[] { "visibility", "mode", "hoffset", "voffset" };
    internal static string[] FillAttributes = new string[] { "angle", "variant", "type", "method", "color", "color2", "opacity", "opacity2", "on" };
    internal static int[] FillAttributeTypes = new int[] { 3, 3, 3, 3, 8, 8, 3, 3, 2 };
    internal static string[] Keywords = new string[] { "visibility", "on", "offset", "color", "color2", "type", "opacity" };
    internal static int[] FlagValues = new int[] { 2, 2, 4, 8, 8, 3, 3 };
    internal static int[] ColorIndexes = new int[] { 28, 29, 31, 30 };
}
