/*
 * Keeps a process-wide list of resource providers guarded by syncRoot. It answers which formats
 * are covered and which provider handles a given input. Lookups scan from the newest registration
 * backwards, so a later provider overrides an earlier one for the same input.
 */
using System.Collections.Generic;
using System;


internal static class ProviderRegistry2
{
    private static readonly List<IResourceProvider> providers;
    private static object syncRoot;

    static ProviderRegistry2()
    {
        providers = new List<IResourceProvider>();
        syncRoot = new object();
        AssemblyLabel.Register(ReportSink.Medium);
    }

    /// <summary>
    /// Get all formats.
    /// </summary>
    /// <returns></returns>
    public static ImageFormat2 GetSupportedFlags()
    {
        // The result starts from Unknown and ORs in each provider's flags; with no providers it
        // stays Unknown.
        ImageFormat2 p = ImageFormat2.Unknown;
        lock (syncRoot)
        {
            foreach (IResourceProvider ss in providers)
            {
                p |= ss.GetDirectory();
            }
        }
        return p;
    }

    /// <summary>
    /// Gets all providers.
    /// </summary>
    /// <returns></returns>
    public static IResourceProvider[] GetProviders()
    {
        lock (syncRoot)
        {
            // Returns a snapshot copy, so callers can iterate while others register.
            return providers.ToArray();
        }
    }
    /// <summary>
    /// Add a provider.
    /// </summary>
    /// <param name="p"></param>
    public static void AddProvider(IResourceProvider p)
    {
        // Performs no null or flag check, and the same provider can be added twice.
        lock (syncRoot)
        {
            providers.Add(p);
        }
    }

    public static IResourceProvider FindProvider(DirectoryBase fileName)
    {
        if (fileName == null)
            throw new ArgumentNullException(nameof(fileName));

        lock (syncRoot)
        {
            // The scan runs from the end, so the most recently added matching provider wins; null
            // means none matched.
            for (int i = providers.Count - 1; i >= 0; i--)
            {
                IResourceProvider codec = providers[i];
                if (codec.Supports(fileName))
                {
                    return codec;
                }

            }
            return null;
        }
    }
    public static FactoryBase GetProviderOutput(DirectoryBase imgage)
    {
        FactoryBase img = null;
        IResourceProvider cod = FindProvider(imgage);
        if (cod != null)
        {
            img = cod.GetResource();
        }
        // Null when no provider supports the input.
        return img;
    }
    public static void RegisterChecked(IResourceProvider p)
    {
        if (p == null)
        {
            throw new ArgumentNullException(nameof(p));
        }
        // Rejects a provider whose flags fail PowerOfTwoHelper.IsPowerOfTwo.
        if (!PowerOfTwoHelper.IsPowerOfTwo(p.GetDirectory()))
        {
            throw new ArgumentException(nameof(p.GetDirectory), nameof(p));
        }
        lock (syncRoot)
        {
            providers.Add(p);
        }
    }
    public static void Unregister(IResourceProvider p)
    {
        if (p == null)
        {
            throw new ArgumentNullException(nameof(p));
        }
        lock (syncRoot)
        {
            // List.Remove drops only the first matching registration and does nothing if p is
            // absent.
            providers.Remove(p);
        }
    }
}
