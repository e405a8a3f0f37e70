/// <summary>
/// Exposes two typed references, a ParameterRegistry and an ItemsHolder, as entries of the
/// inherited property container. The constructor registers one ActionBinding for each, pairing a
/// reader and a writer delegate with the expected type and a one-element key array. Generic code
/// can then get and set the fields by key. The writers cast the incoming object, so a value of
/// another type throws InvalidCastException.
/// </summary>
internal sealed class PropertyBindingSet : PropertyContainer
{
	private ParameterRegistry primaryTarget;
	private ItemsHolder secondaryTarget;

	public PropertyBindingSet()
	{
		this.entries.Add(new ActionBinding(new ValueFactory<object>(this.ReadPrimary), new System.Action<object>(this.WritePrimary), typeof(ParameterRegistry), new string[]{StringTable.GetString(1522753096)}));
		this.entries.Add(new ActionBinding(new ValueFactory<object>(this.ReadSecondary), new System.Action<object>(this.WriteSecondary), typeof(ItemsHolder), new string[]{StringTable.GetString(1522753083)}));
	}

	public ParameterRegistry GetPrimaryTarget()
	{
		return this.primaryTarget;
	}

	public void SetPrimaryTarget(ParameterRegistry a)
	{
		this.primaryTarget = a;
	}

	public ItemsHolder GetSecondaryTarget()
	{
		return this.secondaryTarget;
	}

	public void SetSecondaryTarget(ItemsHolder a)
	{
		this.secondaryTarget = a;
	}

	private object ReadPrimary()
	{
		return this.GetPrimaryTarget();
	}

	private void WritePrimary(object a)
	{
		this.SetPrimaryTarget((ParameterRegistry)a);
	}

	private object ReadSecondary()
	{
		return this.GetSecondaryTarget();
	}

	private void WriteSecondary(object a)
	{
		this.SetSecondaryTarget((ItemsHolder)a);
	}
}
