/// <summary>
/// Application information
/// </summary>
internal sealed class ProductInfo : ProductDescriptor
{
	/// <summary>
	/// Gets application version
	/// </summary>
	/// <value>The version.</value>
	[System.Runtime.CompilerServices.SpecialName]
	public override string GetDisplayName()
	{
		// Fixed values; this display version and the short version below describe the same release
		// and should stay in step.
		return "2024.10.31";
	}

	/// <summary>
	/// Get application framework
	/// </summary>
	/// <value>The framework.</value>
	[System.Runtime.CompilerServices.SpecialName]
	public override string GetPlatformName()
	{
		return ".NET";
	}

	/// <summary>
	/// Get application name
	/// </summary>
	/// <value>Application name</value>
	[System.Runtime.CompilerServices.SpecialName]
	public override string GetProductName()
	{
		return "GalnoRas.Parser";
	}

	/// <summary>
	/// Get API version
	/// </summary>
	/// <value>API version</value>
	[System.Runtime.CompilerServices.SpecialName]
	public override string GetShortName()
	{
		return "24.10";
	}
}
