using SelneNo.Metadata;
using System.Collections.Generic;
using System.IO;

namespace SelneNo
{
    /// <summary>
    /// Represents class encapsulates file format key definition and functionality for the multipage image base class.
    /// </summary>
    public abstract class VectorMultipageImage : VectorImage, IMultipageImage
    {
        /// <summary>
        /// Returns count of the pages in the multipage image.
        /// </summary>
        public abstract int PageCount { get; }

        /// <summary>
        /// Gets the pages of the multipage image.
        /// </summary>
        public abstract Image[] Pages { get; }

        /// <summary>
        /// Gets the image as a default page for raster and VectorMultipageImage.
        /// </summary>
        [System.Obsolete("Please use Pages[n]")]
        public abstract Image DefaultPage { get; }

        /// <summary>
        /// Indicates that file is fully loaded in the memory.
        /// </summary>
        public override bool IsCached {
            // Only the first page decides this, so an image whose first page is loaded reports
            // true even if later pages are not. No pages gives false.
            get
            {
                if (this.Pages != null && this.Pages.Length > 0)
                {
                    return this.Pages[0].IsCached;
                }

                return false;
            }
        }

        /// <summary>
        /// Size and depth come from the first page alone. With no pages, each of these reports 0
        /// instead of throwing.
        /// </summary>
        public override int BitsPerPixel
        {
            get
            {
                if (this.Pages == null || this.Pages.Length == 0)
                {
                    return 0;
                }

                return this.Pages[0].BitsPerPixel;
            }
        }

        public override int Width
        {
            get
            {
                if (this.Pages == null || this.Pages.Length == 0)
                {
                    return 0;
                }

                return this.Pages[0].Width;
            }
        }

        public override int Height
        {
            get
            {
                if (this.Pages == null || this.Pages.Length == 0)
                {
                    return 0;
                }

                return this.Pages[0].Height;
            }
        }

        private PageExportingAction _pageExportingAction;

        public virtual PageExportingAction PageExportingAction
        {
            get
            {
                return _pageExportingAction;
            }

            set
            {
                _pageExportingAction = value;
            }
        }

        /// <summary>
        /// Gets the actual image metadata.
        /// </summary>
        public override SelneNo.Metadata.ImageMetadata Metadata
        {
            get
            {
                var defaultPage = this.DefaultPage;
                // When the default page is this object, reading its Metadata would re-enter this
                // getter without end, so the base value is used.
                if (ReferenceEquals(this, defaultPage))
                {
                    return base.Metadata;
                }

                // A null default page also falls back to the base metadata.
                return defaultPage?.Metadata ?? base.Metadata;
            }
        }

        /// <summary>
        /// Loads entire image into memory. Can be used only when image parameters (width, height, XmpData) are set.
        /// </summary>
        public override void CacheData()
        {
            // Only page 0 is cached, which matches IsCached checking only page 0.
            if (this.Pages != null && this.Pages.Length > 0)
            {
                this.Pages[0].CacheData();
            }
        }

        /// <summary>
        /// Crops an image according to the specified rectangle.
        /// </summary>
        /// <param name="rectangle">The <see cref="T:SelneNo.Rectangle" /> that specifies the portion of the current image to crop.</param>
        public override void Crop(Rectangle rectangle)
        {
            for (int i = 0; i < this.PageCount; i++)
            {
                Pages[i].Crop(rectangle);
            }
            // Every page was cropped to the same rectangle, so the content size is simply its
            // size, for example 50x30 for a 50x30 crop.
            contentWidth = rectangle.Width;
            contentHeight = rectangle.Height;
        }

        /// <summary>
        /// Resizes image to the specified new sizes.
        /// </summary>
        /// <param name="newWidth">New width of the image.</param>
        /// <param name="newHeight">New height of the image.</param>
        /// <param name="resizeType">Resize type.</param>
        public override void Resize(int newWidth, int newHeight, ResizeType resizeType)
        {
            for (int i = 0; i < this.PageCount; i++)
            {
                Pages[i].Resize(newWidth, newHeight, resizeType);
            }
            // The stored content size is updated only after every page has been resized.
            contentWidth = newWidth;
            contentHeight = newHeight;
        }

        /// <summary>
        /// Rotates the image on the 90, 180 or 270 degrees.
        /// </summary>
        /// <param name="angle">Number which specifies required rotation on 90, 180 or 270 degrees.</param>
        public override void Rotate(float angle)
        {
            // Pages may differ in size, so the content size is the largest width and largest
            // height over all pages. For example, pages of 100x50 and 80x120 rotated by 90 become
            // 50x100 and 120x80, giving 120x100.
            int maxWidth = 0, maxHeight = 0;
            for (int i = 0; i < this.PageCount; i++)
            {
                (Pages[i] as VectorImage).Rotate(angle);
                maxWidth = System.Math.Max(Pages[i].Width, maxWidth);
                maxHeight = System.Math.Max(Pages[i].Height, maxHeight);
            }
            contentWidth = maxWidth;
            contentHeight = maxHeight;
        }

