/// <summary>
///     Holds two byte arrays.
/// </summary>
internal sealed class BytePair
{
    /// <summary>
    /// Both arrays are kept as passed, with no copy and no null check.
    /// </summary>
    internal byte[] First;
    internal byte[] Second;

    internal BytePair(byte[] first, byte[] second)
    {
        First = first;
        Second = second;
    }
}
