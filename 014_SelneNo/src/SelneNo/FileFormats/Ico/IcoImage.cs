using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelneNo.FileFormats.Ico;
using SelneNo.ImageOptions;
using SelneNo.MemoryManagement;
using System.IO;
using SelneNo.Multithreading;
using SelneNo.CoreExceptions;

namespace SelneNo.FileFormats.Ico
{
    /// <summary>
    /// Represents a ICO image which stores an icon and a cursor. A single file may 
    /// contain several images of differing color depths or sizes; Windows chooses 
    /// the closest match to the desired size and color resolution of the current display.
    /// </summary>
    public class IcoImage : RasterCachedMultipageImage, IMultipageImageExt, IMultipageImage
    {
        /// <summary>
        /// The directory entries of the source ICO data which are not yet decoded into pages.
        /// </summary>
        private BinaryHeader[] directoryEntries;
        /// <summary>
        /// Initializes a new instance of the <see cref="IcoImage"/> class.
        /// </summary>
        /// <param name="width">The width of the image to create.</param>
        /// <param name="height">The height of the image to create.</param>
        /// <param name="options">The options which are used to create the image.</param>
        /// <exception cref="System.ArgumentException">
        /// <see cref="width"/> or <see cref="height"/> is less or equal to zero.
        /// </exception>
        /// <exception cref="System.ArgumentNullException"><see cref="options"/> is null.</exception>
        public IcoImage(int width, int height, IcoOptions options)
            : this()
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException(StringDecoder.DecodeString(312990696));
            }

            if (options == null)
            {
                throw new ArgumentNullException(StringDecoder.DecodeString(312990596));
            }

            Image page;
            // Any format other than BMP produces a PNG page.
            if (options.Format == FileFormat.Bmp)
            {
                page = new Bmp.BmpImage(width, height, (ushort)options.BitsPerPixel, options.Palette);
            }
            else
            {
                page = new Png.PngImage(width, height, options.GetPngColorType());
            }

            page.SetContainer(this);
            pages.Add(page);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IcoImage"/> class and sets the first page.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="icoOptions">The options which are used to construct the image.</param>
        /// <exception cref="ArgumentNullException"><paramref name="image"/> or <paramref name="icoOptions"/> is null.</exception>
        public IcoImage(Image image, IcoOptions icoOptions)
            : this()
        {
            AddPage(image, icoOptions);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IcoImage"/> class.
        /// </summary>
        /// <param name="entries">The entries.</param>
        internal IcoImage(BinaryHeader[] entries)
            : this()
        {
            SetDirectoryEntries(entries);
        }

        private readonly List<Image> pages;
        private IcoImage()
            : base()
        {
            this.pages = new List<Image>();
            // The cached multipage loader is set in every construction path, because all public
            // and internal constructors chain through this one.
            this.DataLoader = new CachedMultipageLoader(this);
        }

        /// <summary>
        /// Gets image file format.
        /// </summary>
        public override FileFormat FileFormat
        {
            get
            {
                return FileFormat.Ico;
            }
        }

        /// <summary>
        /// Gets the count of pages.
        /// </summary>
        public override int PageCount
        {
            get
            {
                RefreshCache(NullStubs.GetNullText());
                return Pages.Length;
            }
        }

        /// <summary>
        /// Gets an array of the pages.
        /// </summary>
        /// <value>This value can never be null. If <see cref="PageCount"/> is zero then this method returns an empty array.</value>
        /// <inheritdoc />
        public override Image[] Pages
        {
            get
            {
                RefreshCache(NullStubs.GetNullText());
                return LoadPages();
            }
        }

        /// <summary>
        /// Gets the default page.
        /// </summary>
        internal override Image GetDefaultPage()
        {
            RefreshCache(NullStubs.GetNullText());
            if (PageCount > 0)
            {
                return Pages[0];
            }
            // An icon with no pages has no default page, so callers must handle null.
            return null;
        }
        /// <summary>
        /// Gets a value indicating whether this image has an alpha channel.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this image has an alpha channel; otherwise, <c>false</c>.
        /// </value>
        public override bool HasAlpha
        {
            get
            {
                RefreshCache(NullStubs.GetNullText());
                // A page counts as having alpha if it is 32 bits per pixel, reports alpha itself,
                // or is a BMP page that carries an alpha mask.
                return Array.Exists(
                    Pages,
                    a => (a.BitsPerPixel == 32) || ((a as RasterImage).HasAlpha) || ((a is Bmp.BmpImage) && (a as Bmp.BmpImage).GetAlphaMask() != null));
            }
        }

        internal BinaryHeader[] GetDirectoryEntries()
        {
            return this.directoryEntries;
        }

        private void SetDirectoryEntries(BinaryHeader[] entries)
        {
            this.directoryEntries = entries;
        }

        /// <summary>
        /// Gets a value indicating whether this instance has transparent pages.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance has transparent pages; otherwise, <c>false</c>.
        /// </returns>
        internal override bool HasTransparentPages()
        {
            return Array.Exists(Pages, a => a.HasTransparentPages());
        }

        /// <summary>
        /// Adds the specified page to the ICO file using default ICO options.
        /// </summary>
        /// <param name="page">The page.</param>
        public void AddPage(RasterImage page)
        {
            AddPage(page, new IcoOptions());
        }

        /// <summary>
        /// Adds the specified page to the ICO file using default ICO options.
        /// </summary>
        /// <param name="page">The page.</param>
        public void AddPage(Image page)
        {
            AddPage(page, new IcoOptions());
        }

        /// <summary>
        /// Adds the specified page to the ICO file.
        /// </summary>
        /// <param name="page">An image to add.</param>
        /// <param name="icoOptions">A parameters to convert an image to the corresponding format.</param>
        public void AddPage(Image page, IcoOptions icoOptions)
        {
            this.VerifyNotDisposed();

            if (page == null || icoOptions == null)
            {
                throw new ArgumentNullException(page == null ? StringDecoder.DecodeString(312695529) : StringDecoder.DecodeString(312990638));
            }

            lock (SyncRoot)
            {
                // Decodes any pending source pages before the new page is appended. Without this,
                // the list would no longer be empty, LoadPages would skip decoding, and the pages
                // from the source file would be lost.
                this.LoadPages();
                var newPage = IconUtilities.ConvertToIcoImage(page, icoOptions);
                newPage.SetContainer(this);
                this.pages.Add(newPage);
            }

            RefreshCache(NullStubs.GetNullText());
        }

        /// <summary>
        /// Removes the specified page.
        /// </summary>
        /// <param name="index">Page index to remove.</param>
        /// <exception cref="ArgumentOutOfRangeException">Occurs when <paramref name="index"/> equals or greater than count of pages.</exception>
        public void RemovePage(int index)
        {
            this.VerifyNotDisposed();

            // PageCount goes through Pages and LoadPages, so pending entries are decoded before
            // this.pages is indexed directly below.
            if (index < 0 || index >= PageCount)
            {
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312990655), StringDecoder.DecodeString(312990642));
            }

