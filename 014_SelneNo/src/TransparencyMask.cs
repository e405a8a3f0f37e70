/*
 * Keeps a transparency flag per pixel for an image of a stored size and applies the flags to pixel
 * buffers that cover a rectangle of that image. The mask is indexed as y * width + x in
 * whole-image coordinates, while the output buffers start at the rectangle's top-left corner.
 */
using SelneNo;
using SelneNo.FileFormats.Bmp;

internal sealed class TransparencyMask
{
    private Size imageSize;
    private bool[] mask;

    public Size GetImageSize()
    {
        return imageSize;
    }

    public void SetImageSize(Size value)
    {
        imageSize = value;
    }

    public bool[] GetTransparencyMask()
    {
        return mask;
    }

    public void SetTransparencyMask(bool[] value)
    {
        mask = value;
    }

    public bool IsCompatibleImage(Image image)
    {
        // Only a BmpImage with no alpha channel of its own and exactly the stored size can use
        // this mask.
        if (!(image is BmpImage))
        {
            return false;
        }

        if (image.HasAlphaChannel())
        {
            return false;
        }

        return image.Size == GetImageSize();
    }

    public void ApplyMask(int[] pixels, Rectangle area)
    {
        if (GetTransparencyMask() == null)
        {
            return;
        }

        int index = 0;
        for (int y = area.Top; y < area.Bottom; y++)
        {
            int rowOffset = y * GetImageSize().Width;
            for (int x = area.Left; x < area.Right; x++)
            {
                if (GetTransparencyMask()[rowOffset + x])
                {
                    // XOR toggles the constant's bits, so masking a pixel twice restores it.
                    pixels[index] ^= -16777216;
                }

                index++;
            }
        }
    }

    public void ApplyMask(byte[] pixels, Rectangle area)
    {
        if (GetTransparencyMask() == null)
        {
            return;
        }

        // Starting at 3 and stepping by 4 sets only the last byte of each 4-byte pixel: 0 where
        // the mask is true, 255 elsewhere.
        int index = 3;
        for (int y = area.Top; y < area.Bottom; y++)
        {
            int rowOffset = y * GetImageSize().Width;
            for (int x = area.Left; x < area.Right; x++)
            {
                pixels[index] = (byte)(GetTransparencyMask()[rowOffset + x] ? 0 : 255);
                index += 4;
            }
        }
    }
}
