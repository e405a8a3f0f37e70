/// <summary>
/// Returns fixed product identity strings. DisplayName is a separate non-override method, distinct
/// from the overridden GetDisplayName.
/// </summary>
internal sealed class ProductInfo3 : ProductDescriptor
{
	public override string GetDisplayName()
	{
		return "2024.10.30";
	}

	public string DisplayName()
	{
		return "GalnoRas.Search for .NET";
	}

	public override string GetPlatformName()
	{
		return ".NET";
	}

	public override string GetProductName()
	{
		return "GalnoRas.Search";
	}

	public override string GetShortName()
	{
		return "24.10.0";
	}
}