            var pagesList = this.pages;
            var pageToRemove = pagesList[index];
            pageToRemove.SetContainer(null);
            // The removed page is disposed, so references to it taken earlier from Pages must not
            // be used afterwards.
            pageToRemove.Dispose(); // Dispose page which being removed
            pagesList.RemoveAt(index);

            RefreshCache(NullStubs.GetNullText());
        }

        /// <summary>
        /// Saves the image data to the specified stream without derived class overrides and extensions.
        /// </summary>
        /// <param name="stream">The stream.</param>
        protected override void SaveData(Stream stream)
        {
            this.VerifyNotDisposed();
            var pagesToSave = IconUtilities.SplitIconPages(this);
            WriteEntries(stream, pagesToSave);
        }

        protected override void UpdateDimensions(int newWidth, int newHeight)
        {
        }

        #region Internal

        /// <summary>
        /// Determines whether the specified stream is ICO image.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>
        /// <c>true</c> if the specified stream is ICO; otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsValidIcoStream(StreamContainer stream)
        {
            var header = IconHeader.ReadFrom(stream);
            var directoryEntry = BinaryHeader.FromStream(stream);
            // A stream counts as ICO only when the header validates and the first directory
            // entry's fourth byte is zero.
            if (IconHeader.Validate(header, false))
            {
                return directoryEntry.ReadFourthByte() == 0;
            }

            return false;
        }

        internal static void WriteEntries(Stream stream, Dictionary<BinaryHeader, MemoryStream> entries)
        {
            // Interruption is checked once, before anything is written; once writing has started,
            // it runs to the end.
            var op = InterruptMonitor.ThreadLocalInstance;
            if (op != null)
            {
                if (op.IsInterrupted)
                {
                    throw new OperationInterruptedException(StringDecoder.DecodeString(312610945));
                }
            }

            // An icon with no pages cannot be written, so an empty dictionary is rejected before
            // any bytes reach the stream.
            if (entries.Count == 0)
            {
                throw new ArgumentException(StringDecoder.DecodeString(312990488), StringDecoder.DecodeString(312990428));
            }

            // Writing always starts at offset zero, whatever the stream's current position.
            stream.Position = 0;

            // The file is laid out as a 6-byte header, then one 16-byte directory entry per page,
            // then the page data in the same order. With three pages, the directory ends at 6 + 3
            // * 16 = 54 bytes.
            stream.Write(new IconHeader(entries.Count).GetBytes(), 0, 6);
            // Offsets must be set before the entries are written, because each entry's bytes carry
            // the position of its data.
            IconUtilities.UpdateEntryOffsets(entries);

            foreach (var entry in entries.Keys)
            {
                stream.Write(entry.GetData(), 0, 16);
            }

            // Keys and Values of an unmodified dictionary enumerate in the same order, so each
            // data block matches the entry written for it above.
            foreach (var values in entries.Values)
            {
                // Each data stream is disposed once written, so the caller's dictionary cannot be
                // written a second time.
                using (var dibStream = values)
                {
                    dibStream.WriteTo(stream);
                }
            }
        }

        #endregion

        #region Private

        private Image[] LoadPages()
        {
            // Pages are decoded at most once. Clearing the directory entries afterwards means that
            // a list emptied later by RemovePage is not filled again from the source data.
            lock (this.SyncRoot) // lock for thread-safety
            {
                if (this.pages.Count == 0 && this.GetDirectoryEntries() != null)
                {
                    // decode the images of the original ico data
                    this.pages.AddRange(IconUtilities.ExtractIcoImages(this));

                    this.pages.ForEach(AttachPage);

                    this.SetDirectoryEntries(null);
                }

                // Returns a copy, so changing the returned array never adds, removes or reorders
                // pages.
                return this.pages.ToArray();
            }
        }

        private void AttachPage(Image page)
        {
            page.SetContainer(this);
        }

        #endregion
    }

}
