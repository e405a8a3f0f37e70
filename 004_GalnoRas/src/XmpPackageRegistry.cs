using GalnoRas.Metadata.Standards.Xmp;
using GalnoRas.Metadata.Standards.Xmp.Schemes;

/// <summary>
/// Provides predefined <see cref="XmpPackage"/> instances.
/// </summary>
internal static class XmpPackageRegistry
{
    /// <summary>
    /// The predefined packages.
    /// </summary>
    private static readonly XmpPackage[] packages = new XmpPackage[] 
    { 
        new XmpBasicJobTicketPackage(),
        new XmpCameraRawPackage(),
        new XmpDublinCorePackage(),
        new XmpIptcIimPackage(),
        new XmpIptcCorePackage(),
        new XmpIptcExtensionPackage(),
        new XmpPagedTextPackage(),
        new XmpPdfPackage(),
        new XmpPhotoshopPackage(),
        new XmpBasicPackage(),
        new XmpDynamicMediaPackage(),
        new XmpMediaManagementPackage(),
        new XmpRightsManagementPackage(),                    
    };

    /// <summary>
    /// Returns new <see cref="XmpPackage"/> instance by the specified namespace URI and prefix.
    /// </summary>
    /// <param name="prefix">An <see cref="XmpPackage"/>'s prefix.</param>
    /// <param name="namespaceUri">An <see cref="XmpPackage"/>'s namespace URI.</param>
    /// <returns>The <see cref="XmpPackage"/>.</returns>
    public static XmpPackage CreatePackage(string prefix, string namespaceUri)
    {
        // Both values must be non-empty, even when a predefined package will be returned.
        Guard.ThrowIfNullOrEmpty(prefix, "prefix");
        Guard.ThrowIfNullOrEmpty(namespaceUri, "namespaceUri");
        var packageType = GetPredefinedPackageType(namespaceUri);
        if (packageType != null)
        {
            // The stored package serves only as a template. A fresh instance of its type is built
            // with the parameterless constructor, so callers never share registry instances, and
            // the prefix argument is not passed on.
            return (XmpPackage)System.Activator.CreateInstance(packageType.GetType());
        }
        return new XmpPackage(prefix, namespaceUri);
    }

    /// <summary>
    /// Gets the predefined package with the namespace URI if exists.
    /// </summary>
    /// <param name="namespaceUri">The namespace URI.</param>
    /// <returns>The <see cref="XmpPackage"/>.</returns>
    private static XmpPackage GetPredefinedPackageType(string namespaceUri)
    {
        foreach (XmpPackage package in packages)
        {
            // The namespace URI is compared as an exact, case-sensitive string, and the first
            // match in array order wins.
            if (package.NamespaceUri == namespaceUri)
            {
                return package;
            }
        }
        return null;
    }
}
