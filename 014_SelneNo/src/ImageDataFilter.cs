/*
 * Encodes one component's scan. It builds a run coder from the scan header and its preset
 * parameters, then builds a block writer over the buffer from the given offset using that
 * component's quantized A entry. Finally it hands the writer to the coder.
 */
using System.Collections.Generic;

internal sealed class ImageDataFilter : ScanCodecBase
{
    private readonly IList<byte> buffer;
    private readonly int offset;
    private readonly JpegLsScanHeader scanHeader;
    private readonly int componentIndex;

    public ImageDataFilter(int componentIndex, IList<byte> buffer, int offset, JpegLsScanHeader scanHeader)
    {
        this.componentIndex = componentIndex;
        this.buffer = buffer;
        this.offset = offset;
        this.scanHeader = scanHeader;
    }

    public override void Process(BigEndianStreamWriter writer)
    {
        JpegLsRunCoder coder = CreateCodec(writer, scanHeader, scanHeader.GetPresetParameters());
        IBlockWriter blockWriter = CreateScanDecoder(componentIndex, buffer, offset, scanHeader, scanHeader.GetQuantizedA()[componentIndex]);
        coder.EncodeScan(componentIndex, blockWriter);
    }
}
