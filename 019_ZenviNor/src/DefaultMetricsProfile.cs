/// <summary>
/// Returns the fixed value 0x4c and a label looked up in the resource strings.
/// </summary>
internal sealed class DefaultMetricsProfile : RegisteredEntity
{
	internal override double __n0eedc3885a238fdf3f77b451()
	{
		return 0x4c;
	}

	internal override string GetLabel()
	{
		return ResourceStrings2.GetString(-923453129);
	}
}
