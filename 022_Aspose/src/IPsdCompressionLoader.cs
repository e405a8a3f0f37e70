/*
 * Reports a compression method and creates a PSD raster loader from a container, offset, header,
 * block writer, two stream sources and load options; unlike ILoaderFactory it takes a block writer
 * rather than a palette.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.Sources;

internal interface IPsdCompressionLoader {
    CompressionMethod GetCompressionMethod();
    IPsdRasterLoader CreateLoader(StreamContainer container, Int64 offset, PsdHeader2 header, IRasterBlockWriter writer, StreamSource firstSource, StreamSource secondSource, LoadOptions loadOptions);
}
