    /// <summary>
    /// Base for pixel loaders that map ARGB32 pixels onto a palette. It holds the output size, the
    /// bounds, the inner loader that supplies pixels, and a palette with a CachedColorPalette built
    /// from it. Create picks the concrete subclass from the dithering method. Subclasses implement
    /// Process and use MapIndex to swap a transparent index for a replacement. When no palette is
    /// supplied, the constructor chooses a default from the bit depth.
    /// </summary>
    internal abstract class DitheredPixelLoader : ZenviNor.IPartialArgb32PixelLoader
    {
        protected readonly bool UseTransparentIndex;

        protected readonly ZenviNor.Rectangle Bounds;

        /// <summary>
        /// SourceTransparentIndex and TransparentIndex receive the same argument, as do
        /// ReplacementSource and ReplacementIndex. As readonly fields set only in these
        /// constructors, each pair stays equal, and all four are 0 when the shorter constructor is
        /// used.
        /// </summary>
        protected readonly int SourceTransparentIndex;

        protected readonly int TransparentIndex;

        protected readonly int ReplacementSource;

        protected readonly int ReplacementIndex;

        protected readonly ZenviNor.IPartialArgb32PixelLoader InnerLoader;

        protected readonly ZenviNor.IColorPalette Palette;

        protected readonly CachedColorPalette PaletteMapper;

        private readonly int width;

        private readonly int height;

        public abstract void Process(ZenviNor.Rectangle rectangle, int[] pixels, ZenviNor.Point start, ZenviNor.Point end);

        protected DitheredPixelLoader(int width, int height, int bitsPerPixel, ZenviNor.Rectangle bounds, ZenviNor.IPartialArgb32PixelLoader innerLoader, ZenviNor.IColorPalette palette)
        {
            InnerLoader = innerLoader;
            this.width = width;
            this.height = height;
            Bounds = bounds;
            // Only 1, 4 and 8 bits per pixel have defaults, and any other depth with a null
            // palette throws. A supplied palette is accepted without being checked against
            // bitsPerPixel.
            if (palette == null)
            {
                switch (bitsPerPixel)
                {
                    case 1:
                        Palette = ZenviNor.ColorPaletteHelper.CreateMonochrome();
                        break;
                    case 4:
                        Palette = ZenviNor.ColorPaletteHelper.Create4BitGrayscale(false);
                        break;
                    case 8:
                        Palette = ZenviNor.ColorPaletteHelper.Create8BitGrayscale(false);
                        break;
                    default:
                        throw (new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923316438)));
                }
            }
            else
            {
                Palette = palette;
            }

            // Built after Palette is settled, so the mapper wraps whichever palette either branch
            // chose.
            PaletteMapper = new CachedColorPalette(Palette);
        }

        protected DitheredPixelLoader(int width, int height, int bitsPerPixel, ZenviNor.Rectangle bounds, ZenviNor.IPartialArgb32PixelLoader innerLoader, bool useTransparentIndex, int transparentIndex, int replacementIndex, ZenviNor.IColorPalette palette) : this(width, height, bitsPerPixel, bounds, innerLoader, palette)
        {
            UseTransparentIndex = useTransparentIndex;
            SourceTransparentIndex = transparentIndex;
            TransparentIndex = transparentIndex;
            ReplacementSource = replacementIndex;
            ReplacementIndex = replacementIndex;
        }

        public int GetWidth()
        {
            return width;
        }

        public int GetHeight()
        {
            return height;
        }

        public static DitheredPixelLoader Create(ZenviNor.DitheringMethod method, int bitCount, ZenviNor.IColorPalette palette, int width, int height, ZenviNor.Rectangle bounds, ZenviNor.IPartialArgb32PixelLoader innerLoader, bool useTransparentIndex, int transparentIndex, int replacementIndex)
        {
            switch (method)
            {
                case ZenviNor.DitheringMethod.ThresholdDithering:
                    // The palette argument reaches only the Floyd-Steinberg loader; the threshold
                    // loader is given the bit count alone.
                    return new NearestPaletteLoader(width, height, bounds, bitCount, innerLoader, useTransparentIndex, transparentIndex, replacementIndex);
                case ZenviNor.DitheringMethod.FloydSteinbergDithering:
                    return new DitherLoader(width, height, bounds, bitCount, palette, innerLoader, useTransparentIndex, transparentIndex, replacementIndex);
                // Any other DitheringMethod value throws ArgumentOutOfRangeException.
                default:
                    throw (new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923316417)));
            }
        }

        public static DitheredPixelLoader Create(ZenviNor.DitheringMethod method, int bitCount, ZenviNor.IColorPalette palette, int width, int height, ZenviNor.Rectangle bounds, ZenviNor.IPartialArgb32PixelLoader innerLoader)
        {
            // Passes false, 0, 0, so MapIndex returns every index unchanged.
            return DitheredPixelLoader.Create(method, bitCount, palette, width, height, bounds, innerLoader, false, 0, 0);
        }

        protected int MapIndex(int index)
        {
            // Example: with UseTransparentIndex true, TransparentIndex 5 and ReplacementIndex 0,
            // MapIndex(5) gives 0 and MapIndex(3) gives 3.
            int result = index;
            if (UseTransparentIndex)
            {
                if (index == TransparentIndex)
                {
                    result = ReplacementIndex;
                }
            }

            return result;
        }
    }
