/// <summary>
/// Holds a two-dimensional int coefficient table and a uint weight array, marked for field-based
/// serialization, behind plain getters and setters that neither copy nor validate.
/// </summary>
[Configuration(FormatKind.Fields)]
internal sealed class ChannelTables
{
    [Serialized]
    private int[,] coefficients;
    [Serialized]
    private uint[] weights;

    [DefaultConstructor]
    public ChannelTables()
    {
    }

    public int[,] GetCoefficients()
    {
        return this.coefficients;
    }

    public void SetCoefficients(int[,] value)
    {
        this.coefficients = value;
    }

    public uint[] GetWeights()
    {
        return this.weights;
    }

    public void SetWeights(uint[] value)
    {
        this.weights = value;
    }
}
