/// <summary>
/// Adds nothing to IdTableBase beyond an explicit parameterless constructor.
/// </summary>
internal sealed class OptionalParameters : IdTableBase
{
    public OptionalParameters()
    {
    }
}
