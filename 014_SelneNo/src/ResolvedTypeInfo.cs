/// <summary>
/// Style value that is either the shared Auto value, recognised by reference and flagged as
/// default, or a CssLength stored as a CssMeasure, which stays null for Auto.
/// </summary>
internal sealed class ResolvedTypeInfo : StyleValueBase
{
	private readonly bool isDefault;

	private readonly CssMeasure typeInfo;

	internal static ResolvedTypeInfo Create(ValueCodeBase value)
	{
		return new ResolvedTypeInfo(value);
	}

	private ResolvedTypeInfo(ValueCodeBase value)
		: base(value)
	{
		if (CssValues.CssValueSet.Auto == value)
		{
			isDefault = true;
		}
		else
		{
			typeInfo = CssLength.Create(value);
		}
	}

	public CssMeasure TypeInfo()
	{
		return typeInfo;
	}

	public bool IsDefaultValue()
	{
		return isDefault;
	}
}
