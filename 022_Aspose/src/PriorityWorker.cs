/// <summary>
/// A ValueNodeBase subtype built with base argument 15 and a private running flag.
/// </summary>
internal sealed class PriorityWorker: ValueNodeBase
{
    private bool isRunning;
    public PriorityWorker() : base(15)
    {
    }
}
