/// <summary>
/// Shares one array holding bytes 0 and 1; readonly guards only the reference, not its elements.
/// </summary>
internal static class BitConstants
{
    public static readonly byte[] BitPair = new byte[2]{0, 1};
}
