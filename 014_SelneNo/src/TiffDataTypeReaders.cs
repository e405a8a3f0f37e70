using System.Collections.Generic;

using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.FileManagement;

internal static class TiffDataTypeReaders
{
    private static List<TiffReaderBase2> _readers;

    /// <summary>
    /// Initializes static members of the <see cref="TiffDataTypeReaders"/> class.
    /// </summary>
    static TiffDataTypeReaders()
    {
        // Order matters, because the first reader that accepts the directory decides the result.
        _readers = new List<TiffReaderBase2>
        {
            new TiffIfdLoader2(),
            new TiffIfdLoader(),
            new BinarySignatureDetector(),
            new TiffHeaderDetector(),
            new TiffDataTypeLoader(),
            new TiffDataTypeReader2(),
            new StringSignatureDetector(),
            new TiffDataTypeReader()
        };
    }

    /// <summary>
    /// Collects the data types that the image file directory at the given offset supports.
    /// </summary>
    /// <param name="reader">The TIFF stream reader.</param>
    /// <param name="offset">The offset of the image file directory.</param>
    /// <returns>The supported data types, or null if no reader accepts the directory.</returns>
    public static TiffDataType[] ReadTiffDataTypes(TiffStreamReader reader, long offset)
    {
        var tiffSupportedDataTypes = new List<TiffDataType>();

        foreach (var metaDataReader in _readers)
        {
            // The same list goes to every reader, so types added by a reader that then declines
            // stay in the list.
            if (metaDataReader.__nc1631c0bbf2beef213199b80(reader, offset, tiffSupportedDataTypes))
            {
                return tiffSupportedDataTypes.ToArray();
            }
        }

        // Null, not an empty array, means no reader accepted the directory.
        return null;
    }
}
