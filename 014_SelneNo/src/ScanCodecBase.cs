/*
 * Base for JPEG-LS scan codecs whose Process writes to a BigEndianStreamWriter. Its helpers build
 * a ListSegmentCopier over a sample buffer and a JpegLsRunCoder configured over a BitWriter.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Jpeg;

internal abstract class ScanCodecBase
{
    public abstract void Process(BigEndianStreamWriter writer);

    public static IBlockWriter CreateScanDecoder(int component, IList<byte> buffer, int offset, JpegLsScanHeader header, int width)
    {
        // Rounds bits up to whole bytes, so 8 bits give 1 byte and 12 bits give 2; the stride is
        // width times that.
        var bytesPerSample = (header.GetBitsPerSample() + 7) / 8;
        var stride = width * bytesPerSample;

        return new ListSegmentCopier(buffer, offset, bytesPerSample, stride);
    }

    protected static JpegLsRunCoder CreateCodec(BigEndianStreamWriter stream, JpegLsScanHeader header, JpegLsPresetCodingParameters parameters)
    {
        FieldLayout layout = JpegLsCodecBase.bxgm(header);
        var bitWriter = new BitWriter(stream);
        var coder = new JpegLsRunCoder(layout, header, bitWriter);
        coder.bxgn(parameters);
        return coder;
    }
}
