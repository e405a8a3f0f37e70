/// <summary>
/// Wraps an array of layer records, which the parameterless constructor leaves null.
/// </summary>
internal sealed class LayerSet
{
    private LayerRecord[] layers;

    public LayerSet()
    {
    }
}
