/// <summary>
/// Empty sealed class with only a parameterless constructor.
/// </summary>
internal sealed class SerializerPlaceholder
{
    public SerializerPlaceholder()
    {
    }
}
