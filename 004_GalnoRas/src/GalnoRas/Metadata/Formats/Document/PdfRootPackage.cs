using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Options;
using GalnoRas.Metadata.Standards.Xmp;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents a PDF document root package.
    /// </summary>
    [ComVisible(false)]
    public partial class PdfRootPackage : DocumentRootPackage<PdfPackage>, IXmp
    {
        private readonly bool _isEncryptedLocked;
        private readonly PdfMetadataHandler _format;
        private readonly PdfInspectionBuilder _inspector;
        private readonly PdfMetadataMapper _metadata;
        private readonly PdfStatisticsExtractor _statistics;

        /// <summary>
        /// The handler must be created first because the inspector, mapper, statistics extractor
        /// and XMP handler all take it. GetIsLoaded() is read once here and handed to the mapper.
        /// </summary>
        internal PdfRootPackage(Stream stream, bool isEncryptedLocked, LoadOptions options)
            : base(stream)
        {
            _isEncryptedLocked = isEncryptedLocked;
            _format = new PdfMetadataHandler(stream, options);
            _inspector = new PdfInspectionBuilder(_format);
            _metadata = new PdfMetadataMapper(_format, GetIsLoaded());
            _statistics = new PdfStatisticsExtractor(_format);
            GetPreviewData().AddMatch(new XmpMetadataHandler(_format));

            // These keys must match the GetValue keys used by InspectionPackage,
            // DocumentStatistics and XmpPackage.
            AddPropertyFactory("InspectionPackage", () => InspectPdfFile(), true);
            AddPropertyFactory("DocumentStatistics", () => GetDocumentStatistics(), true);
            AddPropertyFactory("Xmp", () => LoadXmpData(), false);
        }

        /// <summary>
        /// Gets the type of the file.
        /// </summary>
        public new PdfTypePackage FileType
        {
            get { return (PdfTypePackage)base.FileType; }
        }

        /// <summary>
        /// Gets the PDF inspection package that contains detailed information about internally stored metadata.
        /// </summary>
        public PdfInspectionPackage InspectionPackage
        {
            get
            {
                // The guard runs before the factory. Public callers therefore get an exception
                // instead of the null that InspectPdfFile returns when the document is not loaded.
                Guard.ThrowIfFalse(GetIsLoaded(), EvaluationMessages.CreateInspectionException());
                return GetValue("InspectionPackage").ToClass<PdfInspectionPackage>();
            }
        }

        /// <summary>
        /// Gets the document statistics package that contains information about the document like a number of pages, fonts, etc.
        /// </summary>
        public DocumentStatistics DocumentStatistics
        {
            get
            {
                Guard.ThrowIfFalse(GetIsLoaded(), EvaluationMessages.CreateInspectionException());
                return GetValue("DocumentStatistics").ToClass<DocumentStatistics>();
            }
        }

        /// <summary>
        /// Gets the XMP metadata container.
        /// </summary>
        public XmpPacketWrapper XmpPackage
        {
            // Unlike the two properties above, XMP access has no load guard.
            get { return GetValue("Xmp").ToClass<XmpPacketWrapper>(); }
        }

        internal override bool IsConvertible()
        {
            // Convertibility is the negation of the encrypted-and-locked flag passed to the constructor.
            return !_isEncryptedLocked;
        }

        internal override FileTypePackage GetFileTypePackage()
        {
            // The version is read from the loaded document each time a type package is built.
            string version = _format.GetValue().Version;
            return new PdfTypePackage(version, GetFileExtension());
        }

        internal override void SetStream(Stream stream)
        {
            base.SetStream(stream);
            // When the target is the stream the document was loaded from, Save9 is used. Any other
            // stream receives a full SaveTo.
            if (ReferenceEquals(stream, GetContentStream()))
            {
                _format.Save9();
            }
            else
            {
                _format.SaveTo(stream);
            }
        }

        internal override PdfPackage CreateProperties()
        {
            // Values read from the file are committed before the package is handed out.
            var properties = _metadata.BuildPackage();
            properties.CommitStore();
            return properties;
        }

        internal override void ApplyProperties(PdfPackage metadata)
        {
            _metadata.ApplyPackage(metadata);
        }

        internal override IEnumerable<IDisposable> EnumerateDisposables()
        {
            // Only the handler is listed. The inspector, mapper and statistics extractor share it
            // and hold nothing else to dispose.
            yield return _format;
        }

        internal override PreviewGenerator4 GeneratePreview(PreviewOptions options)
        {
            return new PdfPagePreviewer(options, _format.GetValue());
        }

        private PdfInspectionPackage InspectPdfFile()
        {
            // Returns null when the document is not loaded.
            return GetIsLoaded() ? _inspector.InspectFile(InspectionScope.Default) : null;
        }

        private DocumentStatistics GetDocumentStatistics()
        {
            return GetIsLoaded() ? _statistics.GetStatistics() : null;
        }

        /// <summary>
        /// Gets the collection of pages in the stream which is being loaded.
        /// </summary>
        /// <returns>
        /// The read-only list of descriptors of pages.
        /// </returns>
        internal override ReadOnlyList<PageInfo> GetPages()
        {
            var pageDescriptors = new ReadOnlyList<PageInfo>();
            // The DraneZo page collection is 1-based, so the loop runs from 1 to Count
            // inclusive. The index doubles as the reported page number, and a document with no
            // pages yields an empty list.
            for (var pageNumber = 1; pageNumber <= _format.GetValue().Pages.Count; pageNumber++)
            {
                DraneZo.Page page = _format.GetValue().Pages[pageNumber];
                // Width and height are truncated to int, so a 595.276 x 841.89 page is reported as
                // 595 x 841.
                pageDescriptors.AddItem(new PageInfo((int)page.Rect.Width, (int)page.Rect.Height, pageNumber));
            }

            return pageDescriptors;
        }
    }
}
