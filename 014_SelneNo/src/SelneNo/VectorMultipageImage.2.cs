/*
 * Treats a set of pages as one vector image. Size, bit depth and caching come from the first page,
 * and metadata comes from DefaultPage. Crop, resize, rotate, palette and background changes are
 * applied to each page in turn. After crop, the ResizeType resize, Rotate and RotateFlip, dpiz and
 * dpja are set from the new size or from the largest page size. Saving writes every page into one
 * stream, and serializing renders each page as a child of one group node. Disposal releases each
 * non-null page before the base class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Rendering;
namespace SelneNo
{
    public abstract class VectorMultipageImage : VectorImage, IMultipageImage
    {
        /// <summary>
        /// Only the first page is checked, so this matches CacheData, which caches only that page;
        /// it is false when there are no pages.
        /// </summary>
        public override bool IsCached {
            get { return Pages != null && Pages.Length != 0 && Pages[0].IsCached; }
        }
        private PageExportingAction pageExportingAction;
        public abstract int PageCount {
            get;
        }
        public abstract Image[] Pages {
            get;
        }
        [System.Obsolete("Please use Pages[n]")]
        public abstract Image DefaultPage {
            get;
        }
        protected VectorMultipageImage()
        {
        }
        /// <summary>
        /// Like Width and Height, this is read from the first page and falls back to 0 when Pages
        /// is null or empty.
        /// </summary>
        public override int BitsPerPixel {
            get { return Pages == null || Pages.Length == 0 ? 0 : Pages[0].BitsPerPixel; }
        }
        public override int Width {
            get { return Pages == null || Pages.Length == 0 ? 0 : Pages[0].Width; }
        }
        public override int Height {
            get { return Pages == null || Pages.Length == 0 ? 0 : Pages[0].Height; }
        }
        public virtual PageExportingAction PageExportingAction {
            get { return pageExportingAction; }
            set { pageExportingAction = value; }
        }
        /// <summary>
        /// When DefaultPage is this object, reading its Metadata would call this getter again
        /// without end, so the base metadata is used instead. A null page, or a page with no
        /// metadata, also falls back to the base.
        /// </summary>
        public override SelneNo.Metadata.ImageMetadata Metadata { get { Image defaultPage = DefaultPage; if (((object)this == (object)defaultPage))
                return base.Metadata; var resutl = defaultPage == null ? null : defaultPage.Metadata; 
            return null == resutl ? base.Metadata : resutl; } }
        public override void CacheData()
        {
            if (Pages != null && Pages.Length != 0)
                Pages[0].CacheData();
        }
        /// <summary>
        /// Every page is cropped with the same rectangle. Then dpiz and dpja take its size, so a
        /// 200×100 crop gives 200 and 100.
        /// </summary>
        public override void Crop(Rectangle rectangle)
        {
            for (int i = 0; i < PageCount; i++)
                Pages[i].Crop(rectangle);
            dpiz = rectangle.Width;
            dpja = rectangle.Height;
        }
        public override void Resize(int newWidth, int newHeight, ResizeType resizeType)
        {
            for (int i = 0; i < PageCount; i++)
                Pages[i].Resize(newWidth, newHeight, resizeType);
            dpiz = newWidth;
            dpja = newHeight;
        }
        /// <summary>
        /// Each page is cast to VectorImage and rotated. dpiz and dpja then take the largest width
        /// and height across pages. For example, pages that become 300×200 and 150×400 give 300 and
        /// 400.
        /// </summary>
        public override void Rotate(float angle)
        {
            var maxWidth = 0;
            var maxHeight = 0;

            for (int i = 0; i < PageCount; i++)
            {
                (Pages[i] as VectorImage).Rotate(angle);
                maxWidth = Math.Max(Pages[i].Width, maxWidth);
                maxHeight = Math.Max(Pages[i].Height, maxHeight);
            }

            dpiz = maxWidth;
            dpja = maxHeight;
        }
        /// <summary>
        /// This overload only forwards to each page and leaves dpiz and dpja as they were.
        /// </summary>
        public override void Resize(int newWidth, int newHeight, ImageResizeSettings settings)
        {
            for (int i = 0; i < PageCount; i++)
                Pages[i].Resize(newWidth, newHeight, settings);
        }
        /// <summary>
        /// Works the same way as Rotate, taking the maximum width and height. With no pages, dpiz
        /// and dpja both become 0.
        /// </summary>
        public override void RotateFlip(RotateFlipType rotateFlipType)
        {
            var maxWidth = 0;
            var maxHeight = 0;
            for (int i = 0; i < PageCount; i++)
            {
                Pages[i].RotateFlip(rotateFlipType);
                maxWidth = Math.Max(Pages[i].Width, maxWidth);
                maxHeight = Math.Max(Pages[i].Height, maxHeight);
            }
            dpiz = maxWidth;
            dpja = maxHeight;
        }
        /// <summary>
        /// Pages that are not VectorImage are skipped. A null settings object makes each page use
        /// its parameterless RemoveBackground.
        /// </summary>
        public override void RemoveBackground(RemoveBackgroundSettings settings)
        {
            foreach (var page in Pages)
            {
                if (page is VectorImage)
                {
                    if (settings != null)
                    {
                        ((VectorImage)page).RemoveBackground(settings);
                    }
                    else
                    {
                        ((VectorImage)page).RemoveBackground();
                    }
                }
            }

            // This calls the base parameterless version, not the override below, so it does not
            // loop back here.
            base.RemoveBackground();
        }
        public override void RemoveBackground()
        {
            RemoveBackground((RemoveBackgroundSettings)null);
        }
        public override void SetPalette(IColorPalette palette, bool updateColors)
        {
            for (int i = 0; i < PageCount; i++)
                Pages[i].SetPalette(palette, updateColors);
        }
        /// <summary>
        /// Embedded images are gathered in page order. The result is an empty array when no page is
        /// a VectorImage.
        /// </summary>
        public override EmbeddedImage[] GetEmbeddedImages()
        {
            List<EmbeddedImage> images = new List<EmbeddedImage>();
            for (int i = 0; i < PageCount; i++)
            {
                if (Pages[i] is VectorImage)
                    images.AddRange(((VectorImage)Pages[i]).GetEmbeddedImages());
            }
            return images.ToArray();
        }
        internal override void DispatchNotification(object notification)
        {
            // The image and the notification are handed to the shared script engine together with
            // its resource stream, and nothing else is done here.
            ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "", new object[] { this, notification });
        }
        internal override bool ShouldProcess(NeverEqualComparer comparer)
        {
            return (bool)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "", new object[] { this, comparer });
        }
        /// <summary>
        /// Throws when there are no pages. Otherwise DefaultPage is cast to VectorImage and
        /// rendered with the given options, mode and clip.
        /// </summary>
        internal override GarmenixPage RenderToPage(ImageOptionsBase options, ExportMode mode, Rectangle clip)
        {
            if ((PageCount == 0)) {
                throw new IndexOutOfRangeException(StringTable.GetString(1522536238)); }
            return ((VectorImage)(object)DefaultPage).docd(options, mode, clip);
        }
        /// <summary>
        /// Pages are written one after another into the same stream, with no separator written
        /// here.
        /// </summary>
        protected override void SaveData(Stream stream)
        {
            for (int i = 0; i < PageCount; i++)
                Pages[i].Save(stream);
        }
        /// <summary>
        /// Each page is rendered by page with the same options and clip, and the results are added
        /// to one group in page order. That group is serialized into a new MemoryStream owned by
        /// the caller, and pageNumber is set to -1.
        /// </summary>
        public override Stream GetSerializedStream(ImageOptionsBase imageOptions, Rectangle clippingRectangle, out int pageNumber)
        {
            var root = new GarmenixGroup();
            foreach (var page in Pages)
            {
                var garmenixPage = page.docd(imageOptions, ExportMode.ByPage, clippingRectangle);
                root.AddChild(garmenixPage);
            }

            var exporter = new GarmenixNodeSerializer();
            {
                var resultStream = new MemoryStream();
                exporter.Save(resultStream, root);
                pageNumber = -1;
                return resultStream;
            }
        }
        /// <summary>
        /// Pages are disposed before the base releases its own resources, and null entries are
        /// skipped.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            if (Pages != null)
            {
                foreach (var page in Pages)
                {
                    if (page != null)
                        page.Dispose();
                }
            }

            base.ReleaseManagedResources();
        }
        /// <summary>
        /// The node is drawn on the first page first, then by the base class.
        /// </summary>
        internal override void DrawNode(GarmenixNode node, RectangleF bounds)
        {
            ((VectorImage)(object)Pages[0]).DrawNode(node, bounds);
            base.DrawNode(node, bounds);
        }
    }
}
