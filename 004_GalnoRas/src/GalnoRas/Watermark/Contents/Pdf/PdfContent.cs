/*
 * Wraps a loaded PDF document as watermarkable content. The constructor loads the document from
 * the source stream, using a password if one is given, then builds the page collection over its
 * pages and registers those pages as this content's children. Watermark requests with PDF-specific
 * options are routed by option type to per-page methods on the pages picked from the watermark's
 * page setup. Other requests are scanned, while the two internal ApplyWatermark overloads hand the
 * whole content to the strategy registry's Flatten. Wrapped images are kept in a list so the same
 * wrapper can be found again, and disposing this content disposes the document.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Options.Pdf;
using Document = DraneZo.Document;
using XImage = DraneZo.XImage;

namespace GalnoRas.Watermark.Contents.Pdf
{
    /// <summary>
    /// Represents PDF document.
    /// </summary>
    [ComVisible(false)]
    public class PdfContent : Content, IEncryptable
    {
        /// <summary>
        /// The registry is also passed to the base class; it is kept here so both internal
        /// ApplyWatermark overloads can call its Flatten with this content.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly WatermarkStrategyRegistry<WatermarkAction> logic;
        /// <summary>
        /// Null until Attachments is first read; after that the same collection is returned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PdfAttachmentCollection attachments;
        /// <summary>
        /// Created once in the constructor over the document's pages and registered as this
        /// content's children, so GetChildren and Pages reach the same PdfPage objects.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PdfPageCollection pages;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PdfPageMarginType pageMarginType;
        /// <summary>
        /// The loaded document that every read, save, encrypt and render here works on; it is
        /// disposed together with this content.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Document document;
        /// <summary>
        /// Filled through AddWatermarkableImage, which skips duplicates, and searched linearly by
        /// FindWatermarkableImage.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IList<PdfWatermarkableImage> images = new List<PdfWatermarkableImage>();

        internal PdfContent(StreamSlice source, WatermarkStrategyRegistry<WatermarkAction> logic, PdfLoadOptions loadOptions, WatermarkerSettings settings) : base(source, logic, loadOptions, settings)
        {
            this.logic = logic;
            // The document must be loaded first, because the page collection on the next line
            // wraps its Pages.
            document = LoadDocument(loadOptions);
            pages = new PdfPageCollection(GetDocument().Pages, logic, this);
            SetChildren((IReadableList<ContentPart>)Pages);
            // Measurements default to the trim box until a caller sets PageMarginType.
            PageMarginType = PdfPageMarginType.TrimBox;
        }

        /// <summary>
        /// Gets the page collection.
        /// </summary>
        public PdfPageCollection Pages
        {
            get
            {
                return pages;
            }
        }

        /// <summary>
        /// Gets the attachment collection.
        /// </summary>
        public PdfAttachmentCollection Attachments
        {
            get
            {
                // Lazy creation means the embedded-file list is only wrapped when attachments are
                // actually used.
                if (attachments == null)
                {
                    attachments = new PdfAttachmentCollection(GetDocument().EmbeddedFiles);
                }
                return attachments;
            }
        }

        /// <summary>
        /// Gets or sets the page margin type for measurements.
        /// </summary>
        public PdfPageMarginType PageMarginType
        {
            get
            {
                return pageMarginType;
            }
            set
            {
                pageMarginType = value;
            }
        }

        #region Internal
        internal Document GetDocument()
        {
            return document;
        }

        internal void ApplyWatermark(Watermark watermark)
        {
            // Passes no settings with the plain Apply action; the registry decides how the
            // watermark is laid onto this content.
            logic.Flatten(this, watermark, null, WatermarkAction.Apply);
        }

        internal void ApplyWatermark(Watermark watermark, bool ignoreUnknownWatermarks)
        {
            // The flag travels as the only setting of a one-element collection, with the
            // ApplyWithSettings action telling the registry to read it.
            var options = new SettingsBase[] { new ActivationSetting()
            {
                IsActive = ignoreUnknownWatermarks
            }};
            SettingsCollection opts = new SettingsCollection(options);
            logic.Flatten(this, watermark, opts, WatermarkAction.ApplyWithSettings);
        }

        #endregion

        #region Overridden

        internal override IDocumentInfo GetDocumentInfo()
        {
            try
            {
                // Page numbers are 1-based, so a three-page document yields numbers 1, 2 and 3
                // with each page's own width and height.
                var pages = new List<PageInfo>(Pages.Count);
                for (int pageIdx = 0; pageIdx < Pages.Count; pageIdx++)
                {
                    pages.Add(new PageInfo(pageIdx + 1, Pages[pageIdx].Width, Pages[pageIdx].Height));
                }

                return new DocumentInfo3(GetFileType(), false, GetDocument().Pages.Count, GetSource().GetLength(), pages);
            }
            catch
            {
                // Any failure, whether from measuring a page or reading the source length, returns
                // the empty info instead of throwing.
                return DocumentInfo3.Empty;
            }
        }

        internal override FileType GetFileType()
        {
            return FileType.PDF;
        }

        internal override void Save()
        {
            // Prepare runs before the document is written, and RaiseChanged is reached only if the
            // document's Save returns without throwing.
            Prepare();
            GetDocument().Save();
            RaiseChanged();
        }

        /// <summary>
        /// Encrypts the document with default parameters.
        /// </summary>
        /// <param name="password">Password to be installed on owner and user password.</param>
        public void Encrypt(string password)
        {
            // Uses the same string as user and owner password, the default permissions value and
            // 128-bit AES.
            Encrypt(password, password, default(PdfPermissions), PdfCryptoAlgorithm.AESx128);
        }

        /// <summary>
        /// Encrypts the PDF document with specified parameters.
        /// </summary>
        /// <param name="userPassword">The password to be used to protect the PDF content..</param>
        /// <param name="ownerPassword">The password required to change encryption method.</param>
        /// <param name="permissions">The operations which are allowed with the PDF content.</param>
        /// <param name="cryptoAlgorithm">The memeber of  PdfCryptoAlgorithm enumeration to specify the algorithm
        /// which is used to encrypt PDF content, and its length.</param>
        public void Encrypt(string userPassword, string ownerPassword, PdfPermissions permissions, PdfCryptoAlgorithm cryptoAlgorithm)
        {
            // Null passwords are turned into empty strings before they reach the document.
            GetDocument().Encrypt(userPassword ?? string.Empty, ownerPassword ?? string.Empty, permissions, cryptoAlgorithm);
        }

        /// <summary>
        /// Decrypts the PDF document.
        /// </summary>
        public void Decrypt()
        {
            GetDocument().Decrypt();
        }


        /// <summary>
        /// Performs rasterization of the PDF content.
        /// </summary>
        /// <param name="horizontalResolution">The horisonal resolution</param>
        /// <param name="verticalResolution">The vertical resolution</param>
        /// <param name="imageFormat">The image record format to save the image</param>
        public void Rasterize(int horizontalResolution, int verticalResolution, PdfImageConversionFormat imageFormat)
        {
            // The children are the PdfPage objects registered in the constructor, so the cast
            // holds. Each page is rasterized in order with the same resolutions and format.
            for (int i = 0; i < GetChildren().Count; i++)
            {
                ((PdfPage)GetChildren()[i]).Rasterize(horizontalResolution, verticalResolution, imageFormat);
            }
        }

        internal PdfWatermarkableImage FindWatermarkableImage(XImage image)
        {
            PdfWatermarkableImage currentImg = null;
            // Wrappers whose image is null are skipped; the first wrapper whose image
            // IsTheSameObject as the given one is returned, and null means no match.
            foreach (PdfWatermarkableImage i in images)
            {
                currentImg = i;
                if (currentImg.GetImage() != null &&
                    currentImg.GetImage().IsTheSameObject(image))
                {
                    return currentImg;
                }
            }
            return null;
        }

        internal void AddWatermarkableImage(PdfWatermarkableImage image)
        {
            // Contains uses the list's equality, so adding the same wrapper twice keeps a single
            // entry.
            if (!images.Contains(image))
            {
                images.Add(image);
            }
        }

        internal override void SaveAs(string toPath)
        {
            // Falls back to a fresh PdfSaveOptions and delegates to the overload that writes the
            // document to the path.
            SaveAs(toPath, new PdfSaveOptions());
        }

        internal override void SaveAs(string toPath, SaveOptions options)
        {
            GetDocument().Save(toPath);
        }

        internal override void SaveAs(Stream toStream)
        {
            // Falls back to a fresh PdfSaveOptions and delegates to the overload that writes the
            // document to the stream.
            SaveAs(toStream, new PdfSaveOptions());
        }

        internal override void SaveAs(Stream toStream, SaveOptions options)
        {
            GetDocument().Save(toStream);
        }

        internal override void OnPrepare()
        {
            // Each page gets the evaluation watermark in one of three ways, drawn at random per
            // page: the flagged page method with false, a background watermark, or a scan.
            var watermark = EvaluationLimits.CreateEvaluationWatermark();
            Random random = new Random();

            foreach (PdfPage page in Pages)
            {
                switch (random.Next(0, 3))
                {
                    case 0:
                        page.ApplyWatermarkWithFlag(watermark, false);
                        break;
                    case 1:
                        page.ApplyBackgroundWatermark(watermark);
                        break;
                    default:
                        page.ScanWatermark(watermark);
                        break;
                }
            }

            // Centering is set only after the per-page loop, just before the watermark is applied
            // once more to the whole content with the flag set to true.
            watermark.HorizontalAlignment = HorizontalAlignment.Center;
            watermark.VerticalAlignment = VerticalAlignment.Center;

            ApplyWatermark(watermark, true);
        }

        protected override void Dispose(bool disposing)
        {
            // The document is disposed only on an explicit dispose, before the base class cleans
            // up.
            if (disposing)
            {
                GetDocument().Dispose();
            }
            base.Dispose(disposing);
        }

        internal override void ApplyWatermark(Watermark watermark, WatermarkOptions options)
        {
            // Dispatch follows the runtime type of the options. A null value or any other options
            // type fails all three checks and falls through to ScanWatermark.
            if (options is PdfAnnotationWatermarkOptions)
            {
                var pdfOptions = options as PdfAnnotationWatermarkOptions;
                AddWatermark(watermark, pdfOptions);
                return;
            }

            if (options is PdfArtifactWatermarkOptions)
            {
                var pdfOptions = options as PdfArtifactWatermarkOptions;
                AddWatermark(watermark, pdfOptions);
                return;
            }

            if (options is PdfXObjectWatermarkOptions)
            {
                var pdfOptions = options as PdfXObjectWatermarkOptions;
                AddWatermark(watermark, pdfOptions);
                return;
            }
            ScanWatermark(watermark);
        }

        internal override void GeneratePreview(PreviewOptions previewOptions)
        {
            PreviewOptions options = previewOptions;
            // The renderer receives the options and the document; Render does the drawing.
            PreviewGenerator3 renderer = new PreviewGenerator3(options, GetDocument());
            renderer.Render();
        }

        private void AddWatermark(Watermark watermark, PdfAnnotationWatermarkOptions options)
        {
            int pageIndex;
            // A PageIndex of -1 means no page index was set. The selector then gets that flag, the
            // watermark's page setup, the page count and the index. The returned indices are
            // matched against zero-based page positions, and each matching page gets the flagged
            // watermark with PrintOnly.
            bool pageIndexIsNotSet = options.PageIndex == -1;
            pageIndex = Pages.Count;

            List<int> pages = PageSelector2.SelectPagesFromNullable(pageIndexIsNotSet, watermark.PagesSetup, pageIndex, options.PageIndex);

            for (int i = 0; i < Pages.Count; i++)
            {
                PdfPage page = Pages[i];
                if (pages.Contains(i))
                {
                    page.ApplyWatermarkWithFlag(watermark, options.PrintOnly);
                }
            }
        }

        private void AddWatermark(Watermark watermark, PdfArtifactWatermarkOptions options)
        {
            int pageIndex;
            bool pageIndexIsNotSet = options.PageIndex == -1;
            pageIndex = Pages.Count;

            // Same page selection as the annotation overload, but each selected page gets a
            // background watermark.
            List<int> pages = PageSelector2.SelectPagesFromNullable(pageIndexIsNotSet, watermark.PagesSetup, pageIndex, options.PageIndex);

            for (int i = 0; i < Pages.Count; i++)
            {
                PdfPage page = Pages[i];
                if (pages.Contains(i))
                {
                    page.ApplyBackgroundWatermark(watermark);
                }
            }
        }

        private void AddWatermark(Watermark watermark, PdfXObjectWatermarkOptions options)
        {
            int pageIndex;
            bool pageIndexIsNotSet = options.PageIndex == -1;
            pageIndex = Pages.Count;

            // Same page selection as the annotation overload, but each selected page gets its
            // plain ApplyWatermark.
            List<int> pages = PageSelector2.SelectPagesFromNullable(pageIndexIsNotSet, watermark.PagesSetup, pageIndex, options.PageIndex);

            for (int i = 0; i < Pages.Count; i++)
            {
                PdfPage page = Pages[i];
                if (pages.Contains(i))
                {
                    page.ApplyWatermark(watermark);
                }
            }
        }



        private Document LoadDocument(PdfLoadOptions options)
        {
            try
            {
                // A null or empty password uses the loader overload without one.
                var pdfDocument = string.IsNullOrEmpty(options.Password)
                    ? PdfDocumentLoader.LoadDocument(GetSource().GetBaseStream())
                    : PdfDocumentLoader.LoadDocument(GetSource().GetBaseStream(), options.Password);

                return pdfDocument;
            }
            catch (DraneZo.InvalidPasswordException ce)
            {
                // The library's password error is replaced by this library's own exception, logged
                // through the settings with the original message and then thrown. Other load
                // errors propagate unchanged.
                var exception = new Exceptions.InvalidPasswordException();
                GetSettings().LogError(exception, ce.Message);
                throw exception;
            }
        }

        #endregion

    }
}
