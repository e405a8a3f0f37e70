using System.Collections.Generic;
using ZenviNor;

/// <summary>
/// The color palette cache
/// </summary>
internal sealed class CachedColorPalette : IColorPalette
{
    #region Fields
    /// <summary>
    /// The original color palette
    /// </summary>
    private readonly IColorPalette oldPalette;

    /// <summary>
    /// The new palette cache
    /// </summary>
    private readonly IColorPalette newCachePalette;
    #endregion Fields

    #region Constructors and Destructors
    /// <summary>
    /// Initializes a new instance of the <see cref="CachedColorPalette"/> class.
    /// </summary>
    /// <param name="oldPalette">The old palette.</param>
    public CachedColorPalette(IColorPalette oldPalette)
    {
        // One entry with alpha below 255 is enough to make the cache key on the full ARGB value
        // instead of RGB only.
        bool hasTranslucent = false;

        foreach (Color color in oldPalette.Entries)
        {
            if (color.A != 255)
            {
                hasTranslucent = true;
                break;
            }
        }

        // The index width follows the entry count: up to 256 entries fit a byte, up to 65536 a
        // short, and anything larger needs an int.
        if (oldPalette.EntriesCount <= 256)
        {
            // Beginning since we can use byte based index cache
            if (hasTranslucent)
            {
                // Translucent palettes key by full ARGB; if allocating the cache runs out of
                // memory, the uncached palette is used as it is.
                newCachePalette = ByteIndexCache.CreateOrFallback(oldPalette);
            }
            else
            {
                // Opaque palettes key by RGB only, so colours that differ just in alpha share one
                // cache entry.
                newCachePalette = new RgbByteIndexCache(oldPalette);
            }
        }
        else if (oldPalette.EntriesCount <= 65536)
        {
            // We could use Int16 based cache
            if (hasTranslucent)
            {
                newCachePalette = ShortIndexCache.CreateOrFallback(oldPalette);
            }
            else
            {
                newCachePalette = new RgbShortIndexCache(oldPalette);
            }
        }
        else
        {
            // Otherwise switch to generic 4 byte cache
            if (hasTranslucent)
            {
                newCachePalette = IntIndexCache.CreateOrFallback(oldPalette);
            }
            else
            {
                newCachePalette = new RgbIntIndexCache(oldPalette);
            }
        }

        // All palette data queries go to the original palette; only nearest-index lookups go
        // through the cache.
        this.oldPalette = oldPalette;
    }
    #endregion Constructors and Destructors

    #region Public Properties

    /// <summary>
    /// Gets the number of palette entries in the palette
    /// </summary>
    /// <returns>Return the number of color entries in the palette</returns>
    public int EntriesCount => oldPalette.EntriesCount;

    /// <summary>
    /// Gets a view into the color entries includes alpha channel
    /// </summary>
    public int[] Argb32Entries => oldPalette.Argb32Entries;

    /// <summary>
    /// Gets a view into the color entries
    /// </summary>
    public Color[] Entries => oldPalette.Entries;

    /// <summary>
    /// Gets a value indicating whether this instance is compact palette.
    /// </summary>
    public bool IsCompactPalette => oldPalette.IsCompactPalette;
    #endregion Public Properties

    #region Public Methods and Operators
    /// <summary>
    /// Gets a nearest color index by RGB.
    /// </summary>
    /// <param name="argb">The argb.</param>
    /// <returns>Returns an index of the nearest color in a palette</returns>
    public int GetNearestColorIndex(int argb)
    {
        return newCachePalette.GetNearestColorIndex(argb);
    }

    /// <summary>
    /// Gets a nearest color index from the cache.
    /// </summary>
    /// <param name="argb">The argb.</param>
    /// <returns>Returns an index of the nearest color in a palette</returns>
    public int GetCachedNearestColorIndex(int argb)
    {
        // This gives the same result as GetNearestColorIndex, since both go through the same
        // cache.
        return newCachePalette.GetNearestColorIndex(argb);
    }

    // Get the nearest color index
    public int GetNearestColorIndex(Color argb)
    {
        // Colours are converted to packed ARGB so they share the integer cache path.
        return GetNearestColorIndex(argb.ToArgb());
    }

    /// <summary>
    /// To the argb color.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns></returns>
    public int GetArgb32Color(int index)
    {
        return oldPalette.GetArgb32Color(index);
    }

    /// <summary>
    /// To the rgb color.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns></returns>
    public int GetColor(int index)
    {
        return oldPalette.GetColor(index);
    }
    #endregion Public Methods

    #region Methods

    /// <summary>
    ///     Cache wrapper
    /// </summary>
    private abstract class NearestColorCacheBase : IColorPalette
    {
        #region Fields
        /// <summary>
        /// The base color palette
        /// </summary>
        protected readonly IColorPalette BaseColorPalette;
        #endregion Fields

        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="NearestColorCacheBase" /> class.
        /// </summary>
        /// <param name="baseColorPalette">The color palette.</param>
        protected NearestColorCacheBase(IColorPalette baseColorPalette)
        {
            // The base palette does the real nearest-colour search when the cache has no entry.
            this.BaseColorPalette = baseColorPalette;
        }
        #endregion Constructors and Destructors

