/// <summary>
/// Color palette decorator
/// </summary>
internal sealed class ColorPaletteAdapter : ZenviNor.IColorPalette
{
    /// <summary>
    /// Original color palette
    /// </summary>
    private readonly ZenviNor.IColorPalette original;
    /// <summary>
    /// Decorated color palette
    /// </summary>
    private readonly ZenviNor.IColorPalette decorated;

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorPaletteAdapter"/> class.
    /// </summary>
    /// <param name="source">Original color palette.</param>
    public ColorPaletteAdapter(ZenviNor.IColorPalette source)
    {
        bool hasAlpha = false;
        foreach (int argb in source.Argb32Entries)
        {
            if ((argb & unchecked((int)0xFF000000)) != unchecked((int)0xFF000000))
            {
                hasAlpha = true;
                break;
            }
        }

        if (source.EntriesCount <= 256)
        {
            if (hasAlpha)
            {
                this.decorated = ColorPaletteAdapter.ByteIndexCachePalette.Wrap(source);
            }
            else
            {
                this.decorated = new ColorPaletteAdapter.ByteRgbCachePalette(source);
            }
        }
        else if (source.EntriesCount <= 65536)
        {
            if (hasAlpha)
            {
                this.decorated = ColorPaletteAdapter.ShortIndexCachePalette.Wrap(source);
            }
            else
            {
                this.decorated = new ColorPaletteAdapter.ShortRgbCachePalette(source);
            }
        }
        else
        {
            if (hasAlpha)
            {
                this.decorated = ColorPaletteAdapter.IntIndexCachePalette.Wrap(source);
            }
            else
            {
                this.decorated = new ColorPaletteAdapter.IntRgbCachePalette(source);
            }
        }

        this.original = source;
    }

    /// <inheritdoc />
    public int EntriesCount
    {
        get
        {
            ColorPaletteAdapter self = this;
            int countResult = self.original.EntriesCount;
            return countResult;
        }
    }

    /// <inheritdoc />
    public int[] Argb32Entries
    {
        get
        {
            ColorPaletteAdapter self = this;
            int[] argbResult = self.original.Argb32Entries;
            return argbResult;
        }
    }

    /// <inheritdoc />
    public ZenviNor.Color[] Entries
    {
        get
        {
            ColorPaletteAdapter self = this;
            ZenviNor.Color[] entriesResult = self.original.Entries;
            return entriesResult;
        }
    }

    /// <inheritdoc />
    public bool IsCompactPalette
    {
        get
        {
            ColorPaletteAdapter self = this;
            bool compactResult = self.original.IsCompactPalette;
            return compactResult;
        }
    }

    /// <inheritdoc />
    public int GetNearestColorIndex(int colour)
    {
        ColorPaletteAdapter decorator = this;
        ZenviNor.IColorPalette decoratorInstance = decorator.decorated;
        int colourParam = colour;
        int result = decoratorInstance.GetNearestColorIndex(colourParam);
        return result;
    }

    /// <summary>
    /// Finds the index of the nearest palette color.
    /// </summary>
    /// <param name="col">The ARGB color.</param>
    /// <returns>Index of the nearest color.</returns>
    public int FindNearestIndex(int col)
    {
        ColorPaletteAdapter decorator = this;
        ZenviNor.IColorPalette decoratorInstance = decorator.decorated;
        int colourParam = col;
        int result = decoratorInstance.GetNearestColorIndex(colourParam);
        return result;
    }

    /// <inheritdoc />
    public int GetNearestColorIndex(ZenviNor.Color colour)
    {
        int result = GetNearestColorIndex(colour.ToArgb());
        return result;
    }

    /// <inheritdoc />
    public int GetArgb32Color(int index)
    {
        ColorPaletteAdapter decorator = this;
        ZenviNor.IColorPalette decoratorInstance = decorator.original;
        int indexParam = index;
        int result = decoratorInstance.GetArgb32Color(indexParam);
        return result;
    }

    /// <inheritdoc />
    public int GetColor(int index)
    {
        ColorPaletteAdapter decorator = this;
        ZenviNor.IColorPalette decoratorInstance = decorator.original;
        int indexParam = index;
        int result = decoratorInstance.GetColor(indexParam);
        return result;
    }

    /// <summary>
    /// Base class for a decorator of color palette
    /// </summary>
    private abstract class ColorPaletteBase : ZenviNor.IColorPalette
    {
        /// <summary>
        /// original color palette
        /// </summary>
        protected readonly ZenviNor.IColorPalette inner;

        public abstract int GetNearestColorIndex(int argb);

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorPaletteBase"/> class.
        /// </summary>
        /// <param name="original">The original.</param>
        protected ColorPaletteBase(ZenviNor.IColorPalette original)
        {
            this.inner = original;
        }

