/*
 * Fixed lists of FileFormat values, grouped by capability. Each list is a public static array
 * field, so any code can reassign it or overwrite its entries, and that changes the answer for all
 * callers.
 */
using Aspose.PSD;

sealed class FormatLists
{
    /// <summary>
    /// The readable, writable, loadable, savable and editable lists hold the same seven formats in
    /// the same order, but they are separate arrays, so changing one leaves the others as they are.
    /// </summary>
    public static FileFormat[] readableFormats = new FileFormat[]
    {
                    FileFormat.Tiff,
                    FileFormat.Jpeg,
                    FileFormat.Jpeg2000,
                    FileFormat.Png,
                    FileFormat.Gif,
                    FileFormat.Bmp,
                    FileFormat.Psd,
    };

    public static FileFormat[] writableFormats = new FileFormat[]
    {
                    FileFormat.Tiff,
                    FileFormat.Jpeg,
                    FileFormat.Jpeg2000,
                    FileFormat.Png,
                    FileFormat.Gif,
                    FileFormat.Bmp,
                    FileFormat.Psd,
    };

    public static FileFormat[] loadableFormats = new FileFormat[]
    {
                    FileFormat.Tiff,
                    FileFormat.Jpeg,
                    FileFormat.Jpeg2000,
                    FileFormat.Png,
                    FileFormat.Gif,
                    FileFormat.Bmp,
                    FileFormat.Psd,
    };

    public static FileFormat[] savableFormats = new FileFormat[]
    {
                    FileFormat.Tiff,
                    FileFormat.Jpeg,
                    FileFormat.Jpeg2000,
                    FileFormat.Png,
                    FileFormat.Gif,
                    FileFormat.Bmp,
                    FileFormat.Psd,
    };

    public static FileFormat[] previewFormats = new FileFormat[]
    {
                    FileFormat.Jpeg,
                    FileFormat.Png,
                    FileFormat.Bmp,
    };

    /// <summary>
    /// The thumbnail and preview lists overlap only in Jpeg.
    /// </summary>
    public static FileFormat[] thumbnailFormats = new FileFormat[]
    {
                    FileFormat.Tiff,
                    FileFormat.Jpeg,
                    FileFormat.Gif,
    };

    /// <summary>
    /// The export list is the seven-format set minus Gif.
    /// </summary>
    public static FileFormat[] exportFormats = new FileFormat[]
    {
                    FileFormat.Tiff,
                    FileFormat.Jpeg,
                    FileFormat.Jpeg2000,
                    FileFormat.Png,
                    FileFormat.Bmp,
                    FileFormat.Psd,
    };

    /// <summary>
    /// Both lossless entries also appear in the preview list.
    /// </summary>
    public static FileFormat[] losslessFormats = new FileFormat[]
    {
                    FileFormat.Png,
                    FileFormat.Bmp,
    };

    public static FileFormat[] editableFormats = new FileFormat[]
    {
                    FileFormat.Tiff,
                    FileFormat.Jpeg,
                    FileFormat.Jpeg2000,
                    FileFormat.Png,
                    FileFormat.Gif,
                    FileFormat.Bmp,
                    FileFormat.Psd,
    };

    public static FileFormat[] psdOnlyFormats = new FileFormat[]
    {
                    FileFormat.Psd,
    };
}
