/// <summary>
/// Holds a sample table and a 3x4 matrix.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class LookupTableHolder
{
    [Serialized]
    private float[] samples = new float[65536];

    [Serialized]
    private float[,] matrix = new float[3, 4];

    /// <summary>
    /// Initializes a new instance of the <see cref="LookupTableHolder"/> class.
    /// </summary>
    [DefaultConstructor]
    public LookupTableHolder()
    {
    }

    /// <summary>
    /// Gets the samples.
    /// </summary>
    /// <returns>Returns the samples.</returns>
    public float[] GetSamples()
    {
        return this.samples;
    }

    /// <summary>
    /// Sets the samples.
    /// </summary>
    /// <param name="value">The samples.</param>
    public void SetSamples(float[] value)
    {
        this.samples = value;
    }

    /// <summary>
    /// Gets the matrix.
    /// </summary>
    /// <returns>Returns the matrix.</returns>
    public float[,] GetMatrix()
    {
        return this.matrix;
    }

    /// <summary>
    /// Sets the matrix.
    /// </summary>
    /// <param name="value">The matrix.</param>
    public void SetMatrix(float[,] value)
    {
        this.matrix = value;
    }
}
