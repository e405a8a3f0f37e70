/// <summary>
/// Execute only forwards to the inherited call and does no other work.
/// </summary>
internal sealed class StepExecutor : CadSectionWriter
{
    protected override void Execute()
    {
        __nacf30b44d57834a45a6e242d();
    }
}
