/*
 * Abstract base for raster image loaders. Derived classes supply partial ARGB32 pixel loading and
 * raw-data loading, while the base keeps a color palette and a cached image.
 */
using SelneNo;

[Configuration(FormatKind.Binary)]
internal abstract class RasterImageLoaderBase : DisposableObject, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IPixelLoaderSource
{
        private ImageHolder<RasterImage> _imageHolder;
        /// <summary>
        /// This field and _rawDataSettings are readonly, and the only constructor assigns neither.
        /// The two properties therefore report false and null unless a derived class overrides
        /// them.
        /// </summary>
        private readonly bool _isRawDataAvailable;
        private readonly RawDataSettings _rawDataSettings;
        private IColorPalette _colorPalette;

        public abstract void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader partialPixelLoader);

        public abstract void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader);

        protected RasterImageLoaderBase()
        {
        }

        public virtual bool IsRawDataAvailable
        {
                get
                {
                        return _isRawDataAvailable;
                }
        }

        public virtual RawDataSettings RawDataSettings
        {
                get
                {
                        return _rawDataSettings;
                }
        }

        public virtual IColorPalette GetColorPalette()
        {
                return _colorPalette;
        }

        public virtual void SetColorPalette(IColorPalette value)
        {
                _colorPalette = value;
        }

        [Serialized]
        public virtual RasterImage CachedImage
        {
                get
                {
                        // Returns null when nothing has been set, and otherwise the image held by
                        // the holder.
                        return _imageHolder?.Target;
                }
                set
                {
                        // Every assignment wraps the value in a new holder, null included.
                        _imageHolder = new ImageHolder<RasterImage>(value);
                }
        }
}
