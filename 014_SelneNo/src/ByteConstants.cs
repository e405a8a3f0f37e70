/// <summary>
/// Holds a shared two-element byte array with the values 0 and 1.
/// </summary>
internal static class ByteConstants
{
    public static readonly byte[] BinaryDigits = new byte[2] { 0, 1 };
}
