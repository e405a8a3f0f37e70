/// <summary>
/// Handles every node by doing nothing, so nothing reaches the sink.
/// </summary>
internal sealed class PassThroughProcessor : RuleBase
{
    public PassThroughProcessor()
    { 
    }

    protected override void ProcessNode(IStyledNode2 node, RuleSink sink)
    {
    }
}
