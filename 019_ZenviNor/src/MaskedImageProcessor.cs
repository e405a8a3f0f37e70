/*
 * Base for renderers that take a ProfileRecord2. RenderTo casts the record and forwards it to the
 * subclass's ExecuteTyped. ApplyBitmapMask is a static helper: it brings an image to 32-bit ARGB
 * and then clears every pixel whose bit in a 1-bit mask is off. The mask tiles across the image
 * from a given offset.
 */
using System.Runtime.InteropServices;

internal abstract class MaskedImageProcessor : ForwardingRenderer
{
    /// <summary>
    /// A record that is not a ProfileRecord2 makes this cast throw before ExecuteTyped runs.
    /// </summary>
    public override void RenderTo(FileCacheKey record, DeviceContext context)
    {
        ExecuteTyped((ProfileRecord2)record, context);
    }

    protected abstract void ExecuteTyped(ProfileRecord2 record, DeviceContext context);

    /// <summary>
    /// When source is already Format32bppArgb, the same object is changed in place and returned.
    /// Otherwise a converted copy is masked, and source keeps its pixels.
    /// </summary>
    internal static RasterImage3 ApplyBitmapMask(RasterImage3 source, RasterImage3 mask, IntPoint offset)
    {
        RasterImage3 result=source;
        // The pixel loop below treats each pixel as one 32-bit int, so any other format is first
        // drawn into a new 32-bit ARGB image of the same size.
        if (((result) . GetHandle()) != PixelFormat3.Format32bppArgb)
        {
            result=(new RasterImage3(((source) . GetWidth()), ((source) . GetHeight()), PixelFormat3.Format32bppArgb));
            using (RenderBridge bridge = RenderBridge.FromHandle(result))
            {
                using (GraphicsState2 attributes = new GraphicsState2())
                {
                    attributes.SetData(WrapMode2.TileFlipXY);
                    bridge.SetShader(HintMode.HighQuality);
                    bridge.SetBounds(Clip.HighQualityBicubic);
                    bridge.Blit((Canvas2)source, (new IntRectangle(0, 0, ((result) . GetWidth()), ((result) . GetHeight()))), 0, 0, ((source) . GetWidth()), ((source) . GetHeight()), UnitKind.Pixel, attributes);
                }
            }

        }

        // The image and mask locks sit in nested try/finally blocks, so each is released even if a
        // later step throws; the mask is unlocked before the image.
        IndexRecord2 imageData = result.LockBits(new IntRectangle(0, 0, result.GetWidth(), result.GetHeight()), LockMode.ReadWrite, result.GetHandle());
        try
        {
            IndexRecord2 maskData=mask.LockBits(new IntRectangle(0, 0, mask.GetWidth(), mask.GetHeight()), LockMode.ReadWrite, PixelFormat3.Format1bppIndexed);
            try
            {
                System.IntPtr imagePointer=imageData.Handle();
                System.IntPtr maskPointer = maskData.Handle();
                // Pixel i, j sits at i * FirstIndex + j, so rows are taken as packed back to back,
                // FirstIndex ints apart.
                int[] imagePixels=new int[imageData.FirstIndex() * imageData.SecondIndex()];
                // Abs keeps the buffer size positive if the mask's row step is negative.
                byte[] maskBytes=new byte[System.Math.Abs(maskData.ThirdIndex()) * maskData.SecondIndex()];
                System.Runtime.InteropServices.Marshal.Copy(imagePointer, imagePixels, 0, imagePixels.Length);
                System.Runtime.InteropServices.Marshal.Copy(maskPointer, maskBytes, 0, maskBytes.Length);
                for (int i = 0; i < imageData.SecondIndex(); i++)
                {
                    for (int j = 0; j < imageData.FirstIndex(); j++)
                    {
                        int index=(i * imageData.FirstIndex()) + j;
                        // Modulo wraps the offset pixel into the mask, repeating it; adding the
                        // size back keeps a negative offset in range.
                        int maskX=((j + offset.GetX()) % mask.GetWidth() + mask.GetWidth()) % mask.GetWidth();
                        // Worked example: with offset (3, -2) on an 8 by 8 mask, pixel i 0, j 6
                        // gives maskX (9 % 8 + 8) % 8 = 1 and mask row (-2 % 8 + 8) % 8 = 6. The
                        // byte read is then at 6 * row step + 0.
                        int maskOffset=((((i + (offset.GetY())) % mask.GetHeight() + mask.GetHeight()) % mask.GetHeight()) * maskData.ThirdIndex()) + (maskX >> 3);
                        // Bits run from the most significant end, so maskX 1 tests 0x40 and maskX
                        // 8 tests 0x80 of the next byte.
                        byte bit=(byte)(128 >> (maskX & 7));
                        // A clear mask bit sets the whole pixel to 0, which is zero alpha and zero
                        // color; a set bit leaves the pixel unchanged.
                        if ((maskBytes[maskOffset] & (int)bit) != (int)bit)
                        {
                            imagePixels[index] = 0;
                        }
                    }

                }

                // The edited pixels must be copied back before UnlockBits in the finally block, or
                // the changes are lost.
                System.Runtime.InteropServices.Marshal.Copy(imagePixels, 0, imagePointer, imagePixels.Length);
            }
            finally
            {
                mask.UnlockBits(maskData);
            }
        }
        finally
        {
            result.UnlockBits(imageData);
        }
        return result;
    }
}
