/// <summary>
/// Holds three static character arrays that every user of the class shares, so a change to an
/// element is seen by all of them.
/// </summary>
internal sealed class DelimiterTables
{
    internal static char[] WhitespaceChars;
    internal static char[] NewlineChars;
    internal static char[] TrimChars;
}
