/*
 * Font provider that builds a FontRegistry4 lazily from registered source delegates the first time
 * any lookup needs it. It uses double-checked locking on syncRoot. AddSource appends under the
 * same lock and returns this for chaining, but the registry is built only once, so sources added
 * after the first lookup are never included. Every lookup forwards to the registry. Clear resets
 * the existing registry under the lock instead of discarding it, so the next call does not rebuild
 * it.
 */
using System;
using System.Collections.Generic;

internal sealed class SearchIndexer : FontProviderBase
{
    private FontRegistry4 registry;

    private readonly object syncRoot = new object();

    private List<DelegateInvoker> sources = new List<DelegateInvoker>();

    public SearchIndexer()
    {
    }

    protected override bool CanUseFallback()
    {
        return true;
    }

    public SearchIndexer AddSource(DelegateInvoker source)
    {
        object obj = syncRoot;
        // lockTaken tells finally whether Monitor.Enter actually acquired the lock, so Exit never
        // runs for a lock that was not taken.
        bool lockTaken = false;
        try
        {
            System.Threading.Monitor.Enter(obj, ref lockTaken);
            sources.Add(source);
        }
        finally
        {
            if (lockTaken)
            {
                System.Threading.Monitor.Exit(obj);
            }
        }
        return this;
    }

    [Portable(false)]
    private FontRegistry4 CreateRegistry()
    {
        // Each source delegate is invoked in registration order, and the items it yields are
        // appended to one list that seeds the registry.
        SourceCollector collector = new SourceCollector();
        collector.Items = new List<StreamSource3>();
        if (sources != null)
        {
            sources.ForEach(new Action<DelegateInvoker>(collector.AddItemsFrom));
        }
        return new FontRegistry4(collector.Items.ToArray());
    }

    public override TextLayout5 ResolveFont(string fontName, FontStyle3 style, bool exactMatch, bool allowSubstitute)
    {
        return GetRegistry().FindFont(fontName, style, false, allowSubstitute);
    }

    internal override TextLayout5 __n7efab9b6fa39aa7070e3a413()
    {
        return GetRegistry().FindAnyFont();
    }

    internal override TextLayout5 __n88e4d482acff134fc7ded693(FontStyle3 style)
    {
        FontRegistry4 fontRegistry = GetRegistry();
        return fontRegistry.FindFont(ResourceStrings2.GetString(-923522113), style, false, false);
    }

    internal override TextLayout5 ResolveFontForChar(char character, FontStyle3 style, string fontName)
    {
        // CanUseFallback is true for this class, so character lookups may fall back to other
        // fonts.
        return GetRegistry().FindFontByChar(character, style, fontName, CanUseFallback());
    }

    internal override KeyedItemTable LoadFontFile(string fileName)
    {
        return GetRegistry().GetFamily(fileName);
    }

    public List<string> GetNames()
    {
        return GetRegistry().GetFontNames();
    }

    public void Clear()
    {
        object obj = syncRoot;
        bool lockTaken = false;
        try
        {
            System.Threading.Monitor.Enter(obj, ref lockTaken);
            GetRegistry().Reset();
        }
        finally
        {
            if (lockTaken)
            {
                System.Threading.Monitor.Exit(obj);
            }
        }
    }

    private FontRegistry4 GetRegistry()
    {
        // The unlocked check avoids taking the lock on every lookup once the registry exists.
        if (registry == null)
        {
            object obj = syncRoot;
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(obj, ref lockTaken);
                // Rechecked under the lock, so two threads racing past the first check build the
                // registry only once; CreateRegistry also reads sources while holding the lock.
                if (registry == null)
                {
                    registry = CreateRegistry();
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(obj);
                }
            }
        }
        return registry;
    }

    /// <summary>
    /// Holds the list that CreateRegistry fills, so a method group can be passed to ForEach.
    /// </summary>
    private sealed class SourceCollector
    {
        public List<StreamSource3> Items;

        internal void AddItemsFrom(DelegateInvoker source)
        {
            foreach (StreamSource3 item in source.Invoke())
            {
                Items.Add(item);
            }
        }
    }
}
