/// <summary>
/// Keeps a ComponentInfo and a thread number from construction, both read-only afterwards.
/// </summary>
internal sealed class RowSource : ChannelBase
{
    private readonly ComponentInfo strategyHandler;
    private readonly int threadNum;

    public RowSource(ComponentInfo strategyHandler, int threadNum)
    {
        this.strategyHandler = strategyHandler;
        this.threadNum = threadNum;
    }
}
