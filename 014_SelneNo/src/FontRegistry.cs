/*
 * Keeps an ordered list of font source collections and searches it for family names or for a font
 * by name and style. The instance field is thread-static, so GetInstance builds one registry per
 * thread on that thread's first call. Unregister discards the instance when the last source is
 * removed. Changes to the list are made while holding syncRoot.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Threading;

internal sealed class FontRegistry
{
    private int lookupDepth;
    private readonly object syncRoot = new object ( );
    [System.ThreadStatic]
    private static FontRegistry instance;

    private readonly List<FontSourceCollection> sources = new List<FontSourceCollection> ( );
    private FontRegistry()
    {}

    private static object instanceLock = new object ( ) ;public void Register(FontSourceCollection fontSource)
    {
        lock (syncRoot)
        {
            sources.Add(fontSource);
        }
    }

    public void Unregister(FontSourceCollection fontSource)
    {
        lock (syncRoot)
        {
            // The cache is invalidated even for a source that was never registered, since Remove
            // then just returns false.
            fontSource.InvalidateCache();

            sources.Remove(fontSource);

            if (sources.Count == 0)
            {
                // Only the calling thread's instance is cleared; the next GetInstance on this
                // thread creates a new, empty registry.
                instance = null;
            }
        }
    }

    public void ClearProviders()
    {
        lock (syncRoot)
        {
            // Iterates a copy so removals do not disturb the enumeration; unlike Unregister, no
            // cache is invalidated and the instance stays set.
            var sourceArray = sources.ToArray();
            for (int sourceIndex = 0; sourceIndex < sourceArray.Length; sourceIndex++)
            {
                FontSourceCollection fontSource = sourceArray[sourceIndex];
                sources.Remove(fontSource);
            }
        }
    }
    public static FontRegistry GetInstance()
    {
        if (instance == null)
        {
            lock (instanceLock)
            {
                if (instance == null)  instance = new FontRegistry ( );
            }
        }

        return instance;
    }

    public static bool IsUninitialized()
    {
        return instance == null;
    }

    public string[] GetFamilyNames()
    {
        List<string> list = new List<string>();

        lock (syncRoot)
        {
            foreach (FontSourceCollection fontSource in sources)
            {
                list.AddRange(fontSource.GetFamilyNames());
            }
        }
        return list.ToArray();
    }
    public FontDescriptor2 FindFont(string name, FontStyle fontStyle)
    {
        int expected = 0;
        if (Interlocked.CompareExchange(ref expected, 1, this.lookupDepth) == 0)
            return FindFontLocked(name, fontStyle);

        return FindFontCore(name, fontStyle);
    }

    private FontDescriptor2 FindFontLocked(string name, FontStyle fontStyle)
    {
        FontDescriptor2 fontGlyph = null;
        lock (syncRoot)
        {
            // lookupDepth is raised while the lock is held and lowered in finally, so it returns
            // to its old value even when a source throws.
            Interlocked.Increment(ref this.lookupDepth);
            try
            {
                fontGlyph = FindFontCore(name, fontStyle);
            }
            finally
            {
                Interlocked.Decrement(ref this.lookupDepth);
            }
        }

        return fontGlyph;
    }

    private FontDescriptor2 FindFontCore(string name, FontStyle fontStyle)
    {
        // The first source in registration order that returns a non-null descriptor wins; null
        // comes back when none match or the list is empty.
        foreach (var fontSource in sources)
        {
            var fontGlyph = fontSource.FindFont(name, fontStyle);
            if (fontGlyph != null)
                return fontGlyph;
        }
        return null;
    }
}
