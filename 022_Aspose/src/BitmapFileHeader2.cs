/// <summary>
/// Plain record of bitmap file header fields; all are zero except the preset signature.
/// </summary>
internal sealed class BitmapFileHeader2
{
    internal uint fileSize;

    internal ushort reserved1;

    internal ushort reserved2;

    internal uint dataOffset;

    internal ushort signature = 19778;

    internal BitmapFileHeader2()
    {
    }
}
