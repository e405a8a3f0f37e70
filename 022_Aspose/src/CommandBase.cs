/// <summary>
/// Sealed compression handler that has no state and only a parameterless constructor.
/// </summary>
internal sealed class CommandBase : ICompressionHandler
{
    public CommandBase()
        : base()
    {
    }
}
