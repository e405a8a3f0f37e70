/// <summary>
/// Empty sealed type with only a public parameterless constructor.
/// </summary>
internal sealed class DefaultContext
{
    public DefaultContext()
    {
    }
}
