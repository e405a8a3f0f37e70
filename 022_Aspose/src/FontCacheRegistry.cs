using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Keeps the registered font caches and looks fonts up in them.
/// </summary>
internal sealed class FontCacheRegistry
{
    /// <summary>
    /// The lock for the instance state.
    /// </summary>
    private readonly object spinLocker = new object();

    /// <summary>
    /// The element of the singleton pattern.
    /// </summary>
    private static object lokHelper = new object();

    /// <summary>
    /// The number of lookups in progress.
    /// </summary>
    private int _cache;

    /// <summary>
    /// The list of font caches.
    /// </summary>
    private List<ThreadSafeFontCache> _fmList = new List<ThreadSafeFontCache>();

    /// <summary>
    /// The instance of the current thread.
    /// </summary>
    [System.ThreadStatic]
    private static FontCacheRegistry _instance;

    /// <summary>
    /// Initializes a new instance of the FontCacheRegistry class. 
    /// </summary>
    private FontCacheRegistry()
    {
    }

    /// <summary>
    /// Adds the font cache.
    /// </summary>
    /// <param name="fm">The font cache.</param>
    public void Register(ThreadSafeFontCache fm)
    {
        lock (this.spinLocker)
        {
            this._fmList.Add(fm);
        }
    }

    /// <summary>
    /// Resets and removes the font cache.
    /// </summary>
    /// <param name="fm">The font cache.</param>
    public void Unregister(ThreadSafeFontCache fm)
    {
        lock (this.spinLocker)
        {
            fm.Reset();
            this._fmList.Remove(fm);
            // remove as last
            if (this._fmList.Count == 0)
            {
                _instance = null;
            }
        }
    }

    /// <summary>
    /// Clears the font caches.
    /// </summary>
    public void Clear()
    {
        lock (this.spinLocker)
        {
            var list = this._fmList.ToArray();
            foreach (var fm in list)
            {
                this._fmList.Remove(fm);
            }
        }
    }

    /// <summary>
    /// Gets the default instance.
    /// </summary>
    /// <returns>The registry instance.</returns>
    public static FontCacheRegistry Instance()
    {
        if (FontCacheRegistry._instance == null)
        {
            lock (lokHelper)
            {
                if (FontCacheRegistry._instance == null)
                {
                    FontCacheRegistry._instance = new FontCacheRegistry();
                }
            }
        }

        return FontCacheRegistry._instance;
    }

    /// <summary>
    /// Determines whether there is no instance.
    /// </summary>
    /// <returns>The result of bool.</returns>
    public static bool IsInstanceNull()
    {
        return _instance == null;
    }

    /// <summary>
    /// Gets the font family names of all font caches.
    /// </summary>
    /// <returns>The font family list.</returns>
    public string[] GetFamilyNames()
    {
        var fontFamilyList = new List<string>();
        lock (this.spinLocker)
        {
            foreach (var fm in this._fmList)
            {
                fontFamilyList.AddRange(fm.GetFamilyNames());
            }
        }

        return fontFamilyList.ToArray();
    }

    /// <summary>
    /// Gets the font instance using specific font name and style.
    /// </summary>
    /// <param name="fontName">The font name.</param>
    /// <param name="style">The font style like italic, bold, etc.</param>
    /// <returns>The font instance.</returns>
    public FontInfo FindFont(string fontName, System.Drawing.FontStyle style)
    {
        int probe = 0;
        if (Interlocked.CompareExchange(ref probe, 1, this._cache) == 0)
        {
            return this.GetFontInternal(fontName, style);
        }
        else
        {
            return this.GetFontFast(fontName, style);
        }
    }

    /// <summary>
    /// Gets the font instance using specific font name and style.
    /// </summary>
    /// <param name="fontName">The font name.</param>
    /// <param name="style">The font style like italic, bold, etc.</param>
    /// <returns>The font instance.</returns>
    private FontInfo GetFontInternal(string fontName, System.Drawing.FontStyle style)
    {
        FontInfo dofont = null;
        lock (this.spinLocker)
        {
            Interlocked.Increment(ref this._cache);
            try
            {
                dofont = this.GetFontFast(fontName, style);
            }
            finally
            {
                Interlocked.Decrement(ref this._cache);
            }
        }

        return dofont;
    }

    /// <summary>
    /// Gets the font instance using specific font name and style.
    /// </summary>
    /// <param name="fontName">The font name.</param>
    /// <param name="style">The font style like italic, bold, etc.</param>
    /// <returns>The font instance.</returns>
    private FontInfo GetFontFast(string fontName, System.Drawing.FontStyle style)
    {
        foreach (var fm in this._fmList)
        {
            FontInfo dofont;
            if ((dofont = fm.FindFont(fontName, style)) != null)
            {
                return dofont;
            }
        }

        return null;
    }
}
