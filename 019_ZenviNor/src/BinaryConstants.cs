/// <summary>
/// Holds one shared two-byte array, MarkerBytes, containing 0 then 1.
/// </summary>
internal static class BinaryConstants
{
    public static readonly byte[] MarkerBytes = new byte[]
    {
    0,
    1
    };
}
