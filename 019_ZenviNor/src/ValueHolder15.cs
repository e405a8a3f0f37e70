internal sealed partial class ValueHolder15 : TypedWrapper
{
	private ModeKind3 reference;

	private CssLength value;

	/// <summary>
	/// Tells which of value and reference is current; each setter flips it, so the other field can
	/// still hold an earlier value.
	/// </summary>
	private bool isValue;

	internal static ValueHolder15 Create(CodedValue source)
	{
		return new ValueHolder15(source);
	}

	public CssLength Value()
	{
		return value;
	}

	private void SetValue(CssLength length)
	{
		isValue = true;
		value = length;
	}

	public ModeKind3 Reference()
	{
		return reference;
	}

	private void SetReference(ModeKind3 kind)
	{
		isValue = false;
		reference = kind;
	}

	/// <summary>
	/// Read this before Value() or Reference() to know which result is meaningful.
	/// </summary>
	public bool IsValue()
	{
		return isValue;
	}
}
