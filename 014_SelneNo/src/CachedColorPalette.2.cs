/*
 * Wraps an IColorPalette so that nearest-color lookups go through a per-color cache, while entries
 * and colors are still read from the wrapped palette. The constructor scans the entries for any
 * color whose alpha is not 0xFF, then picks a lookup by palette size (up to 256, up to 65536, or
 * larger) and by that alpha flag. With alpha, the caches key on the full ARGB value. Without
 * alpha, the two larger sizes use caches keyed on RGB24 and the smallest uses an uncached wrapper
 * that truncates to a byte. Each cache asks the wrapped palette once per new key and stores the
 * answer.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class CachedColorPalette : IColorPalette
{
    /// <summary>
    /// Set once in the constructor. When a cache was built, it is that cache's NearestIndexLookup,
    /// which PaletteLookupBase takes from the wrapped palette, so calls through this delegate reach
    /// the wrapped palette rather than the cache.
    /// </summary>
    internal IntMapper NearestIndexLookup;
    #region Fields
    private readonly IColorPalette basePalette;
    private readonly IColorPalette lookupPalette;
    public CachedColorPalette(IColorPalette colorPalette) {
        var hasAlpha = false;
        foreach (var argbColor in ColorPaletteComparer.EnumerateArgbColors(colorPalette))
        {
            // An entry counts as translucent when its top byte is not 0xFF. For example,
            // 0x80FF0000 sets hasAlpha and 0xFFFF0000 does not. The scan stops at the first such
            // entry.
            if ((argbColor & unchecked((int) 0xFF000000)) != unchecked((int) 0xFF000000))
            {
                hasAlpha = true;
                break;
            }
        }

        // The size bands follow the narrowing of the cached index: byte for up to 256 entries,
        // short for up to 65536, and int above that.
        if (colorPalette.EntriesCount <= 256)
        {
            if (hasAlpha)
            {
                this.lookupPalette = ByteIndexCachePalette.TryCreate(colorPalette);
            }

            else
            {
                // This lookup does no caching; each call goes to the wrapped palette and is
                // narrowed to a byte.
                this.lookupPalette = new NearestIndexPalette(colorPalette);
            }
        }
        else if (colorPalette.EntriesCount <= 65536)
        {
            if (hasAlpha)
            {
                this.lookupPalette = ShortIndexCachePalette.TryCreate(colorPalette);
            }
            else
            {
                this.lookupPalette = new RgbKeyedShortCachePalette(colorPalette);
            }
        }
        else
        {
            if (hasAlpha)
            {
                this.lookupPalette = IntIndexCachePalette.TryCreate(colorPalette);
            }
            else
            {
                this.lookupPalette = new RgbKeyedIntCachePalette(colorPalette);
            }
        }

        // A TryCreate that fell back after OutOfMemoryException leaves the original palette here,
        // so its method is wrapped instead.
        if (this.lookupPalette is PaletteLookupBase)
        {
            this.NearestIndexLookup = ((PaletteLookupBase) this.lookupPalette).NearestIndexLookup;
        }
        else
        {
            this.NearestIndexLookup = new IntMapper(this.lookupPalette.GetNearestColorIndex);
        }

        // Kept separately because the lookup objects throw NotSupportedException for entry and
        // color access, so the properties below read from here.
        this.basePalette = colorPalette;
    }
    #endregion

    #region Properties
    public int EntriesCount
    {
        get { return this.basePalette.EntriesCount; }
    }

    public int[] Argb32Entries
    {
        get { return this.basePalette.Argb32Entries; }
    }

    public Color[] Entries
    {
        get { return this.basePalette.Entries; }
    }

    public bool IsCompactPalette
    {
        get { return this.basePalette.IsCompactPalette; }
    }
    #endregion

    #region Methods

    public int GetNearestColorIndex(int argb32Color)
    {
        return this.lookupPalette.GetNearestColorIndex(argb32Color);
    }

    /// <summary>
    /// Same result as GetNearestColorIndex(int), through the same cache.
    /// </summary>
    public int FindNearestIndex(int argb32Color)
    {
        return this.lookupPalette.GetNearestColorIndex(argb32Color);
    }

    /// <summary>
    /// Converts the color with ToArgb and goes through the cached int overload.
    /// </summary>
    public int GetNearestColorIndex(Color color)
    {
        return GetNearestColorIndex(color.ToArgb());
    }

    public int GetArgb32Color(int index)
    {
        return this.basePalette.GetArgb32Color(index);
    }

    public Color GetColor(int index)
    {
        return this.basePalette.GetColor(index);
    }
    #endregion

    private sealed class NearestIndexPalette : PaletteLookupBase
    {
        #region Constructor

        public NearestIndexPalette(IColorPalette colorPalette) : base(colorPalette)
        {
        }
        #endregion

        #region Methods
        public override int GetNearestColorIndex(int argb32Color)
        {
            // The byte cast keeps the low 8 bits, so with at most 256 entries an index from 0 to
            // 255 passes through unchanged.
            return (byte) this.basePalette.GetNearestColorIndex(argb32Color);
        }
        #endregion
    }

    private sealed class ByteIndexCachePalette : PaletteLookupBase
    {
        #region Fields

        /// <summary>
        /// Keyed on the full ARGB value, so colors that differ only in alpha get separate entries.
        /// </summary>
        private readonly Dictionary<int, byte> indexCache = new Dictionary<int, byte>();
        #endregion

        #region Constructor
        public ByteIndexCachePalette(IColorPalette colorPalette) : base(colorPalette)
        {
        }

        /// <summary>
        /// If building the cache throws OutOfMemoryException, the uncached palette is returned so
        /// lookups still work.
        /// </summary>
        public static IColorPalette TryCreate(IColorPalette colorPalette)
        {
            try
            {
                return new ByteIndexCachePalette(colorPalette);
            }
            catch (System.OutOfMemoryException)
            {
                return colorPalette;
            }
        }
        #endregion

        #region Methods
        public override int GetNearestColorIndex(int argb32Color)
        {
            var key = argb32Color;
            var index = default(byte);
            // The lookup and the insert run under a lock on this instance, so two callers cannot
            // both miss and Add the same key; a duplicate Add would throw ArgumentException.
            lock (this)
            {
                if (!this.indexCache.TryGetValue(key, out index))
                {
                    index = (byte) this.basePalette.GetNearestColorIndex(argb32Color);
                    this.indexCache.Add(key, index);
                }
            }

            return index;
        }
        #endregion
    }

    private sealed class ShortIndexCachePalette : PaletteLookupBase
    {
        #region Fields

        private readonly Dictionary<int, short> indexCache = new Dictionary<int, short>();
        #endregion

        #region Constructor
        public ShortIndexCachePalette(IColorPalette colorPalette) : base(colorPalette)
        {
        }

        public static IColorPalette TryCreate(IColorPalette colorPalette)
        {
            try
            {
                return new ShortIndexCachePalette(colorPalette);
            }
            catch (System.OutOfMemoryException)
            {
                return colorPalette;
            }
        }
        #endregion

        #region Methods
        public override int GetNearestColorIndex(int argb32Color)
        {
            var key = argb32Color;
            if (!this.indexCache.TryGetValue(key, out var index))
            {
                index = (short) this.basePalette.GetNearestColorIndex(argb32Color);
                this.indexCache.Add(key, index);
            }

            // The index is stored as a short and returned as a ushort, so indices 32768 to 65535
            // survive. For example, 40000 is stored as -25536 and returned as 40000.
            return (ushort) index;
        }
        #endregion
    }

    private sealed class RgbKeyedShortCachePalette : PaletteLookupBase
    {
        #region Fields

        private readonly Dictionary<int, short> indexCache = new Dictionary<int, short>();
        #endregion

        #region Constructor

        public RgbKeyedShortCachePalette(IColorPalette colorPalette) : base(colorPalette)
        {
        }
        #endregion

        #region Methods
        public override int GetNearestColorIndex(int argb32Color)
        {
            // Keyed on ToRgb24, so colors with the same folded RGB share one entry; the first
            // color seen for a key decides the index that every later color with that key gets.
            var key = ToRgb24(argb32Color);
            if (!this.indexCache.TryGetValue(key, out var index))
            {
                index = (short) this.basePalette.GetNearestColorIndex(argb32Color);
                this.indexCache.Add(key, index);
            }

            // Like the alpha cache, the index goes through short storage and comes back as a
            // ushort, covering indices up to 65535.
            return (ushort) index;
        }
        #endregion
    }
    
    private sealed class IntIndexCachePalette : PaletteLookupBase
    {
        #region Fields
        private readonly Dictionary<int, int> indexCache = new Dictionary<int, int>();
        #endregion

        #region Constructor

        private IntIndexCachePalette(IColorPalette colorPalette) : base(colorPalette)
        {
        }

        public static IColorPalette TryCreate(IColorPalette colorPalette)
        {
            try
            {
                return new IntIndexCachePalette(colorPalette);
            }
            catch (System.OutOfMemoryException)
            {
                return colorPalette;
            }
        }
        #endregion

        #region Methods
        public override int GetNearestColorIndex(int argb32Color)
        {
            var key = argb32Color;
            if (!this.indexCache.TryGetValue(key, out var index))
            {
                // Palettes above 65536 entries keep the full int index without narrowing.
                index = this.basePalette.GetNearestColorIndex(argb32Color);
                this.indexCache.Add(key, index);
            }

            return index;
        }
        #endregion
    }

    private sealed class RgbKeyedIntCachePalette : PaletteLookupBase
    {
        #region Fields
        private readonly Dictionary<int, int> indexCache = new Dictionary<int, int>();
        #endregion
        #region Constructor

        public RgbKeyedIntCachePalette(IColorPalette colorPalette) : base(colorPalette)
        {
        }
        #endregion
        #region Methods
        public override int GetNearestColorIndex(int argb32Color)
        {
            // Same RGB24 keying as the short variant, with the index kept as an int.
            var key = ToRgb24(argb32Color);
            if (!this.indexCache.TryGetValue(key, out var index))
            {
                index = this.basePalette.GetNearestColorIndex(argb32Color);
                this.indexCache.Add(key, index);
            }

            return index;
        }
        #endregion
    }
    
    /// <summary>
    /// Implements only the int nearest-index lookup; every entry and color accessor throws
    /// NotSupportedException.
    /// </summary>
    private abstract class PaletteLookupBase : IColorPalette
    {
        internal IntMapper NearestIndexLookup;
        #region Fields
        protected readonly IColorPalette basePalette;
        #endregion
        #region Methods
        public abstract int GetNearestColorIndex(int argb32Color);
        #endregion

        #region Constructors
        protected PaletteLookupBase(IColorPalette colorPalette)
        {
            this.basePalette = colorPalette;
            // A ColorPalette's own NearestIndexLookup delegate is reused; any other palette has
            // its GetNearestColorIndex method wrapped.
            if (colorPalette is ColorPalette)
            {
                NearestIndexLookup = ((ColorPalette) colorPalette).NearestIndexLookup;
            }
            else
            {
                this.NearestIndexLookup = new IntMapper(colorPalette.GetNearestColorIndex);
            }
        }
        #endregion

        #region Properties
        public int EntriesCount
        {
            get { throw new System.NotSupportedException(); }
        }

        public int[] Argb32Entries
        {
            get { throw new System.NotSupportedException(); }
        }

        public Color[] Entries
        {
            get { throw new System.NotSupportedException(); }
        }

        public bool IsCompactPalette
        {
            get { throw new System.NotSupportedException(); }
        }
        #endregion

        public int GetNearestColorIndex(Color color)
        {
            throw new System.NotSupportedException();
        }

        public int GetArgb32Color(int index)
        {
            throw new System.NotSupportedException();
        }

        public Color GetColor(int index)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Folds alpha into RGB. A fully transparent color maps to 0, a partly transparent one has
        /// each channel premultiplied through ColorMath.Premultiply, and an opaque one just drops
        /// the alpha byte. Examples: 0xFF123456 gives 0x123456, and 0x00ABCDEF gives 0.
        /// </summary>
        protected static int ToRgb24(int argb32Color)
        {
            var alpha = (argb32Color >> 24) & 0xFF;
            if (alpha == 0) {
                return 0x000000;
            }

            if (alpha < 0xFF)
            {
                var red = (argb32Color >> 16) & 0xFF;
                var green = (argb32Color >> 8) & 0xFF;
                var blue = (argb32Color >> 0) & 0xFF;
                var redAlpha = ColorMath.Premultiply(red, alpha);
                var greenAlpha = ColorMath.Premultiply(green, alpha);
                var blueAlpha = ColorMath.Premultiply(blue, alpha);
                return (redAlpha << 16) | (greenAlpha << 8) | (blueAlpha << 0);
            }

            return argb32Color & 0x00FFFFFF;
        }
    }
}
