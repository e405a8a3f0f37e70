/*
 * Wraps another IFactory and caches the fonts it returns, keyed by font path or id plus collection
 * index, so each distinct key is requested from the inner factory only once and the same instance
 * is shared afterwards. Both GetFont overloads reach the cache through the BasicFonts property,
 * which throws ObjectDisposedException once Dispose has cleared the inner factory reference.
 * Disposing disposes each non-null cached font and empties the cache, so fonts handed out stay
 * owned by this cache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class CachedFontFactory : IFactory, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IFactory mBasicTextShaperCache;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Dictionary<string, IGridReader> mBasicFonts = new Dictionary<string, IGridReader>();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly object mDataLock = new object();

    public CachedFontFactory(IFactory basicTextShaperCache)
    {
        if (basicTextShaperCache == null)
            throw new ArgumentNullException("factory");

        mBasicTextShaperCache = basicTextShaperCache;
    }

    IGridReader IFactory.GetFont(string fontPath, int collectionIndex)
    {
        if (fontPath == null)
            throw new ArgumentNullException("fontPath");

        // The path is lower-cased, so paths differing only in case share one entry: "C:\F.ttf"
        // with index 1 and "c:\f.ttf" with index 1 both become the key "c:\f.ttf:1".
        var key = string.Format("{0}:{1}", fontPath.ToLowerInvariant(), collectionIndex);
        IGridReader basicFont;
        // Looked up and loaded under one lock so that only one caller loads a missing key. A null
        // result is stored too, and later calls return it without asking the inner factory again.
        lock (mDataLock)
        {
            if (!BasicFonts.TryGetValue(key, out basicFont))
            {
                basicFont = mBasicTextShaperCache.GetFont(fontPath, collectionIndex);
                BasicFonts.Add(key, basicFont);
            }
        }
        return basicFont;
    }

    IGridReader IFactory.GetFont(string fontId, byte[] fontBlob, int collectionIndex)
    {
        if (fontId == null)
            throw new ArgumentNullException("fontId");
        if (fontBlob == null)
            throw new ArgumentNullException("fontBlob");

        // Unlike the path overload, the id keeps its case, and the blob is not part of the key, so
        // a later call with the same id and index returns the first font whatever bytes it passes.
        var key = string.Format("{0}:{1}", fontId, collectionIndex);
        IGridReader basicFont;
        lock (mDataLock)
        {
            if (!BasicFonts.TryGetValue(key, out basicFont))
            {
                basicFont = mBasicTextShaperCache.GetFont(fontId, fontBlob, collectionIndex);
                BasicFonts.Add(key, basicFont);
            }
        }
        return basicFont;
    }

    /// <summary>
    /// Every cache access goes through this property so that use after Dispose fails with
    /// ObjectDisposedException instead of reaching the cleared dictionary.
    /// </summary>
    private Dictionary<string, IGridReader> BasicFonts
    {
        get
        {
            if (mBasicTextShaperCache == null)
                throw new ObjectDisposedException("BasicTextShaperCache");

            return mBasicFonts;
        }
    }

    [MarkerAttribute2(true)]
    void Dispose(bool disposing)
    {
        // A repeated Dispose returns here because the inner factory reference is already null.
        if (mBasicTextShaperCache == null)
            return;

        lock (mDataLock)
        {
            // Cached fonts are disposed only on the disposing path; the null check is needed
            // because failed loads are cached as null.
            if (disposing)
            {
                foreach (var item in mBasicFonts.Values)
                    if (item != null)
                        item.Dispose();
                mBasicFonts.Clear();
            }
            mBasicTextShaperCache = null;
        }
    }

    public void Dispose() => Dispose(true);
}
