/// <summary>
/// Has no members, and creating one has no effect.
/// </summary>
internal sealed class ParameterlessPlaceholder
{
    public ParameterlessPlaceholder()
    {
    }
}
