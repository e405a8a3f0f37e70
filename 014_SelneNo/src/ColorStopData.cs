/// <summary>
/// Bundles a weight, a color and a sample array, all set in the constructor. Only the weight can
/// change afterwards, and the samples array is stored as passed, so changes the caller makes to it
/// show through GetSamples.
/// </summary>
[TagAttribute]
internal sealed class ColorStopData
{
    private float weight;

    private ArgbColor brush;

    private float[] samples;

    public ColorStopData(float num, ArgbColor color, float[] array)
    {
        this.SetWeight(num);
        this.SetBrush(color);
        this.SetSamples(array);
    }

    public float GetWeight()
    {
        return this.weight;
    }

    public void SetWeight(float num)
    {
        this.weight = num;
    }

    public ArgbColor GetBrush()
    {
        return this.brush;
    }

    private void SetBrush(ArgbColor color)
    {
        this.brush = color;
    }

    public float[] GetSamples()
    {
        return this.samples;
    }

    private void SetSamples(float[] array)
    {
        this.samples = array;
    }
}
