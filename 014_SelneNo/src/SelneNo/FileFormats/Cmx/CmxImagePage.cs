/*
 * Wraps one parsed CMX page as a vector image whose size comes from the page's own dimensions.
 * Rendering runs through getVectorPath and Rasterize, and each of them first calls CacheData,
 * which reads the page's records once from a stream context. That context must be handed in
 * through SetCacheStorage before any rendering. The isCached flag and the stream context are
 * runtime state only; JSON serialization picks up just the wrapped page. Disposing this image also
 * disposes the wrapped page.
 */
using System;
using SelneNo.FileFormats.Cmx.ObjectModel;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cmx
{
    [JsonObject(MemberSerialization.OptIn)]
    public class CmxImagePage : VectorImage, ICmxImage
    {
        /// <summary>
        /// Because the class uses opt-in serialization, this is the only serialized field, so a
        /// deserialized instance starts uncached and has no stream context.
        /// </summary>
        [JsonProperty]
        private readonly CmxPage cmxPage;
        private bool isCached;
        /// <summary>
        /// Assigned from outside through SetCacheStorage; every step of CacheDataInner reads
        /// through it, so it must be set before CacheData runs.
        /// </summary>
        private NestedStreamContext cmxStreamContainer;

        /// <summary>
        /// Initializes a new instance of the <see cref="CmxImagePage"/> class.
        /// </summary>
        /// <param name="cmxPage">Cmx page</param>
        /// <param name="container">Image page container</param>
        public CmxImagePage(CmxPage cmxPage, Image container)
        {
            this.cmxPage = cmxPage;
            this.SetContainer(container);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CmxImagePage"/> class.
        /// </summary>
        /// <param name="cmxPage">Cmx page</param>
        public CmxImagePage(CmxPage cmxPage)
        {
            this.cmxPage = cmxPage;
        }

        /// <summary>
        /// Gets the file format of the image.
        /// </summary>
        /// <value>The file format.</value>
        public override FileFormat FileFormat => FileFormat.Cmx;

        public CmxPage CmxPage
        {
            get { return cmxPage; }
        }

        /// <summary>
        /// Returns bits per pixel count
        /// </summary>
        public override int BitsPerPixel
        {
            get
            {
                // Every read throws, so callers cannot query a pixel depth on this page.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Gets the width of the image in pixels.
        /// </summary>
        public override float WidthF
        {
            get
            {
                // The value -1 means the width has not been computed yet. The page width is scaled
                // by 96 once and then kept, so a width of 8.5 gives 816, and Width rounds that up.
                if (this.contentWidth == -1)
                {
                    this.contentWidth = (float)this.cmxPage.Width * 96;
                }

                return this.contentWidth;
            }
        }

        /// <summary>
        /// Gets the height of the image in pixels.
        /// </summary>
        public override float HeightF
        {
            get
            {
                // Uses the same lazy -1 check as WidthF, so the page height is also scaled by 96
                // only once.
                if (this.contentHeight == -1)
                {
                    this.contentHeight = (float)this.cmxPage.Height * 96;
                }

                return this.contentHeight;
            }
        }

        /// <summary>
        /// Gets the width of the image in points.
        /// </summary>
        public override int Width => (int)Math.Ceiling(WidthF);

        /// <summary>
        /// Gets the height of the image in points.
        /// </summary>
        public override int Height => (int)Math.Ceiling(HeightF);

        public override bool IsCached
        {
            get 
            {
                return this.isCached;
            }
        }

        internal NestedStreamContext GetCacheStorage()
        {
            return this.cmxStreamContainer;
        }

        internal void SetCacheStorage(NestedStreamContext container)
        {
            this.cmxStreamContainer = container;
        }

        public override ImageOptionsBase GetDefaultOptions(object[] args)
        {
            // A page created with the one-argument constructor has no container unless one is set
            // later, and in that case this call throws instead of delegating.
            if (this.Container == null)
            {
                throw new NullReferenceException(StringDecoder.DecodeString(312511748));
            }

            return this.Container.GetDefaultOptions(args);
        }

        internal override GraphicsPath getVectorPath(EmfRenderArgs options, VectorRasterizationOptions rasterizationOptions, Rectangle bounds)
        {
            // Loads the page records before the converter walks the page, because otherwise it
            // would see no content.
            this.CacheData();

            VectorImageConverter renderer = new VectorImageConverter(this, rasterizationOptions.Context);
            return renderer.ConvertToPath(options, bounds, this.MaxConvertableSize);
        }

        internal override PaperSettings Rasterize(ImageOptionsBase options, RasterMode rasterMode, Rectangle bounds)
        {
            // Rasterizing needs the same cached records as vector conversion, so caching comes
            // first here too.
            this.CacheData();

            return new CmxRasterizer(this, rasterMode).RasterizeImage(options, bounds, this.GetBaseTransform());
        }

        public override void CacheData()
        {
            // The flag is set only after CacheDataInner returns. If reading throws, the page stays
            // uncached and the next call tries again.
            if (!this.IsCached)
            {
                this.CacheDataInner();

                this.isCached = true;
            }
        }

        private void CacheDataInner()
        {
            // When the storage is already initialized, the read is skipped, yet CacheData still
            // marks this page as cached.
            if (this.GetCacheStorage().GetInitialized())
            {
                return;
            }

            //rewind if possible
            this.GetCacheStorage().GetActiveStream().Position = 0;

            // The options are pointed at this page before the reader runs, and the reader then
            // parses child records from the rewound stream into the page.
            this.GetCacheStorage().GetOptions().SetPage(this.cmxPage);
            RasterImageReader cachedImageLoader = new RasterImageReader(this.cmxPage);
            cachedImageLoader.ReadChildRecords(this.GetCacheStorage(), -1);
        }

        public override void SetPalette(IColorPalette palette, bool updateColors)
        {
            throw new NotImplementedException();
        }

        internal override void SetObjectId(Guid value)
        {
        }

        protected override void SaveData(System.IO.Stream stream)
        {
            throw new NotImplementedException();
        }

        protected override void ReleaseManagedResources()
        {
            // This image owns its CmxPage and disposes it before running the base cleanup.
            this.cmxPage.Dispose();
            base.ReleaseManagedResources();
        }
    }
}
