/// <summary>
/// Shared static values: header, block and tag lengths, a 32-bit mask and a 16-byte array.
/// </summary>
internal sealed class ConstantTable
{
    public static int HeaderLength = 8;
    public static int BlockLength = 16;
    public static long MaskValue = 4294967295L;
    public static int TagLength = 16;
    public static byte[] DefaultKeyBytes = new byte[16];
}
