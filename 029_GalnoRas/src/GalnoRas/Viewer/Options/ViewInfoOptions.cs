using System;
using System.Linq;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Options to be used for get information about each page of document.
    /// </summary>
    public class ViewInfoOptions : BaseViewOptions, IMaxSizeOptions
    {
        /// <summary>
        /// Both constructors are private, so instances come only from the For... and From...
        /// factories.
        /// </summary>
        private bool extractText;
        private int maxWidth;
        private int maxHeight;

        private int width;
        private int height;

        // disable default constructor
        private ViewInfoOptions(bool isHtml, bool renderSinglePage)
        {
            // Used by the For... factories, which start from defaults rather than copying another
            // options object.
            setIsHtml(isHtml);
            setRenderSinglePage(renderSinglePage);
        }

        // general constructor
        private ViewInfoOptions(BaseViewOptions options)
        {
            // Base settings are copied first. The type checks below then fill in or overwrite the
            // size fields.
            ViewOptionsCopier.CopyBaseViewOptions(this, options);

            // Any source implementing IMaxSizeOptions, such as PngViewOptions, supplies MaxWidth
            // and MaxHeight here.
            var maxSizeOptions = options as IMaxSizeOptions;
            if (maxSizeOptions != null)
            {
                MaxWidth = maxSizeOptions.MaxWidth;
                MaxHeight = maxSizeOptions.MaxHeight;
            }
            // Width and Height come only from the four source types checked below. For any other
            // type they stay 0.
            if (options is JpgViewOptions)
            {
                //Image sizes
                Width = ((JpgViewOptions)options).Width;
                Height = ((JpgViewOptions)options).Height;
            }
            if (options is PngViewOptions)
            {
                //Image sizes
                Width = ((PngViewOptions)options).Width;
                Height = ((PngViewOptions)options).Height;
            }
            // HTML and PDF options name their image sizes differently. These assignments replace
            // any MaxWidth and MaxHeight taken above.
            if (options is HtmlViewOptions)
            {
                //Image sizes
                MaxHeight = ((HtmlViewOptions)options).ImageMaxHeight;
                MaxWidth = ((HtmlViewOptions)options).ImageMaxWidth;
                Width = ((HtmlViewOptions)options).ImageWidth;
                Height = ((HtmlViewOptions)options).ImageHeight;
            }
            if (options is PdfViewOptions)
            {
                //Image sizes
                MaxHeight = ((PdfViewOptions)options).ImageMaxHeight;
                MaxWidth = ((PdfViewOptions)options).ImageMaxWidth;
                Width = ((PdfViewOptions)options).ImageWidth;
                Height = ((PdfViewOptions)options).ImageHeight;
            }
        }

        /// <summary>
        /// Indicates whether the text that is obtained from the document should be extracted.
        /// If <c>true</c>, all the text within the document is extracted and stored with the rendered image.
        /// </summary>
        public bool ExtractText
        {
            get { return this.extractText; }
            set { this.extractText = value; }
        }

        /// <summary>
        /// Gets or sets the maximum width of the output image.
        /// </summary>
        public int MaxWidth
        {
            get { return this.maxWidth; }
            set { this.maxWidth = value; }
        }

        /// <summary>
        /// Gets or sets the maximum height of the output image.
        /// </summary>
        public int MaxHeight
        {
            get { return this.maxHeight; }
            set { this.maxHeight = value; }
        }

        /// <summary>
        /// Gets or sets the width of the output image.
        /// </summary>
        public int Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        /// <summary>
        /// Gets or sets the high of the output image.
        /// </summary>
        public int Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        /// <summary>
        /// Create new instance of view options to be used for HTML.
        /// </summary>
        public static ViewInfoOptions ForHtmlView()
        {
            // renderSinglePage stays false. The overload below lets the caller choose.
            return new ViewInfoOptions(true, false);
        }

        /// <summary>
        /// Create new instance of view options to be used for HTML.
        /// </summary>
        /// <param name="renderSinglePage">If <c>true</c>, render each page of document as whole.</param>
        public static ViewInfoOptions ForHtmlView(bool renderSinglePage)
        {
            return new ViewInfoOptions(true, renderSinglePage);
        }

        /// <summary>
        /// Create new instance of view options to be used for JPG.
        /// </summary>
        public static ViewInfoOptions ForJpgView()
        {
            // Neither HTML nor single page. The JPG flag is what marks the target format.
            var retVal = new ViewInfoOptions(false, false);
            retVal.setIsForJpg(true);
            return retVal;
        }

        /// <summary>
        /// Create new instance of view options to be used for JPG.
        /// </summary>
        /// <param name="extractText">If <c>true</c>, all the text within the document is extracted and stored with the image.</param>
        public static ViewInfoOptions ForJpgView(bool extractText)
        {
            var retVal = new ViewInfoOptions(false, false) { ExtractText = extractText };
            retVal.setIsForJpg(true);
            return retVal;
        }

        /// <summary>
        /// Create new instance of view options to be used for PNG.
        /// </summary>
        public static ViewInfoOptions ForPngView()
        {
            var retVal = new ViewInfoOptions(false, false);
            retVal.setIsForPng(true);
            return retVal;
        }

        /// <summary>
        /// Create new instance of view options to be used for PNG.
        /// </summary>
        /// <param name="extractText">If <c>true</c>, all the text within the document is extracted and stored with the image.</param>
        public static ViewInfoOptions ForPngView(bool extractText)
        {
            var retVal = new ViewInfoOptions(false, false) { ExtractText = extractText };
            retVal.setIsForPng(true);
            return retVal;
        }

        /// <summary>
        /// Create new instance of view options to be used for PDF.
        /// </summary>
        public static ViewInfoOptions ForPdfView()
        {
            // Unlike the JPG and PNG variants, no format flag is set here.
            return new ViewInfoOptions(false, false);
        }

        /// <summary>
        /// Create new instance of view options to be used for HTML.
        /// </summary>
        public static ViewInfoOptions FromHtmlViewOptions(HtmlViewOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            // Only the constructor's copy applies. ExtractText and format flags are not touched
            // here.
            return new ViewInfoOptions(options);
        }

        /// <summary>
        /// Create new instance of view options to be used for PNG.
        /// </summary>
        public static ViewInfoOptions FromPngViewOptions(PngViewOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            // The constructor's own code does not copy ExtractText, so it is carried over here.
            var retVal = new ViewInfoOptions(options) { ExtractText = options.ExtractText };
            // The flag is set after copying, so the result is marked for PNG whatever the copied
            // base settings held.
            retVal.setIsForPng(true);

            return retVal;
        }

        /// <summary>
        /// Create new instance of view options to be used for JPG.
        /// </summary>
        public static ViewInfoOptions FromJpgViewOptions(JpgViewOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            // The same pattern as the PNG case applies, with the JPG flag set after copying.
            var retVal = new ViewInfoOptions(options) { ExtractText = options.ExtractText };
            retVal.setIsForJpg(true);
            return retVal;
        }

        /// <summary>
        /// Create new instance of view options to be used for PDF.
        /// </summary>
        public static ViewInfoOptions FromPdfViewOptions(PdfViewOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            return new ViewInfoOptions(options);
        }
    }
}
