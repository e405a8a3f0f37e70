/*
 * Wraps raw compressed image bytes in an EmfPlusCompressedImage, and writes that image's whole
 * byte array back out with no length prefix.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

/// <summary>
/// Helper class for EmfPlusCompressedImage objects
/// </summary>
internal static class CompressedImageIO
{
    public static EmfPlusCompressedImage CreateCompressedImage(byte[] data)
    {
        EmfPlusCompressedImage image = new EmfPlusCompressedImage();
        image.CompressedImageData = data;
        return image;
    }

    public static void WriteCompressedImage(EmfPlusCompressedImage image, BinaryWriter writer)
    {
        writer.Write(image.CompressedImageData, 0, image.CompressedImageData.Length);
    }
}
