/// <summary>
/// Abstract base that forwards to a wrapped read context.
/// </summary>
internal abstract class ForwardingBase : ReadContext
{
    /// <summary>
    /// Initializes a new instance wrapping the specified read context.
    /// </summary>
    protected ForwardingBase(ReadContext context)
        : base(context)
    {
    }
}
