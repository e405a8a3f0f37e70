/*
 * Holds a single display name, "Hard Light", in a read-only array field.
 */
using SelneNo;

internal static class FormatNames
{
    internal readonly static string[] Names = new string[1] { "Hard Light" };
}
