/*
 * Reports its PSD compression method and decodes image data from a stream, using a long value, a
 * header and a block decoder.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;

internal interface IPsdCompressionReader
{
    SelneNo.FileFormats.Psd.CompressionMethod GetCompressionMethod();
    DecodedImage ReadImageData(
        SelneNo.StreamContainer p0, 
        long p1,
        PsdHeader p2,
        IBlockDecoder p3);
}
