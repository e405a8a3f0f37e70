/// <summary>
/// Adapts the object-typed cell and border hooks of LayoutMetricsProvider to float-array
/// transforms. DrawCell casts its three buffers to float[] and forwards them to ForwardTransform,
/// and DrawBorder does the same for InverseTransform, so any other array type throws
/// InvalidCastException. Offsets, strides and lengths pass through unchanged to the subclass, and
/// the border width is fixed at 4.
/// </summary>
internal abstract class FloatBlockTransformBase : LayoutMetricsProvider
{
    public abstract void ForwardTransform(float[] first, int firstOffset, int firstStride, int firstLength, float[] second, int secondOffset, int secondStride, int secondLength, float[] result, int resultOffset, int resultStride);

    public abstract void InverseTransform(float[] first, int firstOffset, int firstStride, int firstLength, float[] second, int secondOffset, int secondStride, int secondLength, float[] result, int resultOffset, int resultStride);

    protected FloatBlockTransformBase()
    {
    }

    public override int GetBorderWidth()
    {
        return 4;
    }

    public override void DrawCell(object first, int firstOffset, int firstStride, int firstLength, object second, int secondOffset, int secondStride, int secondLength, object result, int resultOffset, int resultStride)
    {
        ForwardTransform((float[])first, firstOffset, firstStride, firstLength, (float[])second, secondOffset, secondStride, secondLength, (float[])result, resultOffset, resultStride);
    }

    public override void DrawBorder(object first, int firstOffset, int firstStride, int firstLength, object second, int secondOffset, int secondStride, int secondLength, object result, int resultOffset, int resultStride)
    {
        InverseTransform((float[])first, firstOffset, firstStride, firstLength, (float[])second, secondOffset, secondStride, secondLength, (float[])result, resultOffset, resultStride);
    }
}
