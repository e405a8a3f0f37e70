namespace SelneNo.FileFormats.Ico
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using SelneNo;
    using SelneNo.CoreExceptions;
    using SelneNo.FileFormats.Bmp;
    using SelneNo.ImageOptions;
    using SelneNo.Multithreading;

    /// <summary>
    /// Represents the image file (Microsoft Icon, *.ico).
    /// </summary>
    /// <remarks>
    /// The icon file can contain multiple images.
    /// </remarks>
    public class IcoImage : RasterCachedMultipageImage, IMultipageImageExt, IMultipageImage
    {
        private RecordHeader4[] pendingEntries;
        private readonly List<Image> pages = new List<Image>();

        /// <summary>
        /// Initializes a new instance of the <see cref="IcoImage"/> class.
        /// </summary>
        /// <param name="width">
        /// The width
        /// </param>
        /// <param name="height">
        /// The height
        /// </param>
        /// <param name="options">
        /// The options
        /// </param>
        public IcoImage(int width, int height, IcoOptions options)
            : this()
        {
            // Zero or negative sizes are rejected before any picture is created.
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException(StringTable.GetString(1522711999));
            }

            if (options == null)
            {
                throw new ArgumentNullException(StringTable.GetString(1522711963));
            }

            Image image;
            // Only the bitmap format gives a bitmap picture; every other format falls through to a
            // PNG picture.
            if (options.Format == SelneNo.FileFormat.Bmp)
            {
                image = new BmpImage(width, height, (ushort)options.BitsPerPixel, options.Palette);
            }
            else
            {
                image = new SelneNo.FileFormats.Png.PngImage(width, height, options.GetPngColorType());
            }

            image.docf(this);
            this.pages.Add(image);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IcoImage"/> class.
        /// </summary>
        private IcoImage()
        {
            this.DataLoader = new CachedMultipageImageLoader(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IcoImage"/> class.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="icoOptions">The icon options.</param>
        public IcoImage(Image image, IcoOptions icoOptions)
            : this()
        {
            this.AddPage(image, icoOptions);
        }

        /// <summary>
        /// Pictures are not read here; they are extracted from these entries on first page access.
        /// </summary>
        internal IcoImage(RecordHeader4[] entries)
            : this()
        {
            this.SetPendingEntries(entries);
        }

        internal IcoImage(Image[] images)
            : this()
        {
            if (images == null)
            {
                throw new ArgumentNullException(StringTable.GetString(1522711948));
            }

            this.pages.AddRange(images);
            // Each supplied picture is attached to this icon as its container.
            this.pages.ForEach(img => img.docf(this));
        }

        /// <summary>
        /// Gets the file format of this image.
        /// </summary>
        public override FileFormat FileFormat
        {
            get
            {
                return SelneNo.FileFormat.Ico;
            }
        }

        /// <summary>
        /// Gets the number of the pages.
        /// </summary>
        /// <value>The pages count.</value>
        public override int PageCount
        {
            get
            {
                this.docc(NullStubs.NullText());
                return this.Pages.Length;
            }
        }

        /// <summary>
        /// Gets the pages.
        /// </summary>
        public override Image[] Pages
        {
            get
            {
                this.docc(NullStubs.NullText());
                return this.LoadPages();
            }
        }

        /// <summary>
        /// Gets the first page, or null when there are no pages.
        /// </summary>
        internal override Image GetFirstPage()
        {
            this.docc(NullStubs.NullText());
            // An icon with no pages returns null instead of throwing.
            if (this.PageCount <= 0)
            {
                return null;
            }

            return this.Pages[0];
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="RasterImage"/> has transparent pixels.
        /// </summary>
        public override bool HasAlpha
        {
            get
            {
                this.docc(NullStubs.NullText());
                // A page counts as transparent when it uses 32 bits per pixel, reports alpha
                // itself, or is a bitmap whose dker result is not null.
                return Array.Exists(
                    this.Pages,
                    img => img.BitsPerPixel == 32 || (img as RasterImage).HasAlpha || (img is BmpImage && (img as BmpImage).dker() != null));
            }
        }

        internal RecordHeader4[] GetPendingEntries()
        {
            return this.pendingEntries;
        }

        private void SetPendingEntries(RecordHeader4[] entries)
        {
            this.pendingEntries = entries;
        }

        /// <summary>
        /// Determines whether any page has alpha pages.
        /// </summary>
        internal override bool HasAlphaPages()
        {
            return Array.Exists(this.Pages, img => img.HasAlphaPages());
        }

        /// <summary>
        /// Adds the page with default icon options.
        /// </summary>
        /// <param name="page">The page.</param>
        public void AddPage(RasterImage page)
        {
            this.AddPage(page, new IcoOptions());
        }

        /// <summary>
        /// Adds the page with default icon options.
        /// </summary>
        /// <param name="page">The page.</param>
        public void AddPage(Image page)
        {
            this.AddPage(page, new IcoOptions());
        }

        /// <summary>
        /// Adds the page.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="icoOptions">The icon options.</param>
        public void AddPage(Image page, IcoOptions icoOptions)
        {
            this.VerifyNotDisposed();
            if (page == null || icoOptions == null)
            {
                throw new ArgumentNullException(page == null ? StringTable.GetString(1522927142) : StringTable.GetString(1522711665));
            }

            // Loading, converting and adding happen under one lock so a concurrent load cannot
            // interleave with the add.
            lock (this.djxh())
            {
                // Pending pictures are loaded first, otherwise the added page would make the list
                // non-empty and the stored pictures would never be extracted.
                this.LoadPages();
                Image converted = IcoImageConverter.ConvertToIcoImage(page, icoOptions);
                converted.docf(this);
                this.pages.Add(converted);
            }

            this.docc(NullStubs.NullText());
        }

        /// <summary>
        /// Removes the page at the specified index.
        /// </summary>
        /// <param name="index">The page index.</param>
        public void RemovePage(int index)
        {
            this.VerifyNotDisposed();
            if (index < 0 || index >= this.PageCount)
            {
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522711648), StringTable.GetString(1522711637));
            }

            // The list is used directly; the bounds check above already forced pending pictures to
            // load through the page count.
            var images = this.pages;
            Image page = images[index];
            // The page is detached before disposal and removal.
            page.docf(null);
            page.Dispose();
            images.RemoveAt(index);
            this.docc(NullStubs.NullText());
        }

        /// <summary>
        /// Saves the data to the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        protected override void SaveData(Stream stream)
        {
            this.VerifyNotDisposed();
            var images = IcoImageConverter.SplitIcoPages(this);
            WriteIcoData(stream, images);
        }

        /// <summary>
        /// Updates the dimensions.
        /// </summary>
        /// <param name="newWidth">The new width.</param>
        /// <param name="newHeight">The new height.</param>
        protected override void UpdateDimensions(int newWidth, int newHeight)
        {
        }

        internal static bool CanLoad(StreamContainer stream)
        {
            IconHeader fileHeader = IconHeader.ReadHeader(stream);
            RecordHeader4 entry = RecordHeader4.FromStream(stream);
            // A stream is recognised only when both the six-byte header passes validation and the
            // first directory entry has a reserved value of zero; this reads from the current
            // stream position.
            return IconHeader.ValidateHeader(fileHeader, false) && entry.GetReserved() == 0;
        }

        /// <summary>
        /// Saves to stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="images">The images.</param>
        internal static void WriteIcoData(Stream stream, Dictionary<RecordHeader4, MemoryStream> images)
        {
            // The interrupt check runs before the stream is repositioned, so an interrupted save
            // changes nothing in the stream.
            var interruptMonitor = InterruptMonitor.ThreadLocalInstance;
            if (interruptMonitor != null && interruptMonitor.IsInterrupted)
            {
                throw new OperationInterruptedException(StringTable.GetString(1523010674));
            }

            // An icon with no pictures is rejected before anything is written, so the stream is
            // left untouched.
            if (images.Count == 0)
            {
                throw new ArgumentException(StringTable.GetString(1522711567), StringTable.GetString(1522711747));
            }

            // The header, directory and picture data are written from the start of the stream, so
            // any earlier content at those positions is overwritten.
            stream.Position = 0;
            // The icon header is always six bytes, and it carries the picture count taken from the
            // dictionary, so the directory that follows must hold exactly that many entries.
            stream.Write(new IconHeader(images.Count).GetHeaderBytes(), 0, 6);

            // Updates the data offsets before writing the entries
            IcoImageConverter.AdjustOffsets(images);

            // Each directory entry is sixteen bytes, written in the same dictionary order as the
            // picture data below, so entry and data order stay matched only because both loops
            // walk the same dictionary.
            foreach (RecordHeader4 properties in images.Keys)
            {
                stream.Write(properties.GetData(), 0, 16);
            }

            // Each picture stream is disposed right after it is copied out, so the dictionary
            // cannot be written a second time.
            foreach (var image in images.Values)
            {
                using (image)
                {
                    image.WriteTo(stream);
                }
            }
        }

        private Image[] LoadPages()
        {
            lock (this.djxh())
            {
                var images = this.pages;
                // Pictures are extracted lazily, only on the first access after loading from
                // directory entries; clearing the entries afterwards keeps a later empty page
                // list, for example after every page is removed, from being filled again.
                if (images.Count == 0 && this.GetPendingEntries() != null)
                {
                    images.AddRange(IcoImageConverter.ExtractIcoImages(this));
                    images.ForEach(this.AttachPage);
                    this.SetPendingEntries(null);
                }

                // A copy is returned so callers cannot change the page list outside the lock.
                return images.ToArray();
            }
        }

        private void AttachPage(Image page)
        {
            page.docf(this);
        }
    }
}
