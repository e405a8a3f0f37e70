// Options of Document.Save: the output format, and for each kind of output the settings handed on to LibreOffice (PDF) and pdftoppm (page images).
namespace ZenbeMex.Saving
{
    using System;

    public abstract class SaveOptions
    {
        public virtual SaveFormat SaveFormat { get; set; }

        internal static SaveOptions CreateSaveOptions(SaveFormat saveFormat)
        {
            switch (saveFormat)
            {
                case SaveFormat.Pdf:
                    return new PdfSaveOptions();
                case SaveFormat.Png:
                case SaveFormat.Jpeg:
                    return new ImageSaveOptions(saveFormat);
                default:
                    return new DocumentSaveOptions { SaveFormat = saveFormat };
            }
        }

        /// <summary>
        /// Word-processing and text formats, which need no settings.
        /// </summary>
        private class DocumentSaveOptions : SaveOptions
        {
        }
    }

    /// <summary>
    /// One page of the layout as a picture.
    /// </summary>
    public class ImageSaveOptions : SaveOptions
    {
        public ImageSaveOptions(SaveFormat saveFormat)
        {
            SaveFormat = saveFormat;
            Resolution = 96;
            JpegQuality = 95;
            PrettyFormat = false;
        }

        /// <summary>
        /// The page to render, 0-based.
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// Dots per inch.
        /// </summary>
        public float Resolution { get; set; }

        /// <summary>
        /// 0 to 100; only JPEG output uses it.
        /// </summary>
        public int JpegQuality { get; set; }

        public bool UseAntiAliasing { get; set; }

        /// <summary>
        /// Only text output is formatted, so pictures do not use it.
        /// </summary>
        public bool PrettyFormat { get; set; }
    }

    public enum PdfCompliance
    {
        Pdf15 = 0,
        PdfA1a = 1,
        PdfA1b = 2
    }

    public enum PdfTextCompression
    {
        None,
        Flate
    }

    public class PdfSaveOptions : SaveOptions
    {
        private readonly OutlineOptions _outlineOptions = new OutlineOptions();

        public PdfSaveOptions()
        {
            SaveFormat = SaveFormat.Pdf;
            TextCompression = PdfTextCompression.Flate;
        }

        public PdfCompliance Compliance { get; set; }

        /// <summary>
        /// LibreOffice always compresses page content, so None has no effect.
        /// </summary>
        public PdfTextCompression TextCompression { get; set; }

        public OutlineOptions OutlineOptions
        {
            get { return _outlineOptions; }
        }

        public PdfDigitalSignatureDetails DigitalSignatureDetails { get; set; }

        /// <summary>
        /// The LibreOffice PDF export filter with these settings: the PDF version or PDF/A level, tagging
        /// for PDF/A-1a, and bookmarks from headings and bookmarks when an outline level is set.
        /// </summary>
        internal string ExportFilter()
        {
            int version = Compliance == PdfCompliance.Pdf15 ? 15 : 1;
            bool outline = OutlineOptions.HeadingsOutlineLevels > 0 || OutlineOptions.DefaultBookmarksOutlineLevel > 0;
            return "pdf:writer_pdf_Export:{"
                + "\"SelectPdfVersion\":{\"type\":\"long\",\"value\":\"" + version + "\"},"
                + "\"UseTaggedPDF\":{\"type\":\"boolean\",\"value\":\"" + (Compliance == PdfCompliance.PdfA1a ? "true" : "false") + "\"},"
                + "\"ExportBookmarks\":{\"type\":\"boolean\",\"value\":\"" + (outline ? "true" : "false") + "\"},"
                + "\"OpenBookmarkLevels\":{\"type\":\"long\",\"value\":\"" + (OutlineOptions.ExpandedOutlineLevels > 0 ? OutlineOptions.ExpandedOutlineLevels : -1) + "\"}}";
        }
    }

    /// <summary>
    /// Levels of the PDF outline (bookmarks); 0 leaves them out.
    /// </summary>
    public class OutlineOptions
    {
        public int HeadingsOutlineLevels { get; set; }

        public int ExpandedOutlineLevels { get; set; }

        public int DefaultBookmarksOutlineLevel { get; set; }
    }

    public class PdfDigitalSignatureDetails
    {
        public CertificateHolder CertificateHolder { get; set; }

        public string Reason { get; set; }

        public string Location { get; set; }

        /// <summary>
        /// PDFsharp writes the time of signing itself, so this date is not written.
        /// </summary>
        public DateTime SignatureDate { get; set; }
    }
}
