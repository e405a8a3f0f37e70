using SelneNo;

internal class GrayscalePixelWriter2 : PixelDecoder
{
    [System.Runtime.CompilerServices.SpecialName]
    public override PixelDataFormat GetPixelFormat()
    {
        return PixelDataFormat.Grayscale;
    }

    public override int DecodeByte(byte color, byte[] dst, int dstOffset)
    {
        // One byte per grayscale pixel, copied unchanged.
        dst[dstOffset] = color;
        return 1;
    }

    public override int DecodeBytes(byte[] srcBuffer, byte[] dst, int dstOffset, int elementsNumber)
    {
        // Copies from the start of srcBuffer. Array.Copy throws if either range overruns.
        System.Array.Copy(srcBuffer, 0, dst, dstOffset, elementsNumber);
        return elementsNumber;
    }
}
