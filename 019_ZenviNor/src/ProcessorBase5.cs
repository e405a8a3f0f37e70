/// <summary>
/// Visitor base that casts every node to ResourceReference, calls ToRectangle on its resource, and
/// then passes the reference to Apply. TryProcess accepts every node.
/// </summary>
internal abstract class ProcessorBase5 : ForwardingVisitorBase
{
	protected abstract void Apply(ResourceReference reference, DeviceContext context);
	public override void ProcessNode(FileCacheKey node, DeviceContext context)
	{
		ResourceReference reference = (ResourceReference)node;
		reference.GetResource().ToRectangle();
		Apply(reference, context);
	}

	internal override bool TryProcess(FileCacheKey node, DeviceContext context) => true;
}
