/*
 * Base for raster writers with two factory helpers. CreateRaster wraps a byte list in a
 * ScanlineWriter sized from the sampling width. CreateDecoder builds a predictive residual coder
 * over a bit writer on the sink and applies frame parameters to it.
 */
using System.Collections.Generic;

internal abstract class RasterBase
{
    public abstract void WriteTo(ByteSink sink);

    public static IBufferWriter3 CreateRaster(int index, IList<byte> data, int offset, SamplingInfo sampling, int rows)
    {
        // Rows are one bit per sample rounded up to whole bytes, so a width of 10 gives 2 bytes
        // per row.
        int bytesPerRow = (sampling.GetMaxWidth() + 7) / 8;
        int total = rows * bytesPerRow;
        return new ScanlineWriter(data, offset, bytesPerRow, total);
    }

    protected static PredictiveResidualCoder CreateDecoder(ByteSink sink, SamplingInfo sampling, FrameInfo frame)
    {
        PngHeader2 header = ContextRowCodec.CreateCodingState(sampling);
        BitWriter4 writer = new BitWriter4(sink);
        PredictiveResidualCoder coder = new PredictiveResidualCoder(header, sampling, writer);
        // Frame parameters are applied after construction, before the coder is returned.
        coder.ApplyParameters(frame);
        return coder;
    }
}
