/// <summary>
/// Pairs a name with an array of float values, both replaced by the constructor arguments.
/// </summary>
internal sealed class LayerDescriptor2
{
    internal string Name = string.Empty;
    internal float[] Values = new float[0];

    public LayerDescriptor2(string name, float[] values)
    {
        this.Name = name;
        this.Values = values;
    }
}
