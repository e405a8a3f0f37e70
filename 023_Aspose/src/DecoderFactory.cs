/*
 * Selects a decoder from the compression type, configures it, and then gives every created decoder
 * the same buffer factory and decode options. CCITT RLE, Fax3 and Fax4 share one decoder class, as
 * do old-style and new JPEG and the two deflate variants.
 */
using System;

internal static class DecoderFactory {
    public static DecoderBase Create(CompressionOptions options, int width, int rows, BufferFactory3 bufferFactory, DecodeOptions2 decodeOptions) {
        CompressionType compression = options.mej();
        DecoderBase decoder;
        switch (compression) {
        case CompressionType.None:
            decoder = new WrapperPipe(options, width, rows);
            break;
        case CompressionType.CcittRle:
        case CompressionType.CcittFax3:
        case CompressionType.CcittFax4:
            decoder = new FaxDecoder(options, width, rows);
            break;
        case CompressionType.Lzw:
            // LZW and deflate both receive options.mer(), the first mfh() entry and width * mer().
            // LZW additionally gets mey() and v = 8.
            decoder = new LzwDecoder(options, width, rows){t = options.mey(), B = (int)options.mer(), d = (int)options.mfh()[0], n = width * options.mer(), v = 8};
            break;
        case CompressionType.AdobeDeflate:
        case CompressionType.Deflate:
            DeflateDecoder deflate = new DeflateDecoder(options, width, rows);
            deflate.c((int)options.mer());
            deflate.d((int)options.mfh()[0]);
            deflate.v(width * options.mer());
            decoder = deflate;
            break;
        case CompressionType.Ojpeg:
        case CompressionType.Jpeg:
            decoder = new JpegDecoder2(options, width, rows);
            break;
        case CompressionType.Packbits:
            decoder = new PackBitsDecoder(options, width, rows);
            break;
        default:
            // Any other compression type throws here, with its name appended to the message,
            // before any decoder is configured.
            throw new System.ArgumentOutOfRangeException(string.Concat(ResourceCache.Lookup(596804196), options.mej().ToString()));
        }
        decoder.d = bufferFactory;
        decoder.v = decodeOptions;
        return decoder;
    }
}
