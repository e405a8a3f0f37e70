/*
 * Reports its compression method and creates an image data writer at a stream offset for a given
 * header and block reader.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

internal interface ICompressionWriter {
    CompressionMethod GetCompression();
    ImageDataReader CreateWriter(StreamContainer container, Int64 offset, PsdHeader2 header, IBlockReader reader);
}
