/*
 * Supplies four fixed identity strings (display name, platform, product name and short name) by
 * overriding ProductDescriptor, each override returning one private constant.
 */
using System.Diagnostics;

internal sealed class ProductInfo6 : ProductDescriptor
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private const string DisplayName = "2024.10.30";

    public override string GetDisplayName()
    {
        return DisplayName;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private const string PlatformName = ".NET";

    public override string GetPlatformName()
    {
        return PlatformName;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private const string ProductName = "GalnoRas.Watermark";

    /// <summary>
    /// This oddly named override is the one that returns the product name.
    /// </summary>
    public override string __n9d67caba75dc0c2e84ae53cc()
    {
        return ProductName;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private const string ShortName = "24.10";

    public override string GetShortName()
    {
        return ShortName;
    }
}
