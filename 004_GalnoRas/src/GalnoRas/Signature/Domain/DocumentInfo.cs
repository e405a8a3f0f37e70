using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain
{
	/// <summary>
	/// Document information
	/// </summary>
    [ComVisible(false)]
    public class DocumentInfo : IDocumentInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentInfo"/> class.
		/// </summary>
		public DocumentInfo()
		{
			// All numeric fields start at zero. A MaxPageHeight of zero also tells AddPage that no
			// page has set the maximum yet.
			PageCount = 0;
			WidthForMaxHeight = 0;
			MaxPageHeight = 0;
			Size = 0;
		}

        /// <summary>
        /// Gets number of pages.
        /// </summary>
        public int PageCount { get; set; }

        /// <summary>
        /// Gets characteristic of each page
        /// </summary>
        public IList<PageInfo> Pages { get; set; }

        /// <summary>
        /// Width page for max height
        /// </summary>
        public int WidthForMaxHeight { get; set; }

        /// <summary>
        /// Max height of one page
        /// </summary>
        public int MaxPageHeight { get; set; }

        /// <summary>
        /// Gets file type
        /// </summary>
        public FileType FileType { get; set; }

        /// <summary>
        /// gets file size
        /// </summary>
        public long Size { get; set; }

        /// <summary>
        /// Add Page info
        /// </summary>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="pageNumber">Page number</param>
        /// <returns></returns>
        internal PageInfo AddPage(int width, int height, int pageNumber)
        {
            // Pages stays null until the first AddPage call, so a document with no pages added
            // exposes null here, not an empty list.
            if (Pages == null)
            {
                Pages = new List<PageInfo>();
            }
            
            var pageInfo = new PageInfo
            {
                Width = width,
                Height = height,
                PageNumber = pageNumber
            };
            
            Pages.Add(pageInfo);

            // Keeps the tallest page's height and width together. The zero check lets the first
            // page set both even when its height is not positive. Ties keep the earlier page:
            // heights 800, 1000, 1000 with widths 600, 700, 900 give MaxPageHeight 1000 and
            // WidthForMaxHeight 700.
            if (MaxPageHeight == 0 || height > MaxPageHeight)
            {
                MaxPageHeight = height;
                WidthForMaxHeight = width;
            }

            return pageInfo;
        }

        /// <summary>
        /// Gets the text signatures.
        /// </summary>
        /// <value>
        /// The text signatures.
        /// </value>
        public IList<TextSignature> TextSignatures { get; private set; }
        /// <summary>
        /// These setters share one name and are told apart only by the list's element type. The
        /// static type of the argument therefore decides which property gets assigned.
        /// </summary>
        internal void SetBarcodeSignatures(IList<TextSignature> signatures) => TextSignatures = signatures;

        /// <summary>
        /// Gets the image signatures.
        /// </summary>
        /// <value>
        /// The image signatures.
        /// </value>
        public IList<ImageSignature> ImageSignatures { get; private set; }
        internal void SetBarcodeSignatures(IList<ImageSignature> signatures) => ImageSignatures = signatures;
        /// <summary>
        /// Gets the Digital signatures.
        /// </summary>
        /// <value>
        /// The Digital signatures.
        /// </value>
        public IList<DigitalSignature> DigitalSignatures { get; private set; }
        internal void SetBarcodeSignatures(IList<DigitalSignature> signatures) => DigitalSignatures = signatures;

        /// <summary>
        /// Gets the Barcode signatures.
        /// </summary>
        /// <value>
        /// The Barcode signatures.
        /// </value>
        public IList<BarcodeSignature> BarcodeSignatures { get; private set; }
        internal void SetBarcodeSignatures(IList<BarcodeSignature> signatures) => BarcodeSignatures = signatures;
        /// <summary>
        /// Gets the QR Code signatures.
        /// </summary>
        /// <value>
        /// The QR Code signatures.
        /// </value>
        public IList<QrCodeSignature> QrCodeSignatures { get; private set; }
        internal void SetBarcodeSignatures(IList<QrCodeSignature> signatures) => QrCodeSignatures = signatures;
        public IList<FormFieldSignature> FormFieldSignatures { get; private set; }
        internal void SetBarcodeSignatures(IList<FormFieldSignature> signatures) => FormFieldSignatures = signatures;

        /// <summary>
        /// Gets the form fields.
        /// </summary>
        /// <value>
        /// The form fields.
        /// </value>
        public IList<FormFieldSignature> FormFields { get; private set; }
        internal void SetFormFields(IList<FormFieldSignature> formFields) => FormFields = formFields;

        /// <summary>
        /// Gets the metadata signature.
        /// </summary>
        /// <value>
        /// The metadata signature.
        /// </value>
        public IList<MetadataSignature> MetadataSignatures { get; private set; }
        internal void SetBarcodeSignatures(IList<MetadataSignature> signatures) => MetadataSignatures = signatures;

        /// <summary>
        /// List of documents
        /// </summary>
        public IList<DocumentResultSignature> Documents { get; private set; }
        internal void SetBarcodeSignatures(IList<DocumentResultSignature> documents) => Documents = documents;

        /// <summary>
        /// List of logs
        /// </summary>
        public IList<ProcessLog> ProcessLogs { get; private set; }
        internal void SetBarcodeSignatures(IList<ProcessLog> processLogs) => ProcessLogs = processLogs;

        /// <summary>
        /// Returns all signatures
        /// </summary>
        public IList<BaseSignature> Signatures { get; private set; }
        internal void SetBarcodeSignatures(IList<BaseSignature> signatures) => Signatures = signatures;

        /// <summary>
        /// Always returns a new list, which is empty for a null or empty input, so callers can pass
        /// the result to AddRange without a null check. Items are upcast, not copied.
        /// </summary>
        internal List<BaseSignature> GetSignaturesByType<T>(IList<T> signatures) where T : BaseSignature
        {
            var result = new List<BaseSignature>();
            if (signatures != null)
            {
                if (signatures.Any())
                {
                    result = signatures.Select(x => (BaseSignature)x).ToList();
                }
            }
            return result;
        }

        internal List<BaseSignature> GetAllSignatures()
        {
            var result = new List<BaseSignature>();

            // The combined list keeps this order: text, image, digital, barcode, QR code, form
            // field, metadata, then document results.
            result.AddRange(GetSignaturesByType(TextSignatures));
            result.AddRange(GetSignaturesByType(ImageSignatures));
            result.AddRange(GetSignaturesByType(DigitalSignatures));
            result.AddRange(GetSignaturesByType(BarcodeSignatures));
            result.AddRange(GetSignaturesByType(QrCodeSignatures));
            result.AddRange(GetSignaturesByType(FormFieldSignatures));
            result.AddRange(GetSignaturesByType(MetadataSignatures));
            // Document results can join the list because DocumentResultSignature derives from
            // BaseSignature.
            result.AddRange(GetSignaturesByType(Documents));
            
            return result;
        }
    }
}
