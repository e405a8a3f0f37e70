/*
 * Resolves fonts from a catalog built lazily from registered deferred sources. AddSource queues
 * delegates under a lock, and the first FindFont or GetFamilyNames call invokes every queued
 * delegate once to collect stream sources into a FontCatalog. InvalidateCache clears fonts in an
 * existing catalog but keeps the catalog object, so BuildCatalog does not run again afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class FontSourceCollection : FontResolver2
{
    private FontCatalog catalog;
    private readonly Object syncRoot = new Object();
    private List<DeferredCall> sources = new List<DeferredCall>();

    public FontSourceCollection()
    {
    }

    /// <summary>
    /// Returns this so calls can be chained.
    /// </summary>
    public FontSourceCollection AddSource(DeferredCall data)
    {
        lock (syncRoot)
        {
            sources.Add(data);
        }
        return this;
    }

    [PortingHint(false)]
    private FontCatalog BuildCatalog()
    {
        var fonts = new List<StreamSource2>();

        if (sources != null)
            sources.ForEach(a =>
            {
                foreach (StreamSource2 b in a.Invoke())
                    fonts.Add(b);
            });

        return new FontCatalog(fonts.ToArray());
    }

    public List<string> GetFamilyNames()
    {
        return GetCatalog().GetFontNames();
    }

    public void InvalidateCache()
    {
        lock (syncRoot)
        {
            if (this.catalog == null)
                return;
            this.catalog.ClearFonts();
        }
    }

    public override FontDescriptor2 FindFont(string familyName, FontStyle style)
    {
        return this.GetCatalog().FindFont(familyName, style, false);
    }

    /// <summary>
    /// Double-checked locking: the unlocked null test skips the lock once the catalog is built, and
    /// the second test inside the lock keeps two racing callers from both building it.
    /// </summary>
    private FontCatalog GetCatalog()
    {
        if (this.catalog == null)
        {
            lock (syncRoot)
            {
                if (this.catalog == null)
                    this.catalog = this.BuildCatalog();
            }
        }

        return this.catalog;
    }
}
