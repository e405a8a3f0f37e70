/// <summary>
/// Registered entity reporting the fixed value 155.0 and a label from ResourceStrings2.
/// </summary>
internal sealed class ConstantProvider2 : RegisteredEntity
{
	internal override double __n0eedc3885a238fdf3f77b451()
	{
		return 155.0;
	}

	internal override string GetLabel()
	{
		return ResourceStrings2.GetString(-923452604);
	}
}