        /// <inheritdoc />
        public int EntriesCount
        {
            get
            {
                throw new System.NotSupportedException();
            }
        }

        /// <inheritdoc />
        public int[] Argb32Entries
        {
            get
            {
                throw new System.NotSupportedException();
            }
        }

        /// <inheritdoc />
        public ZenviNor.Color[] Entries
        {
            get
            {
                throw new System.NotSupportedException();
            }
        }

        /// <inheritdoc />
        public bool IsCompactPalette
        {
            get
            {
                throw new System.NotSupportedException();
            }
        }

        /// <inheritdoc />
        public int GetNearestColorIndex(ZenviNor.Color colour)
        {
            throw new System.NotSupportedException();
        }

        /// <inheritdoc />
        public int GetArgb32Color(int index)
        {
            throw new System.NotSupportedException();
        }

        /// <inheritdoc />
        public int GetColor(int index)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Convert ARGB to RGB via alpha channel
        /// </summary>
        /// <param name="colour">The colour.</param>
        /// <returns>RGB</returns>
        protected int BlendToRgb(int colour)
        {
            int alpha = colour >> 24 & 255;

            if (alpha == 0)
            {
                return 0;
            }

            if (alpha < 255)
            {
                int red = colour >> 16 & 255;
                int green = colour >> 8 & 255;
                int blue = colour & 255;

                // color components are premultiplyed with alpha.
                red = AlphaPremultiplyFilter.MultiplyChannel(red, alpha);
                green = AlphaPremultiplyFilter.MultiplyChannel(green, alpha);
                blue = AlphaPremultiplyFilter.MultiplyChannel(blue, alpha);
                int argb = (red << 16) | (green << 8) | blue;
                return argb;
            }

            return colour & 16777215;
        }
    }

    /// <summary>
    /// Decorator for 32-bit palette
    /// </summary>
    private sealed class ShortIndexCachePalette : ColorPaletteAdapter.ColorPaletteBase
    {
        /// <summary>
        /// The nearest colour cache
        /// </summary>
        private System.Collections.Generic.Dictionary<int, short> nearestColourCache = new System.Collections.Generic.Dictionary<int, short>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ShortIndexCachePalette"/> class.
        /// </summary>
        /// <param name="original">The original.</param>
        public ShortIndexCachePalette(ZenviNor.IColorPalette original)
            : base(original)
        {
        }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <param name="originalPalette">The original palette.</param>
        /// <returns>instance of <see cref="ShortIndexCachePalette" /> if there is enough memory; otherwise, specified originalPalette</returns>
        public static ZenviNor.IColorPalette Wrap(ZenviNor.IColorPalette originalPalette)
        {
            try
            {
                return new ShortIndexCachePalette(originalPalette);
            }
            catch (System.OutOfMemoryException)
            {
                return originalPalette;
            }
        }

        /// <inheritdoc />
        public override int GetNearestColorIndex(int colour)
        {
            int wideColour = colour;
            short index;
            if (!this.nearestColourCache.TryGetValue(wideColour, out index))
            {
                index = (short)this.inner.GetNearestColorIndex(colour);
                this.nearestColourCache.Add(wideColour, index);
            }

            return (ushort)index;
        }
    }

    /// <summary>
    /// Decorator for 32-bit palette
    /// </summary>
    private sealed class ShortRgbCachePalette : ColorPaletteAdapter.ColorPaletteBase
    {
        /// <summary>
        /// Cache of nearest colour
        /// </summary>
        private System.Collections.Generic.Dictionary<int, short> nearestColourCache = new System.Collections.Generic.Dictionary<int, short>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ShortRgbCachePalette"/> class.
        /// </summary>
        /// <param name="original">The original.</param>
        public ShortRgbCachePalette(ZenviNor.IColorPalette original)
            : base(original)
        {
        }

        /// <inheritdoc />
        public override int GetNearestColorIndex(int colour)
        {
            int wideColour = this.BlendToRgb(colour);
            short index;
            if (!this.nearestColourCache.TryGetValue(wideColour, out index))
            {
                index = (short)this.inner.GetNearestColorIndex(colour);
                this.nearestColourCache.Add(wideColour, index);
            }

            return (ushort)index;
        }
    }

    /// <summary>
    /// Color palette with 32bit color look-ups
    /// </summary>
    private sealed class IntIndexCachePalette : ColorPaletteAdapter.ColorPaletteBase
    {
        /// <summary>
        /// The nearest colour cache
        /// </summary>
        private System.Collections.Generic.Dictionary<int, int> nearestColourCache = new System.Collections.Generic.Dictionary<int, int>();

