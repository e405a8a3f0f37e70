using System;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// A lazily built font cache; fonts added later are not included once the cache exists unless it is
/// rebuilt.
/// </summary>
internal sealed class ThreadSafeFontCache : FontResolver
{
    private readonly object syncRoot = new object();
    private System.Collections.Generic.List<DeferredInvocation> loadedFonts = new System.Collections.Generic.List<DeferredInvocation>();
    private FontCache2 cache;

    public ThreadSafeFontCache()
      : base()
    {
    }

    public ThreadSafeFontCache Add(DeferredInvocation loadedFont)
    {
      lock (this.syncRoot)
        this.loadedFonts.Add(loadedFont);
      return this;
    }

    [AutoporterFlag(false)]
    private FontCache2 CreateCache()
    {
      List<ChangeHandler> list = new List<ChangeHandler>();
      if (this.loadedFonts != null)
        this.loadedFonts.ForEach((Action<DeferredInvocation>) (o => list.AddRange(o.abaw)));
      return new FontCache2(list.ToArray());
    }

    public override FontInfo FindFont(string emFontFamily, FontStyle fontStyle)
    {
      return this.GetCache().FindFont(emFontFamily, fontStyle, false);
    }

    public List<string> GetFamilyNames()
    {
      return this.GetCache().GetFontNames();
    }

    public void Reset()
    {
      // Clears the fonts inside the existing cache and drops it, so the next lookup rebuilds it
      // from loadedFonts.
      lock (this.syncRoot)
      {
        this.cache?.ClearFonts();
        this.cache = null;
      }
    }

    private FontCache2 GetCache()
    {
      // Double-checked creation ensures that CreateCache runs at most once, even when several
      // threads ask at the same time. The field is read once into a local, as Reset may drop it
      // meanwhile.
      FontCache2 cache = this.cache;
      if (cache == null)
      {
        lock (this.syncRoot)
        {
          cache = this.cache;
          if (cache == null)
            this.cache = cache = this.CreateCache();
        }
      }
      return cache;
    }
}
