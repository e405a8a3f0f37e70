/// <summary>
/// Sealed subclass of aic that adds only a parameterless constructor.
/// </summary>
internal sealed class DefaultEmptyTwo : aic
{
    public DefaultEmptyTwo()
    {
    }
}
