/*
 * Builds an EXIF block from JPEG EXIF data by copying its common, EXIF and GPS tag sets and its
 * byte order. Null input returns null.
 */
using ZenviNor.Exif;

internal static class ExifConverter
{
    public static ExifBlockBuilder FromJpegExif(JpegExifData jpegData)
    {
        if (jpegData == null)
        {
            return null;
        }

        var exifDict = new ExifBlockBuilder(jpegData.CommonTags, jpegData.ExifTags, jpegData.GPSTags)
        {
            IsBigEndian = jpegData.IsBigEndian
        };

        // No thumbnail is carried over into the new block.
        exifDict.SetThumbnail(null);

        return exifDict;
    }
}
