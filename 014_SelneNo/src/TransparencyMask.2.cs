/*
 * Holds a per-pixel boolean mask for an image of a given size and applies it to pixel buffers that
 * cover a rectangle of that image. IsCompatibleBmp accepts only a BmpImage of the same size whose
 * cvws() is false. Both ApplyMask overloads do nothing when no mask is set.
 */
using SelneNo;
using SelneNo.FileFormats.Bmp;

internal sealed class TransparencyMask
{
    private Size imageSize;
    private bool[] mask;
    public TransparencyMask()
    {
    }
    public Size GetImageSize()
    {
        return imageSize;
    }
    public void SetImageSize(Size value)
    {
        imageSize = value;
    }
    public bool[] GetMask()
    {
        return mask;
    }
    public void SetMask(bool[] value)
    {
        mask = value;
    }
    public bool IsCompatibleBmp(Image image)
    {
        return image is BmpImage && !image.cvws() && image.Size == GetImageSize();
    }
    public void ApplyMask(int[] pixels, Rectangle rectangle)
    {
        if (GetMask() == null)
            return;
        int index = 0;
        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
        {
            // The mask is indexed as y * width + x, with the image width as the row width. For
            // example, width 10 and y 2 give row offset 20.
            int rowOffset = y * GetImageSize().Width;
            for (int x = rectangle.Left; x < rectangle.Right; x++)
            {
                // XOR on the top byte flips alpha for masked pixels, so 0xff becomes 0 and 0
                // becomes 0xff. The buffer holds only the rectangle, row by row from index 0.
                if (GetMask()[rowOffset + x])
                    pixels[index] ^= unchecked((int)0xff000000);
                index++;
            }
        }
    }
    public void ApplyMask(byte[] pixels, Rectangle rectangle)
    {
        if (GetMask() == null)
            return;
        // Pixels are 4-byte groups, and index 3 points at the fourth byte of each group. That byte
        // becomes 0 for masked pixels and 0xff for the rest.
        int index = 3;
        for (int y = rectangle.Top; y < rectangle.Bottom; y++)
        {
            int rowOffset = y * GetImageSize().Width;
            for (int x = rectangle.Left; x < rectangle.Right; x++)
            {
                pixels[index] = (byte)(GetMask()[rowOffset + x] ? 0 : 0xff);
                index += 4;
            }
        }
    }
}
