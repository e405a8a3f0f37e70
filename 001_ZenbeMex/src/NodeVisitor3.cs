/// <summary>
/// Abstract base whose subclasses define how Accept handles an INodeVisitorTarget.
/// </summary>
internal abstract class NodeVisitor3
	{
	    internal abstract void Accept(INodeVisitorTarget target);

	    protected NodeVisitor3()
	    {
	    }
	}
