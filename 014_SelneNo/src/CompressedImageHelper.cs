/*
 * Wraps raw compressed image bytes in an EmfPlusCompressedImage and writes those bytes back to a
 * BinaryWriter unchanged.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using System.IO;

internal static class CompressedImageHelper
{
    public static EmfPlusCompressedImage CreateCompressedImage(byte[] compressedImageData)
    {
        EmfPlusCompressedImage image = new EmfPlusCompressedImage();
        image.CompressedImageData = compressedImageData;
        return image;
    }

    public static void WriteCompressedImage(EmfPlusCompressedImage cImage, BinaryWriter writer)
    {
        writer.Write(cImage.CompressedImageData, 0, cImage.CompressedImageData.Length);
    }
}
