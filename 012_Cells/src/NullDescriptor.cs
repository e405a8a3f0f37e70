/// <summary>
/// A shared do-nothing component: Get returns null, Rebase returns the same instance, Kind is the
/// default flags value, GetFlag always returns true, and Set, Handle and SetFlag ignore their
/// input.
/// </summary>
internal sealed class NullDescriptor : DescriptorBase, ComponentBase
{
	internal static readonly NullDescriptor Instance = new NullDescriptor();

	public ICursor Get(EvalContext context)
	{
		return null;
	}

	public DescriptorBase Rebase(EvalContext context)
	{
		return this;
	}

	public void Set(EvalContext context, ICursor cursor)
	{
	}

	public CellFlags3 Kind
	{
		get
		{
			return default(CellFlags3);
		}
	}

	public void Handle(EvalContext context)
	{
	}

	public bool GetFlag()
	{
		return true;
	}

	public void SetFlag(bool value)
	{
	}
}
