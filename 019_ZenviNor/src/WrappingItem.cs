/// <summary>
/// Wraps another CodedValue under code 3 and reports its name; renaming throws CodedException 9,
/// and equality holds for wrappers whose wrapped values are equal.
/// </summary>
internal sealed class WrappingItem : CodedValue
{
	private CodedValue inner;

	public WrappingItem(CodedValue wrapped)
		: base(3)
	{
		inner = wrapped;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string BuildName()
	{
		return inner.BuildName();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetName(string name)
	{
		throw new CodedException((ushort)9);
	}

	protected override bool IsEqualTo(CodedValue value)
	{
		if (!(value is WrappingItem { } other))
		{
			return false;
		}
		if ((object)this == other)
		{
			return true;
		}
		return inner.Equals(other.inner);
	}
}
