/// <summary>
/// Gives a resampler with a fixed mode and two passes that walk the buffer in steps of bps.
/// TryResample steps from the end toward the start, and TryResampleBounded steps from the start
/// toward the end. Both return true in every case, so a caller cannot tell success from failure by
/// the result.
/// </summary>
internal sealed class BlockTransform : ResamplerBase2
{
    [System.Runtime.CompilerServices.SpecialName]
    public override TransformKind GetSamplingMode()
    {
        return TransformKind.LSB;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool __n3f8e35d387752ae164a6add4()
    {
        return true;
    }
    public override bool TryResample(IntView data, IntView dataOut, int samples, int bps, int[] state)
    {
        // The helper call comes before the loop, so it sees data before any block has been
        // processed.
        ArrayOps.__nd59ef595bd37655a3dc19e79(data, bps);
        int i;
        // With samples = 12 and bps = 4, i takes the values 8 and then 4, and the loop stops
        // before 0. Block i is paired with block i - bps, so the first block is never the target
        // inside the loop.
        for (i = samples - bps; i > 0; i -= bps)
        {
            ArrayOps.__nd19ef0d5748c064d95af9c4b(data, i, data, i - bps, dataOut, 0, i);
        }
        // A fresh buffer of bps elements is handed to the final call together with data, so the
        // leading block is handled after the loop.
        IntView d = IntView.Allocate(bps);
        ArrayOps.__nd19ef0d5748c064d95af9c4b(data, d, dataOut, 0);
        return true;
    }
    public override bool TryResampleBounded(IntView data, IntView dataOut, int samples, int bps, int[] state)
    {
        // Only bps is passed here, before any buffer is touched.
        ArrayOps.__nf9cfd931853057c51ab31a6f(bps);
        IntView offset = IntView.Allocate(bps);
        ArrayOps.__n6609a72f6d222dff62d681d0(offset, data, dataOut);
        // With samples = 12 and bps = 4, i takes the values 4 and then 8. Each step reads dataOut
        // at i - bps, which the call above or the step before has already written, so the blocks
        // must be processed in ascending order.
        for (int i = bps; i < samples; i += bps)
        {
            ArrayOps.__n6609a72f6d222dff62d681d0(dataOut, i - bps, data, i, dataOut, i);
        }
        return true;
    }
}
