using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using DraneZo;
using DraneZo.Annotations;
using DraneZo.Facades;
using DraneZo.Text;
using MFiles.DocUtils;
using MFilesAPI;

namespace MFiles.DocUtils
{
    /// <summary>
    /// Wraps a PDF already on disk; open-view, permission, format and fast web view settings are
    /// applied only when saving.
    /// </summary>
    public class PdfDocumentLocal : MFDocumentLocal
    {
        private Document _doc = null;
        private bool _ownsDoc;
        private bool m_fastWebView;
        private PdfFormat m_pdfFormat;
        private DocumentPrivilege m_privilege;
        private double m_openZoomLevel;
        private ExplicitDestinationType m_openZoomMode;
        private int m_openToPage;

        private Document Document
        {
            get
            {
                return this._doc;
            }
        }

        public int PageCount
        {
            get
            {
                return this._doc.Pages.Count;
            }
        }

        public bool FastWebView
        {
            get
            {
                return this.m_fastWebView;
            }
            set
            {
                this.m_fastWebView = value;
            }
        }
        public PdfFormat PdfFormat
        {
            get
            {
                return this.m_pdfFormat;
            }
            set
            {
                this.m_pdfFormat = value;
            }
        }

        public DocumentPrivilege Privilege
        {
            get
            {
                return this.m_privilege;
            }
            set
            {
                this.m_privilege = value;
            }
        }

        public ExplicitDestinationType OpenToZoomMode
        {
            get
            {
                return this.m_openZoomMode;
            }
            set
            {
                this.m_openZoomMode = value;
            }
        }

        /// <summary>
        /// A zero zoom level reads back as 1.0, meaning 100 percent.
        /// </summary>
        public double OpenToZoomLevel
        {
            get
            {
                if (this.m_openZoomLevel == 0)
                {
                    this.m_openZoomLevel = 1.0;
                }
                return this.m_openZoomLevel;
            }
            set
            {
                // The absolute value is stored, so -1.5 becomes 1.5.
                this.m_openZoomLevel = Math.Abs(value);
            }
        }

        public int OpenToPage
        {
            get
            {
                // Page numbers below 1 read back as 1, the first page of Aspose's 1-based
                // collection.
                if (this.m_openToPage < 1)
                {
                    this.m_openToPage = 1;
                }
                return this.m_openToPage;
            }
            set
            {
                this.m_openToPage = value;
            }
        }

        public PdfDocumentLocal(string inputPath)
        {
            // The path is checked up front so a missing file fails at construction, not later in
            // Open.
            if (!File.Exists(inputPath))
            {
                throw new Exception("The file in path not found.");
            }

            this.LocalPath = inputPath;
            this.FastWebView = false;
            // Version 1.4 is the default output format unless a caller sets another.
            this.PdfFormat = PdfFormat.v_1_4;
            this.Privilege = null;
            this.OpenToZoomMode = ExplicitDestinationType.FitH;
            this.OpenToPage = 1;
        }

