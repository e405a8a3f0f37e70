/// <summary>
/// Holds a name and the CacheContext it is resolved against. GetTarget looks the name up in the
/// container. ResolveText looks up the target's egps, returning that node's label for the
/// container, or null when a lookup fails or the label equals a fixed marker string.
/// </summary>
internal abstract class NamedReference2
{
	private string name;

	protected readonly CacheContext container;

	protected NamedReference2(CacheContext container)
	{
		this.container = container;
	}

	internal string ResolveText()
	{
		ContextBase2 target = GetTarget();
		if (target == null)
		{
			return null;
		}
		LabeledNode node = (LabeledNode)(object)container.eyog(target.egps(), (string)null);
		if (node == null)
		{
			return null;
		}
		string text = node.GetLabelForContext(container);
		if (text == StringTable.cgza(1247081335))
		{
			return null;
		}
		return text;
	}

	public string GetName()
	{
		return name;
	}

	public void SetName(string value)
	{
		name = value;
	}

	public ServiceHost GetTarget()
	{
		return (ServiceHost)(object)container.eyog(GetName(), StringTable.cgza(1247250033));
	}

	public CacheContext GetContainer()
	{
		return container;
	}
}