        #region Public Properties
        /// <summary>
        /// Gets the number of palette entries in the palette
        /// </summary>
        /// <returns>Return the number of color entries in the palette</returns>
        public int EntriesCount
        {
            get
            {
                // Wrappers are reached only through GetNearestColorIndex(int); the outer class
                // answers data queries from the original palette.
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Gets a view into the color entries includes alpha channel
        /// </summary>
        public int[] Argb32Entries
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Gets a view into the color entries
        /// </summary>
        public Color[] Entries
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is compact palette.
        /// </summary>
        public bool IsCompactPalette
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }
        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// Gets a nearest color index by RGB.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns>
        /// Returns an index of the nearest color in a palette
        /// </returns>
        public abstract int GetNearestColorIndex(int color);

        /// <summary>
        /// Gets the nearest color index.
        /// </summary>
        /// <param name="argb">The argb.</param>
        /// <returns></returns>
        public int GetNearestColorIndex(Color argb)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// To the argb color.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public int GetArgb32Color(int index)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// To the rgb color.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public int GetColor(int index)
        {
            throw new System.NotImplementedException();
        }
        #endregion Public Methods
    }

    /// <summary>
    ///     <c>Int16</c> based, keyed by RGB
    /// </summary>
    private sealed class RgbShortIndexCache : NearestColorCacheBase
    {
        #region Fields
        /// <summary>
        /// The color palette cache
        /// </summary>
        private Dictionary<int, short> colorPaletteCache = new Dictionary<int, short>();
        #endregion Fields

        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RgbShortIndexCache" /> class.
        /// </summary>
        /// <param name="colorPalette">The color palette.</param>
        public RgbShortIndexCache(IColorPalette colorPalette)
            : base(colorPalette)
        {
        }
        #endregion Constructors and Destructors

        #region Public Methods and Operators
        /// <summary>
        /// Gets the nearest color index.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns></returns>
        public override int GetNearestColorIndex(int color)
        {
            // Masking drops alpha, so for example 0x80FF0000 and 0xFFFF0000 both map to key
            // 0xFF0000.
            int colorArgb = (int)(0xFFFFFF & color);
            // The cache only grows; a key is computed once and never evicted, and the dictionary
            // is not synchronised.
            if (!colorPaletteCache.TryGetValue(colorArgb, out short index))
            {
                // The full colour, alpha included, is still passed to the base search; only the
                // key ignores alpha.
                index = (short)BaseColorPalette.GetNearestColorIndex(color);
                colorPaletteCache.Add(colorArgb, index);
            }

            return (ushort)index;
        }
        #endregion Public Methods and Operators
    }

    /// <summary>
    ///     Byte based, keyed by RGB
    /// </summary>
    private sealed class RgbByteIndexCache : NearestColorCacheBase
    {
        #region Fields
        /// <summary>
        /// The color palette cache
        /// </summary>
        private Dictionary<int, byte> colorPaletteCache = new Dictionary<int, byte>();
        #endregion Fields

        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RgbByteIndexCache" /> class.
        /// </summary>
        /// <param name="colorPalette">The color palette.</param>
        public RgbByteIndexCache(IColorPalette colorPalette)
            : base(colorPalette)
        {
        }
        #endregion Constructors and Destructors

        #region Public Methods and Operators
        /// <summary>
        /// Gets the nearest color index.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns></returns>
        public override int GetNearestColorIndex(int color)
        {
            // Compute and return the nearest color
            int colorArgb = (int)(0xFFFFFF & color);
            if (!colorPaletteCache.TryGetValue(colorArgb, out byte index))
            {
                // The byte cast holds because this cache is chosen only for palettes of 256
                // entries or fewer.
                index = (byte)BaseColorPalette.GetNearestColorIndex(color);
                colorPaletteCache.Add(colorArgb, index);
            }

            return index;
        }
        #endregion Public Methods and Operators
    }


    /// <summary>
    ///     <c>Int16</c> based
    /// </summary>
    private sealed class ShortIndexCache : NearestColorCacheBase
    {
        #region Fields
        /// <summary>
        /// The color palette cache
        /// </summary>
        private Dictionary<int, short> colorPaletteCache = new Dictionary<int, short>();
        #endregion Fields

        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ShortIndexCache" /> class.
        /// </summary>
        /// <param name="colorPalette">The color palette.</param>
        public ShortIndexCache(IColorPalette colorPalette)
            : base(colorPalette)
        {
        }
        #endregion Constructors and Destructors

        #region Public Methods and Operators
        /// <summary>
        /// Creates the specified color palette cached strategy with the given input.
        /// </summary>
        /// <param name="input">The input color palette.</param>
        /// <returns>The new instance of <see cref="IColorPalette"/>.</returns>
        public static IColorPalette CreateOrFallback(IColorPalette input)
        {
            // Construction can run out of memory; the caller then receives the unwrapped input
            // palette.
            try
            {
                return new ShortIndexCache(input);
            }
            catch (System.OutOfMemoryException)
            {
                return input;
            }
        }

