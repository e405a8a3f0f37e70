/// <summary>
/// Describes the product to the descriptor base with fixed display, platform, product and short
/// names. Instance returns a new object on each call, and FormatLicenseError builds a not-licensed
/// message from GetDescription.
/// </summary>
internal sealed class ProductInfo2 : ProductDescriptor
{
	public static ProductInfo2 Instance()
    {
        return new ProductInfo2();
    }

    public override string GetDisplayName()
    {
        return "2024.08.13";
    }

    public override string GetPlatformName()
    {
        return ".NET";
    }

    public override string GetProductName()
    {
        return "GalnoRas.Editor";
    }

    public string FormatLicenseError()
    {
		return string.Format("{0} is not licensed", GetDescription());
    }

    public override string GetShortName()
    {
        return "24.8";
    }
}
