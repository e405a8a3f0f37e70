/// <summary>
/// Static sizes set once in the type initializer: blocks of 8 and 16, a 32-bit low mask, and a
/// 16-byte array.
/// </summary>
internal sealed class Constants2
{
public static int SmallBlockSize;
public static int BlockSize;
public static long UInt32Mask;
public static int KeySize;
public static byte[] KeyBytes;
static Constants2()
{
	Constants2.SmallBlockSize = 8;
	Constants2.BlockSize = 16;
	Constants2.UInt32Mask = 4294967295L;
	Constants2.KeySize = 16;
	Constants2.KeyBytes = new byte[16];
}
}
