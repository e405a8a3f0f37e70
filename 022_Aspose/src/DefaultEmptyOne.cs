/// <summary>
/// Sealed IdTableBase subclass that adds only a parameterless constructor.
/// </summary>
internal sealed class DefaultEmptyOne : IdTableBase
{
    public DefaultEmptyOne()
    {
    }
}
