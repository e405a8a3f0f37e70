/// <summary>
/// Context type built on ArgbShiftHolder and ContextBase that adds only a parameterless
/// constructor.
/// </summary>
internal sealed class ArgbShiftContext : ArgbShiftHolder, ContextBase
{
    public ArgbShiftContext()
    {
    }
}
