/*
 * Loads a raster image from a stream container, using load options and a given format version.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Ai;

internal interface IAiLoader {
    RasterImageBase LoadDocument(StreamContainer container, LoadOptions loadOptions, AiFormatVersion version);
}
