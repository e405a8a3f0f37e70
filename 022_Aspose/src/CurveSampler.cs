internal sealed partial class CurveSampler : IValueSetter
{
    private double currentValue;
    private byte[][] lookupTables;
    private double[] samples;
    private ColorLayerBase layer;
    private bool enabled = true;

    public CurveSampler()
    {
        // Starts the current setting at 1 by calling SetValue rather than by assigning the field
        // directly.
        SetValue(1d);
    }
}
