/*
 * Encodes one JPEG-LS scan. It creates a codec that writes to the destination stream with the
 * header's preset parameters and wraps each component's sample buffer in a block writer. It then
 * hands all writers to the codec's line-interleaved or sample-interleaved writer.
 */
using System;
using SelneNo.FileFormats.Jpeg;

internal sealed class ScanWriter: ScanCodecBase
{
    private readonly System.Collections.Generic.IList<byte>[] components;
    private readonly int[] strides;
    private readonly JpegLsScanHeader info;
    public ScanWriter(System.Collections.Generic.IList<byte>[] components, int[] strides, JpegLsScanHeader info)
    {
        this.components = components;
        this.strides = strides;
        this.info = info;
    }
    public override void Process(BigEndianStreamWriter dstStream)
    {
        JpegLsCodecBase resultFileBytes = CreateCodec(dstStream, this.info, this.info.GetPresetParameters());
        // All arrays are indexed by component, so components, strides and GetQuantizedA() must
        // each hold at least GetComponentCount() entries.
        var results = new IBlockWriter[this.info.GetComponentCount()];
        for (int componentIndex = 0; componentIndex < this.info.GetComponentCount(); componentIndex++)
        {
            results[componentIndex] = CreateScanDecoder(componentIndex, this.components[componentIndex], this.strides[componentIndex], this.info, this.info.GetQuantizedA()[componentIndex]);
        }
        // Only Line and Sample interleaving are handled; any other mode throws
        // ArgumentOutOfRangeException after the writers are built.
        switch (this.info.GetInterleaveMode())
        {
            case JpegLsInterleaveMode.Line:
                resultFileBytes.WriteRGBInterleaveAsRLine(results);
                break;

            case JpegLsInterleaveMode.Sample:
                resultFileBytes.WriteRGBInterleaveAsRSample(results);
                break;

            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }
}
