/*
 * Represents an AVIF image whose size comes from an attached container. Width and Height read the
 * current scope's header and fall back to stored values when no container or scope is set. The
 * per-frame getters instead index the items of the container's current context and read each
 * item's image header. SetImageContainer must be called before any per-frame getter, because those
 * getters use the container without a null check.
 */
namespace SelneNo.FileFormats.Avif
{
    /// <summary>
    /// Provides api for Avif image.
    /// </summary>
    public class AvifImage : RasterCachedImage
    {
        /// <summary>
        /// Returned by Width whenever the container or its current scope is null, so it should be
        /// set before a container is attached.
        /// </summary>
        private int fallbackWidth;

        private int fallbackHeight;

        private int auxValue;

        private ContextStack2 imageContainer;

        /// <summary>
        /// Fixed at 32, so BitsPerPixel reports this value whatever the decoded data holds.
        /// </summary>
        private readonly int bitsPerPixel = 32;

        /// <summary>
        /// Initializes a new instance of the <see cref="AvifImage"/> class.
        /// </summary>
        public AvifImage()
        {
        }

        /// <summary>
        /// Gets image bits per pixel count.
        /// </summary>
        public override int BitsPerPixel => this.bitsPerPixel;

        /// <summary>
        /// Gets width.
        /// </summary>
        public override int Width
        {
            get
            {
                // The null-conditional chain gives null if there is no container or no current
                // scope. For example, with no container and a fallback width of 640, Width returns
                // 640.
                int? width = GetImageContainer()?.GetCurrentScope()?.Header.Size.Width;
                return width ?? GetFallbackWidth();
            }
        }

        /// <summary>
        /// Gets height.
        /// </summary>
        public override int Height
        {
            get
            {
                int? height = GetImageContainer()?.GetCurrentScope()?.Header.Size.Height;
                return height ?? GetFallbackHeight();
            }
        }

        /// <summary>
        /// Gets file format.
        /// </summary>
        public override FileFormat FileFormat => FileFormat.Avif;

        internal int GetFallbackWidth() => fallbackWidth;

        internal void SetFallbackWidth(int fallbackWidth) => this.fallbackWidth = fallbackWidth;

        internal int GetFallbackHeight() => fallbackHeight;

        internal void SetFallbackHeight(int fallbackHeight) => this.fallbackHeight = fallbackHeight;

        internal int GetAuxValue() => auxValue;

        internal void SetAuxValue(int auxValue) => this.auxValue = auxValue;

        internal ContextStack2 GetImageContainer() => imageContainer;

        internal void SetImageContainer(ContextStack2 imageContainer) => this.imageContainer = imageContainer;

        /// <summary>
        /// The item argument indexes the current context's Items, not the scope that Width and
        /// Height read. An index outside that collection fails when it is accessed.
        /// </summary>
        internal int GetFrameDepth(int item) => GetImageContainer().GetCurrentContext().Items[item].GetImage().Header.Size.Depth;

        internal int GetFrameHeight(int item) => GetImageContainer().GetCurrentContext().Items[item].GetImage().Header.Size.Height;

        internal int GetFrameWidth(int item) => GetImageContainer().GetCurrentContext().Items[item].GetImage().Header.Size.Width;

        internal int GetFrameResolutionX(int item) => GetImageContainer().GetCurrentContext().Items[item].GetImage().Header.Resolution.X;

        internal int GetFrameResolutionY(int item) => GetImageContainer().GetCurrentContext().Items[item].GetImage().Header.Resolution.Y;

        internal AvifPixelData GetFramePixelData(int item)
            => GetImageContainer().GetCurrentContext().Items[item].GetImage().Header.PixelData;
    }
}
