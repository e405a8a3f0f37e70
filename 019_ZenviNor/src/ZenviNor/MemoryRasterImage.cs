using System;
using System.Drawing;

#pragma warning disable CS1591, CS0419, CS1587
namespace ZenviNor
{
    /// <summary>
    /// In-memory 32-bit raster image.
    /// </summary>
    [StringValue]
    internal sealed class MemoryRasterImage : RasterCanvas, IRegionFiller, IBoundsHandler, IRegionRenderer, ILayoutWriter
    {
#pragma warning disable CS1591, CS0419, CS1587

        /// <summary>
        /// Holds one int per pixel, row by row, width * height entries.
        /// </summary>
        private int[] pixels;

        private int width;

        private int height;

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryRasterImage"/> class.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="rectangle">The bounds rectangle.</param>
        public MemoryRasterImage(RasterCanvas image, Rectangle rectangle) : this(rectangle.Width, rectangle.Height)
        {
            InitFromImage(image);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryRasterImage"/> class.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public MemoryRasterImage(RasterCanvas image, int width, int height) : this(width, height)
        {
            InitFromImage(image);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryRasterImage"/> class.
        /// </summary>
        public MemoryRasterImage(int width, int height)
        {
            this.width = width;
            this.height = height;
            AllocatePixels();
        }

        /// <inheritdoc/>
        public override int Depth()
        {
            return 32;
        }

        /// <inheritdoc/>
        public override int GetDpiX()
        {
            // Returns the pixel width, not a resolution value.
            return width;
        }

        /// <inheritdoc/>
        public override int GetDpiY()
        {
            return height;
        }

        /// <summary>
        /// Draws a point (single pixel) into provided region
        /// </summary>
        /// <param name="region">The image region to put a point in</param>
        /// <param name="data">Point data to put in region space of the size and color depth defined by the region</param>
        /// <param name="translate">Translate transform applied to Draw Operation.</param>
        /// <param name="scale">Scale transform applied to Draw Operation.</param> 
        public void FillRegion(Rectangle region, int[] data, Point translate, Point scale)
        {
            // The data must cover the whole region even when the region is partly outside the
            // image.
            if (data.Length != region.Width * region.Height)
            {
                throw new FormatException("point region size have inappropriate size for image region");
            }

            // Only the part of the region inside the image is copied; a region fully outside gives
            // an empty overlap.
            Rectangle overlap = Rectangle.Intersect(GetImageBounds(), region);
            PixelCompositor.CopyRegion(pixels, GetImageBounds(), data, overlap);
        }

        /// <summary>
        /// Draws an image into provided region
        /// </summary>
        /// <param name="region">The image region to put a point in</param>
        /// <param name="image">Image object to draw in the region</param>
        public void Draw(Rectangle region, IRegionFiller image)
        {
            // The buffer starts as zeros and is written into this image, so this image's region is
            // cleared before the same zeros are passed to the target image.
            int[] dataBuffer = new int[region.Width * region.Height];

            Rectangle overlap = GetImageBounds();
            Point translate = new Point(overlap.Left, overlap.Top);
            Point scale = new Point(overlap.Right, overlap.Bottom);
            // The translate and scale arguments are not used by this FillRegion.
            FillRegion(region, dataBuffer, translate, scale);

            translate = new Point(region.Left, region.Top);
            scale = new Point(region.Right, region.Bottom);
            image.FillRegion(region, dataBuffer, translate, scale);
        }

        /// <summary>
        /// Fills the specified region with uncompressed pixel data.
        /// </summary>
        /// <param name="rectangle">The region to fill.</param>
        /// <param name="data">The data to fill region with.</param>
        protected override void WritePixelBlock(Rectangle rectangle, int[] data)
        {
            // Writes the block into the pixel array; the parts outside the image bounds are
            // handled by the compositor.
            PixelCompositor.CopyOverlap(pixels, GetImageBounds(), data, rectangle);
        }

        private void AllocatePixels()
        {
            pixels = new int[GetDpiX() * GetDpiY()];
        }

        private void InitFromImage(RasterCanvas image)
        {
            // Allocates a new zeroed pixel array, replacing the one from the chained constructor;
            // only the user data comes from the source image, not its pixels.
            pixels = new int[GetDpiX() * GetDpiY()];
            if (image != null)
            {
                SetUserData(image.GetUserData());
            }
        }

        /// <summary>
        /// Returns true if the image is cached; otherwise, false.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is cached; otherwise, <c>false</c>.
        /// </value>
        public override bool IsCached
        {
            // Pixels are always in memory, so there is nothing to load.
            get
            {
                return true;
            }
        }
    }
}
