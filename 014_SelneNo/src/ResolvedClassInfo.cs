/// <summary>
/// Style value that is either the shared Auto value, flagged as default, or a CssLength built from
/// the value; ClassInfo is null for Auto.
/// </summary>
internal sealed class ResolvedClassInfo : StyleValueBase
{
	private bool isDefault;

	private CssLength classInfo;

	internal static ResolvedClassInfo Create(ValueCodeBase value)
	{
		return new ResolvedClassInfo(value);
	}

	private ResolvedClassInfo(ValueCodeBase value)
		: base(value)
	{
		// Auto is recognised by reference equality with the shared Auto instance.
		if (value == CssValues.CssValueSet.Auto)
		{
			isDefault = true;
		}
		else
		{
			classInfo = CssLength.Create(value);
		}
	}

	public bool IsDefaultValue()
	{
		return isDefault;
	}

	public CssLength ClassInfo()
	{
		return classInfo;
	}
}
