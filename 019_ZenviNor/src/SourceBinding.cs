/// <summary>
/// Wraps a CodedValue and classifies it once at construction. When IsTwo is false, it is default if
/// it is the same instance as StyleCatalog.Primitives2.fjvw and external otherwise. When IsTwo is
/// true, neither flag is set.
/// </summary>
internal sealed class SourceBinding : TypedWrapper
{
	private readonly bool isDefault;

	private readonly bool isExternal;

	private int? parentIndex;

	private SourceBinding(CodedValue value) : base(value)
	{
		if (!base.IsTwo())
		{
			if (!object.ReferenceEquals(StyleCatalog.Primitives2.fjvw, value))
			{
				this.isExternal = true;
				return;
			}
			else
			{
				this.isDefault = true;
				return;
			}
		}
	}

	internal static SourceBinding Create(CodedValue value)
	{
		return new SourceBinding(value);
	}

	public bool IsExternal()
	{
		return this.isExternal;
	}

	public bool IsDefault()
	{
		return this.isDefault;
	}

	public int? GetParentIndex()
	{
		return this.parentIndex;
	}
}
