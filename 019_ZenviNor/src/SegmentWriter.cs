/*
 * Encodes one image component. The coder is built from the sampling info's scan table and writes
 * to the sink. The component's bytes are given, through a raster view, the stride and that
 * component's horizontal scale, then encoded as a line.
 */
using System.Collections.Generic;

internal sealed class SegmentWriter : RasterBase
{
    private readonly IList<byte> data;

    private readonly int stride;

    private readonly SamplingInfo samplingInfo;

    private readonly int componentIndex;

    public SegmentWriter(int componentIndex, IList<byte> data, int stride, SamplingInfo samplingInfo)
    {
        this.componentIndex = componentIndex;
        this.data = data;
        this.stride = stride;
        this.samplingInfo = samplingInfo;
    }

    public override void WriteTo(ByteSink sink)
    {
        PredictiveResidualCoder coder = CreateDecoder(sink, samplingInfo, samplingInfo.GetScanTable());
        // componentIndex selects the horizontal scale, so it must be a valid index into
        // GetHorizontalScales().
        IBufferWriter3 buffer = CreateRaster(componentIndex, data, stride, samplingInfo, samplingInfo.GetHorizontalScales()[componentIndex]);
        coder.EncodeLine(componentIndex, buffer);
    }
}
