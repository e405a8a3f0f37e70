/// <summary>
/// Removes a visited node from its parent container.
/// </summary>
internal sealed class ItemDetacher : IVisitor4
{
	/// <summary>
	/// Removes the node from its parent if the parent holds it.
	/// </summary>
	/// <param name="data">The visited node.</param>
	public void Visit(VisitableNode data)
	{
		if (data.PrimaryRef.GetParent() != null)
		{
			var parent = (ContainerElement)data.PrimaryRef.GetParent();

			if (parent.IndexOfChild(data.PrimaryRef) >= 0)
			{
				parent.RemoveChild(data.PrimaryRef);
			}
		}
	}
}
