/// <summary>
/// Holds a run count and a RunEntry array; the constructor assigns nothing.
/// </summary>
internal sealed class RunState : AiWriterBase
{
    private int count;
    private RunEntry[] runs;
    public RunState()
    {
    }
}
