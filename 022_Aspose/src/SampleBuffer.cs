/// <summary>
///     Holds a set of sample values
/// </summary>
internal sealed class SampleBuffer
{
    /// <summary>
    ///     Sample values
    /// </summary>
    private double[] values;

    /// <summary>
    ///     Initializes a new instance of the <see cref="SampleBuffer" /> class.
    /// </summary>
    public SampleBuffer()
    {
    }

    /// <summary>
    ///     Gets sample values
    /// </summary>
    /// <returns>
    ///     Sample values
    /// </returns>
    public double[] GetValues()
    {
        // Null until values are set; the array is returned by reference, not copied.
        return this.values;
    }

    /// <summary>
    ///     Sets sample values
    /// </summary>
    /// <param name="value">
    ///     Sample values
    /// </param>
    public void SetValues(double[] value)
    {
        this.values = value;
    }
}
