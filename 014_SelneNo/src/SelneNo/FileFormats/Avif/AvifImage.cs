/*
 * Holds an AVIF raster image's size, alpha flag, bit depth and an attached DocumentContext, and
 * exposes per-frame geometry and data read from that context. Width and Height prefer the
 * dimensions in the context's current metadata and fall back to the stored values, so the Set
 * methods supply the values used when no context is attached. The frame accessors index the
 * context's current entry nodes by image index and build the node on each call, so SetImageInfo
 * must run before any of them.
 */
namespace SelneNo.FileFormats.Avif
{
    public class AvifImage : RasterCachedImage
    {
        private int widthField;
        private int heightField;
        private bool hasAlpha;
        private int bitDepthField;
        private DocumentContext heif_ImageHandle;
        /// <summary>
        /// BitsPerPixel always reports this fixed value, and the stored bit depth does not change
        /// it.
        /// </summary>
        private readonly int bitsPerPixel = 32;

        public AvifImage()
        {
        }


        public override int BitsPerPixel
        {
            get
            {
                return bitsPerPixel;
            }
        }

        public override bool HasAlpha
        {
            get
            {
                // Alpha comes only from the stored flag, not from the attached context.
                return GetStoredAlpha();
            }
        }

        /// <summary>
        /// Gets the width of this <see cref="Image"/>.
        /// </summary>
        /// <value>The width of this <see cref="Image"/>.</value>
        public override int Width
        {
            get
            {
                // A missing context or missing current metadata makes the chain yield null, and ??
                // falls back to the stored width; for example, with no context and
                // SetStoredWidth(640), Width returns 640.
                return this.GetImageInfo()?.GetCurrentMetadata()?.Properties.Dimensions.Width ?? GetStoredWidth();
            }
        }

        /// <summary>
        /// Gets the height of this <see cref="Image"/>.
        /// </summary>
        /// <value>The height of this <see cref="Image"/>.</value>
        public override int Height
        {
            get
            {
                // Uses the same fallback as Width, with the stored height.
                return this.GetImageInfo()?.GetCurrentMetadata()?.Properties.Dimensions.Height ?? GetStoredHeight();
            }
        }

        
        public override FileFormat FileFormat => FileFormat.Avif;

        internal int GetStoredWidth()
        {
            return this.widthField;
        }

        internal void SetStoredWidth(int value)
        {
            this.widthField = value;
        }

        internal int GetStoredHeight()
        {
            return this.heightField;
        }

        internal void SetStoredHeight(int value)
        {
            this.heightField = value;
        }

        internal bool GetStoredAlpha()
        {
            return this.hasAlpha;
        }

        internal void SetStoredAlpha(bool value)
        {
            this.hasAlpha = value;
        }

        internal int GetStoredBitDepth()
        {
            return this.bitDepthField;
        }

        internal void SetStoredBitDepth(int value)
        {
            this.bitDepthField = value;
        }

        internal DocumentContext GetImageInfo()
        {
            return this.heif_ImageHandle;
        }

        internal void SetImageInfo(DocumentContext value)
        {
            this.heif_ImageHandle = value;
        }

        internal int GetFrameXResolution(int imageIndex)
        {
            // Requires a non-null context and an imageIndex within the current entry's Nodes; the
            // node is built anew on each call, as in the accessors below.
            return this.GetImageInfo().GetCurrentEntry().Nodes[imageIndex].Build().Properties.Dimensions.XResolution;
        }

        internal int GetFrameHeight(int imageIndex)
        {
            return this.GetImageInfo().GetCurrentEntry().Nodes[imageIndex].Build().Properties.Dimensions.Height;
        }

        internal int GetFrameWidth(int imageIndex)
        {
            return this.GetImageInfo().GetCurrentEntry().Nodes[imageIndex].Build().Properties.Dimensions.Width;
        }

        internal int GetFrameLeft(int imageIndex)
        {
            return this.GetImageInfo().GetCurrentEntry().Nodes[imageIndex].Build().Properties.Offset.Left;
        }

        internal int GetFrameTop(int imageIndex)
        {
            return this.GetImageInfo().GetCurrentEntry().Nodes[imageIndex].Build().Properties.Offset.Top;
        }

        internal FrameDataBlock GetFrameData(int imageIndex)
        {
            return this.GetImageInfo().GetCurrentEntry().Nodes[imageIndex].Build().Properties.Data;
        }
    }
}
