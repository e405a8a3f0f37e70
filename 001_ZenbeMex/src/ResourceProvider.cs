/*
 * Hands out qa objects that all wrap one lazily created Ka, and opens a manifest resource through
 * fa.e with a key and password, caching the resulting stream per thread.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

internal static class ResourceProvider
{
    private static Ka sharedState;

    /// <summary>
    /// Because this field is thread-static, the null check in GetResourceStream only sees this
    /// thread's value, so the first call on each thread opens a new stream.
    /// </summary>
    [ThreadStatic]
    private static Stream resourceStream;

    // Placeholder: the resource decryption key.
    private static readonly byte[] ResourceKey = new byte[] { 0 };

    [MethodImpl(MethodImplOptions.Synchronized)]
    public static qa Create()
    {
        if (ResourceProvider.sharedState == null)
        {
            ResourceProvider.sharedState = new Ka();
        }
        return new qa(ResourceProvider.sharedState);
    }

    public static string GetPassword()
    {
        return iEb.i(-612993391);
    }

    public static Stream GetResourceStream()
    {
        if (ResourceProvider.resourceStream == null)
        {
            ResourceProvider.resourceStream = fa.e(typeof(ResourceProvider).Assembly.GetManifestResourceStream("567a87f510125ad1bb99691c8b8845f2"), ResourceProvider.ResourceKey, ResourceProvider.GetPassword());
        }
        return ResourceProvider.resourceStream;
    }
}
