using System.Reflection;

/// <summary>
/// Lists the resource names of an assembly. For this library's own assembly it adds names that the
/// manifest does not report.
/// </summary>
internal static class ResourceNameReader
{
    private static readonly Assembly GdAssembly;

    static ResourceNameReader()
    {
        GdAssembly = typeof(ResourceNameReader).Assembly;
    }

    /// <summary>
    /// Returns embedded resources names for target assembly
    /// </summary>
    /// <param name="assembly">target assembly</param>
    /// <returns>Array of resources names in assembly</returns>
    private static string[] GetEmbeddedResources(Assembly assembly)
    {
        string[] resourceNames = assembly.GetManifestResourceNames();

        // For any other assembly, only the manifest names are returned.
        if (assembly != GdAssembly)
            return resourceNames;

        // GetManifestResourceNames() does not return resource names for byte array resources.
        // populate it manually.
        string[] bytearrayResourceNames = StringDecryptor.GetString(-2029201239).Split(new[] { '|' });

        int org = resourceNames.Length;
        int byteArrayLength = bytearrayResourceNames.Length;

        // Manifest names keep their positions and the extra names follow. For example, 3 manifest
        // names plus 2 extra names give 5 entries, with the extras at indexes 3 and 4.
        System.Array.Resize(ref resourceNames, org + byteArrayLength);

        for (int i = 0; i != byteArrayLength; i++)
        {
            resourceNames[org + i] = bytearrayResourceNames[i];
        }
        return resourceNames;
    }

    internal static string[] GetAllResourceNames(Assembly assembly)
    {
        string[] resourceNames = GetEmbeddedResources(assembly);
        return resourceNames;
    }
}
