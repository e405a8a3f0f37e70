/// <summary>
/// Holds static sizes for 8- and 16-byte box headers, a 32-bit unsigned maximum box size, and a
/// 16-byte UUID value with its length.
/// </summary>
internal sealed class LoaderConstants2
{
    public static int BoxHeaderSize = 8;
    public static int ExtendedBoxHeaderSize = 16;
    public static long MaxBoxSize = 0xFFFFFFFFL;
    public static int UuidSize = 16;

    public static byte[] UuidValue =
    {
        0xbe,
        0x7a,
        0xcf,
        0xcb,
        0x97,
        0xa9,
        0x42,
        0xe8,
        0x9c,
        0x71,
        0x99,
        0x94,
        0x91,
        0xe3,
        0xaf,
        0xac
    };
}
