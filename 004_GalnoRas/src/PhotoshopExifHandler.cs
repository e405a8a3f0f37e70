/*
 * Keeps EXIF data in a Photoshop image resource block identified by ExifData1Photoshop7, decoding
 * it on read and replacing the block on write.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Standards.Exif;
using System.IO;

internal sealed class PhotoshopExifHandler : ImageResourceSection, IExifHolder
{
    public bool HasExif()
    {
        ImageResourceBlock imageResourceBlock = FindBlock(ImageResourceID.ExifData1Photoshop7);
        return imageResourceBlock != null;
    }

    /// <summary>
    /// Returns null when the block is absent; otherwise it decodes the block's bytes through an
    /// in-memory stream.
    /// </summary>
    public ExifPackage Exif()
    {
        ImageResourceBlock imageResourceBlock = FindBlock(ImageResourceID.ExifData1Photoshop7);
        if (imageResourceBlock == null)
        {
            return null;
        }

        ExifPackage result;
        using (MemoryStream input = new MemoryStream(imageResourceBlock.Data))
        {
            ExifCodec codec = new ExifCodec(input);
            ExifPackage result2 = codec.ReadPackage();
            result = result2;
        }

        return result;
    }

    /// <summary>
    /// Always returns an empty array, whatever the section holds.
    /// </summary>
    public byte[] ExifBytes()
    {
        return new byte[0];
    }

    public void SetExif(ExifPackage package)
    {
        WriteExif(package, ByteOrder.LittleEndian);
    }

    /// <summary>
    /// Removes the existing EXIF block before appending the new one; SetExif always writes
    /// little-endian.
    /// </summary>
    public void WriteExif(ExifPackage package, ByteOrder endianness)
    {
        Clear();
        byte[] data = ExifCodec.ToBytes(package, endianness);
        ImageResourceBlock imageResourceBlock = new ImageResourceBlock("8BIM", ImageResourceID.ExifData1Photoshop7, null, data, 0L, 12);
        AppendBlock(imageResourceBlock);
    }

    public void Clear()
    {
        RemoveBlock(ImageResourceID.ExifData1Photoshop7);
    }
}