        /// <summary>
        /// Gets the nearest color index.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns></returns>
        public override int GetNearestColorIndex(int color)
        {
            // Compute and return the nearest color
            int colorArgb = (int)color;
            // The full ARGB value is the key because this cache is chosen only for palettes
            // containing translucent entries.
            if (!colorPaletteCache.TryGetValue(colorArgb, out short index))
            {
                index = (short)BaseColorPalette.GetNearestColorIndex(color);
                colorPaletteCache.Add(colorArgb, index);
            }

            return (ushort)index;
        }
        #endregion Public Methods and Operators
    }

    /// <summary>
    ///     Int32 based
    /// </summary>
    private sealed class IntIndexCache : NearestColorCacheBase
    {
        #region Fields
        /// <summary>
        /// The color palette cache
        /// </summary>
        private Dictionary<int, int> colorPaletteCache = new Dictionary<int, int>();
        #endregion Fields

        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="IntIndexCache" /> class.
        /// </summary>
        /// <param name="colorPalette">The color palette.</param>
        private IntIndexCache(IColorPalette colorPalette)
            : base(colorPalette)
        {
        }
        #endregion Constructors and Destructors

        #region Public Methods and Operators
        /// <summary>
        /// Gets the nearest color index.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns></returns>
        public override int GetNearestColorIndex(int color)
        {
            // Compute and return the nearest color
            int colorArgb = (int)color;
            if (!colorPaletteCache.TryGetValue(colorArgb, out int index))
            {
                index = BaseColorPalette.GetNearestColorIndex(color);
                colorPaletteCache.Add(colorArgb, index);
            }

            return index;
        }

        /// <summary>
        /// Creates the specified color palette cached strategy with the given input.
        /// </summary>
        /// <param name="input">The input color palette.</param>
        /// <returns>The new instance of <see cref="IColorPalette"/>.</returns>
        public static IColorPalette CreateOrFallback(IColorPalette input)
        {
            try
            {
                return new IntIndexCache(input);
            }
            catch (System.OutOfMemoryException)
            {
                return input;
            }
        }
        #endregion Public Methods and Operators
    }

    /// <summary>
    ///     Byte based
    /// </summary>
    private sealed class ByteIndexCache : NearestColorCacheBase
    {
        #region Fields
        /// <summary>
        /// The color palette cache
        /// </summary>
        private readonly Dictionary<int, byte> colorPaletteCache = new Dictionary<int, byte>();
        #endregion Fields

        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ByteIndexCache" /> class.
        /// </summary>
        /// <param name="colorPalette">The color palette.</param>
        public ByteIndexCache(IColorPalette colorPalette)
            : base(colorPalette)
        {
        }
        #endregion Constructors and Destructors

        #region Public Methods and Operators
        /// <summary>
        /// Creates the specified color palette cached strategy with the given input.
        /// </summary>
        /// <param name="input">The input color palette.</param>
        /// <returns>The new instance of <see cref="IColorPalette"/>.</returns>
        public static IColorPalette CreateOrFallback(IColorPalette input)
        {
            try
            {
                return new ByteIndexCache(input);
            }
            catch (System.OutOfMemoryException)
            {
                return input;
            }
        }

        /// <summary>
        /// Gets the nearest color index.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns></returns>
        public override int GetNearestColorIndex(int color)
        {
            // The full ARGB value is the key, so colours differing only in alpha are cached
            // separately.
            int colorArgb = color;
            if (!colorPaletteCache.TryGetValue(colorArgb, out byte index))
            {
                index = (byte)BaseColorPalette.GetNearestColorIndex(color);
                colorPaletteCache.Add(colorArgb, index);
            }

            return index;
        }
        #endregion Public Methods and Operators
    }

    /// <summary>
    ///     Int32 based, keyed by RGB
    /// </summary>
    private sealed class RgbIntIndexCache : NearestColorCacheBase
    {
        #region Fields
        /// <summary>
        /// The color palette cache
        /// </summary>
        private Dictionary<int, int> colorPaletteCache = new Dictionary<int, int>();
        #endregion Fields

        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RgbIntIndexCache" /> class.
        /// </summary>
        /// <param name="colorPalette">The color palette.</param>
        public RgbIntIndexCache(IColorPalette colorPalette)
            : base(colorPalette)
        {
        }
        #endregion Constructors and Destructors

        #region Public Methods and Operators
        /// <summary>
        /// Gets the nearest color index.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns></returns>
        public override int GetNearestColorIndex(int color)
        {
            // Alpha is masked out of the key; this cache is used only for fully opaque palettes.
            int colorArgb = (int)(0xFFFFFF & color);
            if (!colorPaletteCache.TryGetValue(colorArgb, out int index))
            {
                index = BaseColorPalette.GetNearestColorIndex(color);
                colorPaletteCache.Add(colorArgb, index);
            }

            return index;
        }
        #endregion Public Methods and Operators
    }
    #endregion Methods
}
