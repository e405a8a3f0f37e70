/// <summary>
/// Registered entity returning the constant 154.0 and a label from resource strings.
/// </summary>
internal sealed class FixedValueProvider : RegisteredEntity
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override double __n0eedc3885a238fdf3f77b451()
	{
		return 154.0;
	}

	internal override string GetLabel()
	{
		return ResourceStrings2.GetString(-923452019);
	}
}
