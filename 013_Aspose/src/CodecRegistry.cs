using System;
using System.Collections.Generic;

/// <summary>
/// Provide access to the registered format providers.
/// </summary>
internal static class CodecRegistry
{
    #region Private fields.

    /// <summary>
    /// Registration of all file format providers.
    /// </summary>
    private static readonly List<IPageProvider> _providers = new List<IPageProvider>();
    private static readonly object _syncRoot = new object();
    #endregion

    static CodecRegistry()
    {
        // Runs platform setup once, before the registry is first used.
        PlatformSetup.d((SettingsSource)1); 
    }

    /// <summary>
    /// Represents all file features, which can be supported by installed loaders.
    /// </summary>
    /// <returns></returns>
    public static ImageFormat2 GetSupportFlags()
    {
        ImageFormat2 features = ImageFormat2.Unknown;
        lock (_syncRoot)
        {
            foreach (IPageProvider lm in _providers)
            {
                features |= lm.GetResult();
            }
        }

        return features;
    }

    /// <summary>
    /// Returns the registered providers.
    /// </summary>
    public static IPageProvider[] GetProviders()
    {
        lock (_syncRoot)
        {
            // Returns a copy, so callers can iterate while others register.
            return _providers.ToArray();
        }
    }

    /// <summary>
    /// Register image format provider. 
    /// It can contains only loader or only exporter or both.
    /// </summary> 
    /// <param name="loader">Partial loader to register.</param> 
    public static void RegisterProvider(IPageProvider loader)
    {
        lock (_syncRoot)
        {
            // added last, found first
            _providers.Add(loader);
        }
    }

    /// <summary>
    /// Get partialLoader that supports one of features.        
    /// </summary>       
    public static IPageProvider FindProvider(RasterImage2 stream, ImageBase loadTask)
    {
        lock (_syncRoot)
        {
            // go in inverse order: the last registered providers have priority
            for (int i = _providers.Count - 1; i >= 0; i--)
            {
                var partialLoader = _providers[i];
                if (partialLoader.dFiFd(stream, loadTask))
                    return partialLoader;
            }
        }

        return null;
    }

    /// <summary>
    /// Try to find loader for stream.
    /// </summary>
    /// <param name="stream">Source stream.</param>
    /// <param name="loadTask">Load task, witch do detection.</param>
    /// <returns>Image loader.</returns>
    public static Factory3 FindProfileData(RasterImage2 stream, ImageBase loadTask)
    {
        Factory3 lo = null;
        var pl = FindProvider(stream, loadTask);
        if (pl != null)
        {
            lo = pl.GetSegment();
        }

        return lo;
    }

    /// <summary>
    /// Registers a provider that supports exactly one feature.
    /// </summary> 
    /// <param name="loader">Partial loader to register.</param> 
    public static void AddValidatedProvider(IPageProvider loader)
    {
        if (loader == null)
        {
            throw new System.ArgumentNullException(StringTable.d(2013413523));
        }

        // The provider's feature flags must be a single bit.
        if (!PowerOfTwoChecker.IsPowerOfTwo(loader.GetResult()))
        {
            throw new System.ArgumentException(StringTable.d(2013413510), StringTable.d(2013417297));
        }

        lock (_syncRoot)
        {
            // added last, found first
            _providers.Add(loader);
        }
    }

    /// <summary> 
    /// Unregisters a provider. 
    /// </summary> 
    /// <param name="loader">Partial loader to unregister.</param> 
    public static void UnregisterProvider(IPageProvider loader)
    {
        if (loader == null)
        {
            throw new System.ArgumentNullException(StringTable.d(2013417284));
        }

        lock (_syncRoot)
        {
            // Removes only the first matching registration.
            _providers.Remove(loader);
        }
    }

    internal static bool HasProviders()
    {
        // Reads the count without taking the lock.
        return _providers.Count > 0;
    }
}
