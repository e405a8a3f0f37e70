/// <summary>
/// A node matcher built from the given options, with the base flag set to true.
/// </summary>
internal sealed class ContextWrapper : NodeMatcherBase
{
    public ContextWrapper(ContextOptions2 options): base(options, true)
    {
    }
}
