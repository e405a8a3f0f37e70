/// <summary>
/// Three-byte-per-pixel transform whose constructor stores the encoder in ehn and
/// ColorFormat.Rgb24Format() in eho. PackRgb24 writes each int from offset as red, green, blue
/// bytes, dropping alpha: 0xFF102030 gives 0x10, 0x20, 0x30. CopyBytes copies the whole source
/// array.
/// </summary>
internal sealed class Rgb24Packer : ColorTransformBase
{
    public Rgb24Packer(IBufferEncoder encoder)
    {
        ehn = encoder;
        eho = ColorFormat.Rgb24Format();
    }

    protected override byte BytesPerPixel()
    {
        return 3;
    }

    protected override void CopyBytes(byte[] source, byte[] target)
    {
        System.Array.Copy(source, target, source.Length);
    }

    protected override void PackRgb24(int[] pixels, int offset, int count, byte[] target, int targetOffset = 0)
    {
        int output = targetOffset, input = offset;
        for (int i = 0; i < count; i++)
        {
            int pixel = pixels[input++];
            target[output++] = (byte) (pixel >> 16);
            target[output++] = (byte) (pixel >> 8);
            target[output++] = (byte) pixel;
        }
    }
}
