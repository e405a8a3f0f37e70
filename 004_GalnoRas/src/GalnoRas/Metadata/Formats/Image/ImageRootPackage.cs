/*
 * Base for image metadata packages, owning one ImageLoader2 created over the input stream. Derived
 * classes supply file format, MIME type and byte order. GetFileTypePackage combines these with the
 * file extension and GetImageSize into an ImageTypePackage. Size, pages and preview all read the
 * image through the same loader, which is also handed out for disposal through
 * EnumerateDisposables.
 */
using SelneNo.CoreExceptions;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Logging;
using GalnoRas.Metadata.Options;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Represents basic package. Provides methods for reading and writing file format.
    /// </summary>
    [ComVisible(false)]
    public abstract class ImageRootPackage : RootMetadataPackage
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ImageLoader2 imageLoader;

        internal abstract FileFormat GetFileFormat();

        internal abstract string GetMimeType();

        internal abstract ByteOrder GetByteOrder();

        internal ImageRootPackage(Stream stream)
            : base(stream)
        {
            // The loader wraps the same stream passed to the base constructor. Derived
            // constructors run after this line, so they can already call GetImageLoader.
            SetImageLoader(new ImageLoader2(stream));
        }

        #region Properties

        /// <summary>
        /// Gets the file format type package.
        /// </summary>
        public ImageTypePackage FileType
        {
            get { return GetValue(nameof(FileType)).ToClass<ImageTypePackage>(); }
        }

        #endregion

        internal ImageLoader2 GetImageLoader()
        {
            return imageLoader;
        }

        private void SetImageLoader(ImageLoader2 value)
        {
            imageLoader = value;
        }

        internal override FileTypePackage GetFileTypePackage()
        {
            // GetImageSize is virtual, so a HEIF package yields 0 by 0 here. In the default
            // version a failing load throws out of this method.
            ImageTypePackage package = new ImageTypePackage(
               GetFileFormat(),
               GetMimeType(),
               GetFileExtension(),
               GetImageSize(),
               GetByteOrder());
            return package;
        }

        /// <summary>
        /// Loads the image on first use. Load errors keep their message; any other failure gets a
        /// fixed message. Both are logged and rethrown as GalnoRasMetadataException.
        /// </summary>
        internal virtual Size GetImageSize()
        {
            Size size;

            try
            {
                // An ImageLoadException keeps its own message in the rethrown exception; unlike
                // the DNG factory, any inner exception's message is ignored.
                size = new Size(GetImageLoader().GetImage().Width, GetImageLoader().GetImage().Height);
            }
            catch (ImageLoadException ilex)
            {
                GalnoRasMetadataException ex = new GalnoRasMetadataException(ilex.Message);
                Logging.Logging.LogError("Error", ex);
                throw ex;
            }
            catch
            {
                GalnoRasMetadataException ex = new GalnoRasMetadataException("Could not determine the image size");
                Logging.Logging.LogError("Error", ex);
                throw ex;
            }
            return size;
        }

        internal override PreviewGenerator4 GeneratePreview(PreviewOptions previewOptions)
        {
            return new ImagePreviewWriter(previewOptions, GetImageLoader().GetImage());
        }

        internal override ReadOnlyList<PageInfo> GetPages()
        {
            // Formats that don't override this report exactly one page, numbered 1, sized from
            // GetImageSize. An 800 by 600 image gives one PageInfo(800, 600, 1).
            ReadOnlyList<PageInfo> pageInfos = new ReadOnlyList<PageInfo>();
            Size size = GetImageSize();
            pageInfos.AddItem(new PageInfo(size.Width, size.Height, 1));
            return pageInfos;
        }

        internal override IEnumerable<System.IDisposable> EnumerateDisposables()
        {
            // As an iterator method, this runs only when the caller enumerates, and the loader is
            // the only disposable this base reports.
            yield return GetImageLoader();
        }
    }
}
