/// <summary>
/// Reports the product name, platform, display name and short version, through one instance created
/// by the static constructor of a nested holder class.
/// </summary>
internal sealed class ProductInfo4 : ProductDescriptor
{
	public static ProductInfo4 GetInstance3()
	{
		return InstanceHolder.Instance;
	}

	public override string GetDisplayName()
	{
		return "2024.05.30";
	}

	public override string GetPlatformName()
	{
		return ".NET";
	}

	public override string GetProductName()
	{
		return "GalnoRas.Annotation";
	}

	public override string GetShortName()
	{
		return "24.5";
	}

	private static class InstanceHolder
	{
		internal static readonly ProductInfo4 Instance;

		static InstanceHolder()
		{
			Instance = new ProductInfo4();
		}
	}
}
