using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using DraneZo;
using DraneZo.Text;
using System.IO;
using Annotation = DraneZo.Annotations.Annotation;
using PdfAnnotations = MFiles.DocUtils.PdfAnnotations;
using System.Text.RegularExpressions;
namespace MFiles.DocUtils
{
    /// <summary>
    /// Represents the document and provides PDF processing methods to manipulate PDF document.
    /// </summary>
    [Guid("8310CC16-53F5-48DF-A925-660871BE64F6")]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    public class PdfDocument : MFDocument
    {
        /// <summary>
        /// Gets the <see cref="DraneZo.Document"/> representing current document.
        /// </summary>
        private DraneZo.Document _doc;
        private bool _ownsDoc;

        private Document Document
        {
            get { return _doc; }
        }

        /// <summary>
        /// Gets the total number of pages in PDF document.
        /// </summary>
        public int PageCount
        {
            get { return _doc.Pages.Count; }
        }


        public PdfDocument()
        {
        }

        /// <summary>
        /// Opens the document for processing.
        /// </summary>
        /// <returns>True if document was successfully read, else False.</returns>
        public override bool Open()
        {
            try
            {
                // The whole download is parsed here. A failure is reported through handleException
                // and the method returns false instead of throwing.
                _doc = new Document(DownloadStream);
                _ownsDoc = true;
                _open = true;
            }
            catch (Exception e)
            {
                handleException(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Updates the document properties.
        /// </summary>
        /// <param name="properties">PropertyValues containing new properties.</param>
        [ComVisible(false)]
        public override void UpdateProperties(MFilesAPI.PropertyValues properties)
        {

        }

        [ComVisible(false)]
        public void InitializeWithPdf(Document pdf)
        {
            _doc = pdf;
            _ownsDoc = false;
            _open = true;
        }

        /// <summary>
        /// Saves the current document to specified file path.
        /// </summary>
        /// <param name="path">Path to save document to.</param>
        /// <returns>True if save is successful, else False.</returns>
        public override bool SaveToFile(string path)
        {
            try
            {
                // The PDF is saved to memory first so that postProcessPDF can write the final file
                // from that buffer.
                MemoryStream ms = new MemoryStream();
                _doc.Save(ms);
                postProcessPDF(ms, path);
                ms.Close();
                return true;
            }
            catch (Exception e)
            {
                handleException(e);
                return false;
            }
        }

        /// <summary>
        /// Closes the file for current document. This method should be called once processing
        /// is finished.
        /// </summary>
        public override void Close()
        {
            base.Close();
            try
            {
                if (_ownsDoc && _doc != null)
                {
                    _doc.Dispose();
                }
                _ownsDoc = false;
                _doc = null;
            }
            catch (Exception e)
            {
                handleException(e);
            }
        }

        /// <summary>
        /// Search the pdf document with provided regular expression.
        /// </summary>
        public ICapturedMatches CaptureText(string captureExpression, string textFormattingMode)
        {
            // The expression is applied to each page's text separately, so a match never spans two
            // pages.
            var regex = new Regex(captureExpression);

            var matches = new List<Match>();

            // Only "pure" or "raw" is accepted, ignoring case and surrounding spaces. Anything
            // else throws before any page is read.
            var textFormat = GetTextFormattingMode(textFormattingMode);

            // Process all pages in the document.
            foreach (var page in Document.Pages)
            {
                // A new absorber is used per page so that text from earlier pages is not fed to
                // the regex again.
                var absorber = new TextAbsorber(new TextExtractionOptions(textFormat));
                page.Accept(absorber);
                string pageText = absorber.Text;

                var pageMatches = regex.Matches(pageText);
                matches.AddRange(pageMatches.Cast<Match>().Where(m => m.Success));
            }

            return new CapturedMatches(matches);
        }

        /// <summary>
        /// Replace text on the pdf document that matches the provided regular expression.
        /// </summary>
        public void ReplaceTextWithDictionaryWithCaptureExpression(object replacer,
            string placholderCaptureExpression)
        {
            ReplaceTextWithDictionaryWithCaptureExpression((IDictionaryTextReplacer) replacer,
                placholderCaptureExpression);
        }

        [ComVisible(false)]
        public void ReplaceTextWithDictionaryWithCaptureExpression(IDictionaryTextReplacer replacer,
            string placholderCaptureExpression)
        {
            foreach (var page in Document.Pages)
            {
                // The placeholder is treated as a regular expression, which the true in
                // TextSearchOptions turns on.
                var textAbsorber = new TextFragmentAbsorber(placholderCaptureExpression);
                textAbsorber.TextSearchOptions = new TextSearchOptions(true);
                page.Accept(textAbsorber);

                foreach (var textFragment in textAbsorber.TextFragments)
                {
                    var propertyKey = replacer.GetKeyFromPlaceholder(textFragment.Text, placholderCaptureExpression);

                    // Fragments the replacer cannot map to a key are left as they are.
                    if (string.IsNullOrEmpty(propertyKey))
                    {
                        continue;
                    }

                    var replacementText = replacer.GetReplacement(propertyKey, textFragment.Text);

                    // do not replace text with same values ( causes an infinitive recursion in DraneZo )
                    if (textFragment.Text.Equals(replacementText))
                    {
                        continue;
                    }

                    textFragment.Text = replacementText;
                }
            }
        }

        public PdfAnnotations GetAllAnnotations()
        {
            List<IPdfAnnotation> annotations = new List<IPdfAnnotation>();

            foreach (Page p in Document.Pages)
            {
                foreach (Annotation a in p.Annotations)
                {
                    var annotation = a as DraneZo.Annotations.WidgetAnnotation;
                    if (annotation != null)
                    {
                        // The page number comes from Aspose and starts at 1.
                        annotations.Add(new PdfAnnotation(p.Number, annotation));
                    }
                }
            }

            return new PdfAnnotations(annotations);
        }

        public double GetPageWidth(int page)
        {
            // Aspose page indexes start at 1, so page 0 is out of range.
            return _doc.Pages[page].Rect.Width;
        }

        public double GetPageHeight(int page)
        {
            return _doc.Pages[page].Rect.Height;
        }

        private static TextExtractionOptions.TextFormattingMode GetTextFormattingMode(string textFormattingMode)
        {
            switch (textFormattingMode.Trim().ToLowerInvariant())
            {
                case "pure":
                    return TextExtractionOptions.TextFormattingMode.Pure;
                case "raw":
                    return TextExtractionOptions.TextFormattingMode.Raw;
                default:
                    throw new ArgumentException(string.Format("Unknown text formatting mode {0}.",
                        textFormattingMode));
            }
        }
    }
}
