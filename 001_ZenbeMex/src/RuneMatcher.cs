/// <summary>
/// Declares MatchBytes for a Rune over a char slice or a byte slice, each returning int.
/// </summary>
internal abstract class RuneMatcher
{
    internal abstract int MatchBytes(Rune rune, ArraySlice<char> data);

    internal abstract int MatchBytes(Rune rune, ArraySlice<byte> data);
}
