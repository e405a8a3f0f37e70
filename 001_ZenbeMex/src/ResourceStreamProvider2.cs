/*
 * Process-wide hook for opening named resource streams. A static provider, a FileStreamProvider by
 * default, can be replaced through SetProvider and is checked, along with both arguments, before
 * each OpenStream call.
 */
using System;
using System.IO;

internal sealed class ResourceStreamProvider2
{
    private static ResourceProvider provider;
    static ResourceStreamProvider2()
    {
        provider = new FileStreamProvider();
    }

    public ResourceStreamProvider2()
        : base()
    {
    }

    public static void SetProvider(ResourceProvider value)
    {
        provider = value;
    }

    internal static Stream OpenStream(string name, string kind)
    {
        // SetProvider accepts null, and the failure then appears here as an
        // InvalidOperationException.
        if (provider == null)
            throw new InvalidOperationException(jqq.cgza(1247421378));

        if (name == null)
            throw new ArgumentNullException(jqq.cgza(1247421342));

        if (kind == null)
            throw new ArgumentNullException(jqq.cgza(1247421323));

        return provider.OpenStream(name, kind);
    }
}