        /// <summary>
        /// Resizes image to the specified new sizes.
        /// </summary>
        /// <param name="newWidth">The width of a new image.</param>
        /// <param name="newHeight">The height of a new image.</param>
        /// <param name="settings">The resizing parameters that allow the scale to be fine-tuned.</param>
        public override void Resize(int newWidth, int newHeight, ImageResizeSettings settings)
        {
            for (int i = 0; i < this.PageCount; i++)
            {
                Pages[i].Resize(newWidth, newHeight, settings);
            }
           
        }

        /// <summary>
        /// Rotates, flips or rotates and flips the image.
        /// </summary>
        /// <param name="rotateFlipType">Rotate and flip type.</param>
        public override void RotateFlip(RotateFlipType rotateFlipType)
        {
            // Same rule as Rotate: the content size is the per-axis maximum over the pages after
            // the change.
            int maxWidth = 0, maxHeight = 0;
            for (int i = 0; i < this.PageCount; i++)
            {
                Pages[i].RotateFlip(rotateFlipType);
                maxWidth = System.Math.Max(Pages[i].Width, maxWidth);
                maxHeight = System.Math.Max(Pages[i].Height, maxHeight);
            }
            contentWidth = maxWidth;
            contentHeight = maxHeight;
        }

        /// <summary>
        /// Removes background.
        /// </summary>
        public override void RemoveBackground(RemoveBackgroundSettings settings)
        {
            foreach (Image page in this.Pages)
            {
                // Pages that are not vector images are skipped and keep their background.
                if (!(page is VectorImage currentPage))
                {
                    continue;
                }

                // A null settings value selects each page's parameterless overload, which is how
                // RemoveBackground() is served by this method.
                if (settings != null)
                    currentPage.RemoveBackground(settings);
                else
                    currentPage.RemoveBackground();
            }

            // The base step runs after all pages, whichever settings were given.
            base.RemoveBackground();
        }

        /// <summary>
        /// Removes background.
        /// </summary>
        public override void RemoveBackground()
        {
            RemoveBackground(null);
        }

        /// <summary>
        /// Sets a color palette for an <see cref="T:SelneNo.Image" />.
        /// </summary>
        /// <param name="palette">The allowed color palette.</param>
        /// <param name="updateColors">If set to <c>true</c> the method changes colors of image to the colors of
        /// the most similar colors from a specified palette.</param>
        public override void SetPalette(IColorPalette palette, bool updateColors)
        {
            for (int i = 0; i < this.PageCount; i++)
            {
                Pages[i].SetPalette(palette, updateColors);
            }
        }

        /// <summary>
        /// Gets the embedded images.
        /// </summary>
        /// <returns>The images embedded into this image.</returns>
        public override EmbeddedImage[] GetEmbeddedImages()
        {
            // Embedded images are collected in page order. Non-vector pages add nothing, and no
            // pages gives an empty array.
            List<EmbeddedImage> embeddedImages = new List<EmbeddedImage>();
            for (int i = 0; i < this.PageCount; i++)
            {
                if (!(this.Pages[i] is VectorImage currentPage))
                {
                    continue;
                }

                embeddedImages.AddRange(currentPage.GetEmbeddedImages());
            }

            return embeddedImages.ToArray();
        }

        internal override PaperSettings CreatePaperSettings(ImageOptionsBase imageOptions, RasterMode rasterMode, Rectangle clippingRectangle)
        {
            // With no pages there is no default page to take settings from, so this throws before
            // the cast.
            if (this.PageCount == 0)
            {
                throw new System.IndexOutOfRangeException(StringDecoder.DecodeString(312822418));
            }

            // Paper settings come from the default page only, not from the other pages.
            VectorImage defaultPage = (VectorImage)this.DefaultPage;
            return defaultPage.ExportPaperSettings(imageOptions, rasterMode, clippingRectangle);
        }

        /// <inheritdoc/>
        internal override void Draw(SceneNode node, RectangleF boundsF)
        {
            ((VectorImage)this.Pages[0]).Draw(node, boundsF);
            // The first page is drawn before the base drawing step.
            base.Draw(node, boundsF); 
        }

        protected override void SaveData(Stream stream)
        {
            // Pages are written one after another into the same stream in page order, with nothing
            // in between.
            for (int i = 0; i < this.PageCount; i++)
            {
                Pages[i].Save(stream);
            }
        }

        public override Stream GetSerializedStream(ImageOptionsBase imageOptions, Rectangle clippingRectangle, out int pageNumber)
        {
            TaggedNode doc = new TaggedNode();

            foreach (Image page in Pages)
            {
                // Each page becomes one child node in page order, so the serialized document holds
                // every page.
                PaperSettings pageNode = page.ExportPaperSettings(imageOptions, RasterMode.Vector, clippingRectangle);
                doc.AddChild(pageNode);
            }
            ImageSerializer2 handler = new ImageSerializer2(); 
            {
                MemoryStream stream = new MemoryStream();
                handler.Save(stream, doc);
                // -1 is returned instead of a page index because the stream carries all pages.
                pageNumber = -1;
                return stream;
            }
        }

        protected override void ReleaseManagedResources()
        {
            if (this.Pages != null)
            {
                // Pages are disposed before the base release, and null entries are skipped.
                foreach (Image disposableObject in this.Pages)
                {
                    disposableObject?.Dispose();
                }
            }

            base.ReleaseManagedResources();
        }
    }
}