        /// <summary>
        /// Prevents a default instance of the <see cref="IntIndexCachePalette"/> class from being created.
        /// </summary>
        /// <param name="original">The original.</param>
        private IntIndexCachePalette(ZenviNor.IColorPalette original)
            : base(original)
        {
        }

        /// <summary>
        /// Creates the specified original palette.
        /// </summary>
        /// <param name="originalPalette">The original palette.</param>
        /// <returns>instance of <see cref="IntIndexCachePalette" /> if there is enough memory; otherwise, specified originalPalette</returns>
        public static ZenviNor.IColorPalette Wrap(ZenviNor.IColorPalette originalPalette)
        {
            try
            {
                return new ColorPaletteAdapter.IntIndexCachePalette(originalPalette);
            }
            catch (System.OutOfMemoryException)
            {
                // if there is no memory, return original palette
                return originalPalette;
            }
        }

        /// <inheritdoc />
        public override int GetNearestColorIndex(int colour)
        {
            int wideColour = colour;
            int index;
            if (!this.nearestColourCache.TryGetValue(wideColour, out index))
            {
                index = this.inner.GetNearestColorIndex(colour);
                this.nearestColourCache.Add(wideColour, index);
            }

            return index;
        }
    }

    /// <summary>
    /// Decorator for 32-bit palette
    /// </summary>
    private sealed class ByteIndexCachePalette : ColorPaletteAdapter.ColorPaletteBase
    {
        /// <summary>
        /// Cache of nearest color index for color matches
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<int, byte> nearestColourCache = new System.Collections.Generic.Dictionary<int, byte>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ByteIndexCachePalette"/> class.
        /// </summary>
        /// <param name="original">Original color palette.</param>
        public ByteIndexCachePalette(ZenviNor.IColorPalette original)
            : base(original)
        {
        }

        /// <summary>
        /// Creates the specified original color palette.
        /// </summary>
        /// <param name="original">The original palette.</param>
        /// <returns>instance of <see cref="ByteIndexCachePalette" /> if there is enough memory; otherwise, specified original</returns>
        public static ZenviNor.IColorPalette Wrap(ZenviNor.IColorPalette original)
        {
            try
            {
                return new ColorPaletteAdapter.ByteIndexCachePalette(original);
            }
            catch (System.OutOfMemoryException)
            {
                // if there is no memory, return original palette
                return original;
            }
        }

        /// <inheritdoc />
        public override int GetNearestColorIndex(int colour)
        {
            int wideColour = colour;
            byte index;
            if (!this.nearestColourCache.TryGetValue(wideColour, out index))
            {
                index = (byte)this.inner.GetNearestColorIndex(colour);
                this.nearestColourCache.Add(wideColour, index);
            }

            return index;
        }
    }

    /// <summary>
    /// Palette decoratorfor 32-bit palette
    /// </summary>
    private sealed class ByteRgbCachePalette : ColorPaletteAdapter.ColorPaletteBase
    {
        /// <summary>
        /// The nearest colour cache
        /// </summary>
        private System.Collections.Generic.Dictionary<int, byte> nearestColourCache = new System.Collections.Generic.Dictionary<int, byte>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ByteRgbCachePalette"/> class.
        /// </summary>
        /// <param name="original">Original color palette</param>
        public ByteRgbCachePalette(ZenviNor.IColorPalette original)
            : base(original)
        {
        }

        /// <inheritdoc />
        public override int GetNearestColorIndex(int colour)
        {
            int wideColour = this.BlendToRgb(colour);
            byte index;
            if (!this.nearestColourCache.TryGetValue(wideColour, out index))
            {
                index = (byte)this.inner.GetNearestColorIndex(colour);
                this.nearestColourCache.Add(wideColour, index);
            }

            return index;
        }
    }

    /// <summary>
    /// Palette decorator for 32-bit color palette without alpha
    /// </summary>
    private sealed class IntRgbCachePalette : ColorPaletteAdapter.ColorPaletteBase
    {
        /// <summary>
        /// The nearest colour cache
        /// </summary>
        private System.Collections.Generic.Dictionary<int, int> nearestColourCache = new System.Collections.Generic.Dictionary<int, int>();

        /// <summary>
        /// Initializes a new instance of the <see cref="IntRgbCachePalette"/> class.
        /// </summary>
        /// <param name="original">Original color palette</param>
        public IntRgbCachePalette(ZenviNor.IColorPalette original)
            : base(original)
        {
        }

        /// <inheritdoc />
        public override int GetNearestColorIndex(int colour)
        {
            int wideColour = this.BlendToRgb(colour);
            int index;
            if (!this.nearestColourCache.TryGetValue(wideColour, out index))
            {
                index = this.inner.GetNearestColorIndex(colour);
                this.nearestColourCache.Add(wideColour, index);
            }

            return index;
        }
    }
}
