using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Represents convert options of word processing document formats.
    /// </summary>
    [System.Serializable]
    [ComVisible(false)]
    public class WordProcessingQuavaLioptions : CommonQuavaLioptions<WordProcessingFileType>, IPageMarginQuavaLioptions, IQuavaLioptions, IPageSizeQuavaLioptions, IPageOrientationQuavaLioptions, IPdfRecognitionModeOptions
    {
        private RtfOptions rtfOptions;
        private int dpi;
        private string password;
        private int zoom;
        private float? marginTop;
        private float? marginBottom;
        private float? marginLeft;
        private float? marginRight;
        private PdfRecognitionMode pdfRecognitionMode;
        private PageSize pageSize;
        private float _pageWidth;
        private float _pageHeight;
        private PageOrientation pageOrientation;
        private MarkdownOptions markdown;


        /// <summary>
        /// Represents the WordProcessingQuavaLioptions Class
        /// </summary>
        public WordProcessingQuavaLioptions()
        {
            // Defaults are 96 dpi, DOCX output, 100 zoom and flow recognition for PDF sources.
            // RtfOptions and MarkdownOptions start as new instances, so they are non-null unless a
            // caller assigns null.
            Dpi = 96;
            Format = WordProcessingFileType.Docx;
            RtfOptions = new RtfOptions();
            Zoom = 100;
            PdfRecognitionMode = PdfRecognitionMode.Flow;
            // PageSize is assigned directly, not through PageWidth or PageHeight, so it stays
            // Unset and both dimensions stay 0.
            PageSize = PageSize.Unset;
            PageOrientation = PageOrientation.Default;
            MarkdownOptions = new MarkdownOptions();
        }

        /// <summary>
        /// Optional. Convert to rtf settings
        /// </summary>
        public RtfOptions RtfOptions
        {
            get { return rtfOptions; }
            set { rtfOptions = value; }
        }

        /// <summary>
        /// Optional. Dpi used on rastorization.
        /// Default resolution equal to 96 dpi (dots per inch).
        /// Value must not equal to 0.
        /// </summary>
        public int Dpi
        {
            get { return dpi; }
            // Stored as given; nothing here rejects 0.
            set { dpi = value; }
        }

        /// <summary>
        /// Optional. Password is used to open and convert document.
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// Optional. Size of space to leave when rendering word documents to non-reflow formats, such as PDF or images.
        /// Minimum Value = 0. Maximum Value = 100.
        /// </summary>
        public int Zoom
        {
            // Stored as given; no range check is made here.
            get { return zoom; }
            set { zoom = value; }
        }

        /// <summary>
        /// Optional. Top page margin.
        /// </summary>
        public float? MarginTop
        {
            // null means no margin was given. It stays distinct from 0 both in the value and in
            // equality.
            get { return marginTop; }
            set { marginTop = value; }
        }

        /// <summary>
        /// Optional. Bottom page margin.
        /// </summary>
        public float? MarginBottom
        {
            get { return marginBottom; }
            set { marginBottom = value; }
        }

        /// <summary>
        /// Optional. Left page margin.
        /// </summary>
        public float? MarginLeft
        {
            get { return marginLeft; }
            set { marginLeft = value; }
        }

        /// <summary>
        /// Optional. Right page margin.
        /// </summary>
        public float? MarginRight
        {
            get { return marginRight; }
            set { marginRight = value; }
        }

        /// <summary>
        /// Optional. Document layout analysis engine for PDF sources.
        /// </summary>
        public PdfRecognitionMode PdfRecognitionMode
        {
            get { return pdfRecognitionMode; }
            set { pdfRecognitionMode = value; }
        }

        /// <summary>
        /// Optional. Page size for page format document types
        /// </summary>
        public PageSize PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        /// <summary>
        /// Optional. Document page width. (For DPS = 72; unit = inch)
        /// </summary>
        public float PageWidth
        {
            get { return _pageWidth; }
            // Setting either dimension switches PageSize to Custom. A later PageSize assignment
            // overrides that but keeps the width, e.g. PageWidth = 8.5 followed by another
            // PageSize leaves 8.5 stored.
            set { PageSize = PageSize.Custom; _pageWidth = value; }
        }

        /// <summary>
        /// Optional. Document page height. (For DPS = 72; unit = inch)
        /// </summary>
        public float PageHeight
        {
            get { return _pageHeight; }
            // The same rule as PageWidth applies: the height is kept after PageSize is changed
            // away from Custom.
            set { PageSize = PageSize.Custom; _pageHeight = value; }
        }

        /// <summary>
        /// Optional. Document page orientation.
        /// </summary>
        public PageOrientation PageOrientation
        {
            get { return pageOrientation; }
            set { pageOrientation = value; }
        }

        /// <summary>
        /// Optional. MarkdownOptions
        /// </summary>
        public MarkdownOptions MarkdownOptions
        {
            get { return markdown; }
            set { markdown = value; }
        }

        /// <summary>
        /// Two options are equal only if every yielded value matches, so a new setting must be
        /// added here. PageWidth and PageHeight are yielded even when PageSize is not Custom, so
        /// leftover dimensions still make options unequal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
            yield return Watermark;
            yield return PageNumber;
            yield return PagesCount;
            yield return Pages;
            yield return Dpi;
            yield return Password;
            yield return RtfOptions;
            yield return Zoom;
            yield return MarginTop;
            yield return MarginBottom;
            yield return MarginLeft;
            yield return MarginRight;
            yield return PdfRecognitionMode;
            yield return PageSize;
            yield return PageWidth;
            yield return PageHeight;
            yield return PageOrientation;
            yield return MarkdownOptions;
        }


    }
}
