/// <summary>
/// Sets the output to NodeTextFormatter's text for each node processed.
/// </summary>
internal sealed class NodeStringifier : NodeProcessorBase
{
	public NodeStringifier()
	{
	}

	protected override void ProcessNode()
	{
		SetOutput(NodeTextFormatter.Format(CurrentNode()));
	}
}
