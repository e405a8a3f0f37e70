/// <summary>
/// Mask data implementation that keeps its samples in a float array field.
/// </summary>
internal class FloatSampleBuffer : IMaskData
{
    private float[] samples;

    public FloatSampleBuffer() : base()
    {
    }
}
