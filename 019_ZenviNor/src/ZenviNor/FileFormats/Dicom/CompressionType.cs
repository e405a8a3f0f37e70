/*
 * Four compression kinds stored as int; None is the zero default.
 */
namespace ZenviNor.FileFormats.Dicom
{
    public enum CompressionType : int
    {
        None = 0,
        Jpeg = 1,
        Jpeg2000 = 2,
        Rle = 3
    }
}