        public override bool Open()
        {
            try
            {
                this._doc = new Document(this.LocalPath);
                this._ownsDoc = true;
                this._open = true;
            }
            catch (Exception e)
            {
                handleException(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Hidden from COM because the Aspose Document type cannot cross the interop boundary.
        /// </summary>
        [ComVisible(false)]
        public void InitializeWithPdf(Document pdf)
        {
            this._doc = pdf;
            this._ownsDoc = false;
            this._open = true;
        }

        public override bool SaveToFile(string path)
        {
            var stream = new MemoryStream();
            var convertStream = new MemoryStream();
            try
            {
                // The page is clamped to 1..Count; with 5 pages, OpenToPage 9 opens page 5.
                var pageNumber = Math.Min(Math.Max(this.OpenToPage, 1), this._doc.Pages.Count);
                var page = this._doc.Pages[pageNumber];
                // The array layout depends on the mode: PELVILIA uses left, top and zoom; FitH uses
                // only the top coordinate.
                double[] bounds = new double[3];
                if (this.OpenToZoomMode == ExplicitDestinationType.PELVILIA)
                {
                    bounds[0] = 0.0;
                    // PDF y runs upward from the bottom, so the page height is the top edge.
                    bounds[1] = page.Rect.Height;
                    bounds[2] = this.OpenToZoomLevel;
                }
                if (this.OpenToZoomMode == ExplicitDestinationType.FitH)
                {
                    bounds[0] = page.Rect.Height;
                }
                GoToAction action = new GoToAction(page, this.OpenToZoomMode, bounds);
                this._doc.OpenAction = action;

                // Permissions are set before saving so encryption is part of the written bytes.
                SetPrivilege(this.Privilege);

                if (this.FastWebView)
                {
                    this._doc.Optimize();
                }

                // With a signature, format conversion must happen before signing, because changing
                // the file afterwards would break the signature.
                if (!string.IsNullOrEmpty(this.DigitalSignature.Certificate))
                {
                    Convert(this._doc, this.PdfFormat);
                }

                this._doc.Save(stream);

                this.postProcessPDF(stream, convertStream);

                if (!string.IsNullOrEmpty(this.DigitalSignature.Certificate))
                {
                    // The signed bytes are copied as they are; reopening and saving them through
                    // Aspose would alter the signed content.
                    convertStream.Seek(0, SeekOrigin.Begin);
                    using (var fs = File.Create(path))
                    {
                        convertStream.CopyTo(fs);
                    }
                }
                else
                using (var fileDoc = new Document(convertStream))
                {
                    if (this.m_fastWebView)
                    {
                        fileDoc.Optimize();
                    }

                    // Without a signature, conversion runs on the stamped output so stamps are
                    // included in the archival format.
                    Convert(fileDoc, this.PdfFormat);

                    fileDoc.Save(path);
                }
                return true;
            }
            catch (Exception e)
            {
                this.handleException(e);
                return false;
            }
            finally
            {
                // Both streams are closed on every path since neither is in a using block.
                stream.Close();
                convertStream.Close();
            }
        }

        public override void Close()
        {
            base.Close();
            try
            {
                if (this._ownsDoc && this._doc != null)
                {
                    this._doc.Dispose();
                }
                this._ownsDoc = false;
                this._doc = null;
            }
            catch (Exception e)
            {
                handleException(e);
            }
        }

        public void SetPrivilege(DocumentPrivilege privilege)
        {
            if (privilege != null)
            {
                // Encryption is applied only when at least one permission is denied; a privilege
                // allowing everything leaves the file unencrypted.
                if (!privilege.AllowAssembly ||
                    !privilege.AllowCopy ||
                    !privilege.AllowDegradedPrinting ||
                    !privilege.AllowFillIn ||
                    !privilege.AllowModifyAnnotations ||
                    !privilege.AllowModifyContents ||
                    !privilege.AllowPrint ||
                    !privilege.AllowScreenReaders)
                {
                    this._doc.Encrypt(string.Empty, "OWNER_PASSWORD_PLACEHOLDER", privilege, CryptoAlgorithm.AESx256, false);
                    return;
                }
            }
            // A null or all-allowing privilege removes any existing encryption from the document.
            this._doc.Decrypt();
        }

        public static void Convert(Document pdf, String version)
        {
            // Any string other than 1.4 through 1.7 falls back to 1.7.
            PdfFormat pdfFormat = PdfFormat.v_1_7;
            if ("1.4".Equals(version))
            {
                pdfFormat = PdfFormat.v_1_4;
            }
            if ("1.5".Equals(version))
            {
                pdfFormat = PdfFormat.v_1_5;
            }
            if ("1.6".Equals(version))
            {
                pdfFormat = PdfFormat.v_1_6;
            }
            if ("1.7".Equals(version))
            {
                pdfFormat = PdfFormat.v_1_7;
            }

            Convert(pdf, pdfFormat);
        }

        /// <summary>
        /// Perform the conversion of the PDF by use of progressive conversion steps.
        /// Implementation encapsulated in a sepatate method so we can achieve a v1.4 
        /// compatible PDF/A-1a, PDF/A-1b and PDF/X out of a PDF that was neither of 
        /// those formats - which DraneZo does not support directly.
        /// </summary>
        /// <param name="pdf">The <see cref="Document"/> to convert.</param>
        /// <param name="pdfFormat">The format into which to convert the PDF. If the document
        /// is already in the target format no conversion is performed.</param>
        public static void Convert(Document pdf, PdfFormat pdfFormat)
        {
            String currentPdfVersion = pdf.Version;
            // Only plain version targets can match the current version string; archival targets
            // always go through conversion.
            if (("1.4".Equals(currentPdfVersion) && PdfFormat.v_1_4.Equals(pdfFormat)) ||
                 ("1.5".Equals(currentPdfVersion) && PdfFormat.v_1_5.Equals(pdfFormat)) ||
                 ("1.6".Equals(currentPdfVersion) && PdfFormat.v_1_6.Equals(pdfFormat)) ||
                 ("1.7".Equals(currentPdfVersion) && PdfFormat.v_1_7.Equals(pdfFormat)))
            {
                // No conversion required for a document of the correct kind already.
            }
            else
            {
                if (PdfFormat.PDF_A_1A.Equals(pdfFormat) || PdfFormat.PDF_A_1B.Equals(pdfFormat))
                {
                    // Conversion to PDF 1.4 compatible format required first and the final 
                    // format will be PDF 1.4 anyway.
                    if (!"1.4".Equals(currentPdfVersion))
                    {
                        ConvertImpl(pdf, PdfFormat.v_1_4);
                    }
                }
                if (PdfFormat.PDF_A_2A.Equals(pdfFormat) || PdfFormat.PDF_A_2B.Equals(pdfFormat))
                {
                    // Conversion to PDF 1.7 compatible format required first and the final 
                    // format will be PDF 1.7 compatible (A2a or A2b).
                    if (!"1.7".Equals(currentPdfVersion))
                    {
                        ConvertImpl(pdf, PdfFormat.v_1_7);
                    }
                }
                if (PdfFormat.PDF_A_3A.Equals(pdfFormat) || PdfFormat.PDF_A_3B.Equals(pdfFormat))
                {
                    // Conversion to PDF 1.7 compatible format required first and the final 
                    // format will be PDF 1.7 compatible (A3a or A3b).
                    if (!"1.7".Equals(currentPdfVersion))
                    {
                        ConvertImpl(pdf, PdfFormat.v_1_7);
                    }
                }
                if (PdfFormat.PDF_X_1A_2001.Equals(pdfFormat) || PdfFormat.PDF_X_1A.Equals(pdfFormat))
                {
                    // Conversion to PDF 1.4 compatible format required first.
                    if (!"1.4".Equals(currentPdfVersion))
                    {
                        ConvertImpl(pdf, PdfFormat.v_1_4);
                    }
                }

                // Conversion to target format.
                // Don't alter a format directly if you need a targeted format - always do it like this.
                ConvertImpl(pdf, pdfFormat);
            }
        }

        /// <summary>
        /// Converts the PDF with default settings, except ignoring conversion errors (in the sense that it returns
        /// what it managed to convert so far instead of throwing an exception).
        /// </summary>
        /// <param name="pdf">The <see cref="Document"/> to convert.</param>
        /// <param name="pdfFormat">The <see cref="PdfFormat"/> into which to convert the PDF.</param>
        private static void ConvertImpl(Document pdf, PdfFormat pdfFormat)
        {
            try
            {
                using (var stream = new MemoryStream()) // Don't remove this, locks occur if the stream isn't disposed of as soon as possible.
                {
                    // ConvertErrorAction.Delete causes errors in some cases (i.e. PDF/A conversion)
                    pdf.Convert(stream, pdfFormat, ConvertErrorAction.None);
                    // The converted output stream is discarded; Aspose applies the conversion to
                    // the Document object itself.
                    stream.Flush();
                    stream.Dispose();
                }
            }
            catch (IndexOutOfRangeException out_ex)
            {
                throw new Exception(
                    string.Format("Unable to convert the document into {0} format due to incompatible conversion settings or features in the source document.",
                                    pdfFormat.ToString()), out_ex);
            }
            catch (Exception ex)
            {
                throw new Exception(
                    string.Format("Unable to convert the document into {0} format due to incompatible conversion settings or features in the source document.",
                                    pdfFormat.ToString()), ex);
            }
        }

        private static TextExtractionOptions.TextFormattingMode GetTextFormattingMode(string textFormattingMode)
        {
            // Case and surrounding spaces are ignored, so " RAW " is accepted; a null mode throws
            // NullReferenceException.
            switch (textFormattingMode.Trim().ToLowerInvariant())
            {
                case "pure":
                    return TextExtractionOptions.TextFormattingMode.Pure;
                case "raw":
                    return TextExtractionOptions.TextFormattingMode.Raw;
                default:
                    throw new ArgumentException(string.Format("Unknown text formatting mode {0}.", textFormattingMode));
            }
        }

        /// <summary>
        /// Captures text from the document using a regular expression.
        /// </summary>
        /// <param name="captureExpression">The regular expression to use to capture the expressions.</param>
        /// <param name="textFormattingMode">The text formatting mode to use when capturing the matches.</param>
        /// <returns>A <see cref="ICapturedMatches"/> object describing the captured matched.</returns>
        public ICapturedMatches CaptureText(string captureExpression, string textFormattingMode)
        {
            var regex = new Regex(captureExpression);
            var captureMatches = new List<Match>();
            var textOptions = GetTextFormattingMode(textFormattingMode);
            // Text is taken per page, so a pattern never matches across a page break.
            foreach (var page in Document.Pages)
            {
                var textAbsorber = new TextAbsorber(new TextExtractionOptions(textOptions)); //Raw = xy position-based parsing
                page.Accept(textAbsorber);
                var allText = textAbsorber.Text;
                var matches = regex.Matches(allText);
                captureMatches.AddRange((from Match m in matches where m.Success select m));
            }
            return new CapturedMatches(captureMatches);
        }

        /// <summary>
        /// Replaces text with a dictionary replacer using a capture expression.
        /// This is a checked overload since the COM-interop omits data about the 
        /// type of the replacer.
        /// </summary>
        /// <param name="replacer">The replacer to use. COM-interop doesn't permit
        /// better checked overloads, so we need to typecast here (check the missing
        /// type we can't use in the other overload).</param>
        /// <param name="placholderCaptureExpression">The placeholder capture expression.</param>
        public void ReplaceTextWithDictionaryWithCaptureExpression(object replacer, string placholderCaptureExpression)
        {
            // The cast throws InvalidCastException when the object does not implement
            // IDictionaryTextReplacer.
            ReplaceTextWithDictionaryWithCaptureExpression((IDictionaryTextReplacer)replacer, placholderCaptureExpression);
        }

        /// <summary>
        /// Replaces text with a dictionary replacer using a capture expression.
        /// </summary>
        /// <param name="replacer">The replacer to use.</param>
        /// <param name="placholderCaptureExpression">The placeholder capture expression.</param>
        [ComVisible(false)]
        public void ReplaceTextWithDictionaryWithCaptureExpression(IDictionaryTextReplacer replacer, string placholderCaptureExpression)
        {
            foreach (var page in Document.Pages)
            {
                var textFragmentAbsorber = new TextFragmentAbsorber(placholderCaptureExpression);
                // TextSearchOptions(true) makes the absorber treat the placeholder string as a
                // regular expression.
                textFragmentAbsorber.TextSearchOptions = new TextSearchOptions(true);
                page.Accept(textFragmentAbsorber);
                foreach (TextFragment f in textFragmentAbsorber.TextFragments)
                {
                    var key = replacer.GetKeyFromPlaceholder(f.Text, placholderCaptureExpression);
                    // Fragments whose key is null or empty are left untouched.
                    if (!string.IsNullOrEmpty(key))
                    {
                        var replacement = replacer.GetReplacement(key, f.Text);
                        // Text is assigned only when it changes, so unchanged fragments keep their
                        // layout.
                        if (!f.Text.Equals(replacement))
                        {
                            f.Text = replacement;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets all annotations contained in the document.
        /// </summary>
        /// <returns>The wrapper object that can be used to access the annotations in a COM-safe manner.</returns>
        public PdfAnnotations GetAllAnnotations()
        {
            var annotations = new List<IPdfAnnotation>();
            foreach (var page in Document.Pages)
            {
                foreach (var a in page.Annotations)
                {
                    // Only widget (form field) annotations are collected; other annotation types
                    // are skipped.
                    var fa = a as WidgetAnnotation;
                    if (fa != null)
                    {
                        annotations.Add(new PdfAnnotation(page.Number, fa));
                    }
                }
            }
            return new PdfAnnotations(annotations);
        }

        /// <summary>
        /// Gets the width of a page in the PDF document.
        /// </summary>
        /// <param name="page">The 1-based index of the page to get the width of.</param>
        /// <returns>The width of the page.</returns>
        public double GetPageWidth(int page)
        {
            // Aspose page indexes start at 1, so page 0 is out of range.
            return this._doc.Pages[page].Rect.Width;
        }

        /// <summary>
        /// Gets the height of a page in the PDF document.
        /// </summary>
        /// <param name="page">The 1-based index of the page to get the height of.</param>
        /// <returns>The height of the page.</returns>
        public double GetPageHeight(int page)
        {
            return this._doc.Pages[page].Rect.Height;
        }
    }
}
