/*
 * Three pixel colour layouts stored as int; Grayscale8Bit is the zero default.
 */
namespace ZenviNor.FileFormats.Dicom
{
    public enum ColorType : int
    {
        Grayscale8Bit = 0,
        Grayscale16Bit = 1,
        Rgb24Bit = 2
    }
}
