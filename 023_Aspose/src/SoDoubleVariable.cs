/// <summary>
/// Represents a context created from an existing context.
/// </summary>
internal sealed class SoDoubleVariable : ContextBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SoDoubleVariable"/> class.
    /// </summary>
    /// <param name="source">The source.</param>
    internal SoDoubleVariable(ContextBase source)
        : base(source)
    {
    }
}
