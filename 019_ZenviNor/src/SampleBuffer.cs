/// <summary>
/// Holds one float sample array; the getter returns the stored reference as set.
/// </summary>
sealed class SampleBuffer : ArrayHolderBase
{
    private float[] samples;

    public float[] GetSamples()
    {
        SampleBuffer buffer = this;
        return buffer.samples;
    }

    public void SetSamples(float[] values)
    {
        this.samples = values;
    }
}
