/*
 * Keeps one process-wide list of IFontSource handlers behind a lock object. Handlers are added
 * through Register or the checked AddValidated and removed through Unregister. Find returns the
 * newest handler whose pSiFd accepts the source and directory, and Resolve asks that handler for
 * its EncoderSettings. GetFlags ORs every handler's GetDirectory value together.
 */
using System;
using System.Collections.Generic;

///Provides infrastructure for registering and managing image format handlers.
static class ProviderRegistry
{
    //it stores all registered graphics handlers
    private static readonly List<IFontSource> handlers;
    /// <summary>
    /// Lock taken by the methods that add, remove, scan or copy the list.
    /// </summary>
    private static readonly object syncRoot;

    static ProviderRegistry()
    {
        handlers = new List<IFontSource>();
        syncRoot = new object();
        // Runs once, on first use of the class, after both fields are set.
        AssemblyLabel.Register(ReportSink.Drawing);
    }

    public static ImageFormat2 GetFlags()
    {
        // An empty list leaves the result at Unknown.
        ImageFormat2 feature = ImageFormat2.Unknown;
        lock (syncRoot)
        {
            foreach (IFontSource item in handlers)
            {
                feature |= item.GetDirectory();
            }
        }
        return feature;
    }

    public static IFontSource[] GetAll()
    {
        lock (syncRoot)
        {
            // Returns a new array, so callers can iterate it while the list changes.
            return handlers.ToArray();
        }
    }

    public static void Register(IFontSource handler)
    {
        lock (syncRoot)
        {
            // No null or flag check here, and duplicates are kept.
            handlers.Add(handler);
        }
    }

    public static IFontSource Find(BindingSource source, DirectoryBase directory)
    {
        lock (syncRoot)
        {
            // Scanning from the end lets the most recently added match win over older ones.
            for (int i = handlers.Count - 1; i >= 0; --i)
            {
                var hnd = handlers[i];
                if (hnd.pSiFd(source, directory))
                {
                    return hnd;
                }
            }
        }
        return null;
    }

    public static EncoderSettings Resolve(BindingSource source, DirectoryBase directory)
    {
        EncoderSettings parser = null;
        var handler = Find(source, directory);
        if (handler != null)
        {
            parser = handler.GetFont();
        }
        return parser;
    }

    ///Registers an instance of the graphics handler.
    public static void AddValidated(IFontSource handler)
    {
        if (handler == null)
             throw new ArgumentNullException(ResourceStrings.GetString(-1405861549));
        // Unlike Register, this rejects null and any handler whose GetDirectory value fails
        // IsPowerOfTwo.
        if (!PowerOfTwoHelper.IsPowerOfTwo(handler.GetDirectory()))
            throw new ArgumentException(ResourceStrings.GetString(-1405861530), ResourceStrings.GetString(-1405861231));

        lock (syncRoot)
        {
            handlers.Add(handler);
        }
    }

    public static void Unregister(IFontSource handler)
    {
        if (handler == null)
             throw new ArgumentNullException(ResourceStrings.GetString(-1405861212));

        lock (syncRoot)
        {
            // List.Remove drops only the first equal entry and does nothing if it is absent.
            handlers.Remove(handler);
        }
    }

    ///Indicates the availability of the graphics format processors.
    internal static bool HasEntries()
    {
        return handlers.Count > 0;
    }
}
