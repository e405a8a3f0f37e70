/*
 * Carries the output of one template generation: the template markup text, the page bitmaps, an
 * error code with its message, the warnings, and internal raw text plus the layout document. Each
 * public save method first runs SaveCheck, which throws RuntimeExceptionOMR when ErrorCode is
 * nonzero. It then writes the .omrml text and finishes with PNG pages, a PDF built from the
 * bitmaps, or an interactive PDF built from the layout.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Aspose.OMR.Generation
{
    /// <summary>
    /// Generation result, containing Template (omrml) and TemplateImage (png)
    /// </summary>
    public class GenerationResult
    {
        /// <summary>
        /// The save paths shown here never read this single image; they use
        /// MultipageTemplateImages.
        /// </summary>
        private Bitmap _templateImage;

        /// <summary>
        /// The constructor sets this to null, so it must be assigned before SaveImages, WritePdf or
        /// MemoryGenerationResult iterate it, or those calls throw.
        /// </summary>
        public List<Bitmap> MultipageTemplateImages;

        private string _template;

        private int _errorCode;

        private string _errorMessage;

        private List<string> _warnings;
        /// <summary>
        /// Kept apart from Warnings and reached only through GetWarningSequence and
        /// SetWarningSequence.
        /// </summary>
        private IEnumerable<string> _warningSequence;

        internal string rawTemplate;

        internal string rawLayout;

        internal string rawSource;

        /// <summary>
        /// Read only by WriteInteractivePdf, which hands it to PdfBuilder.
        /// </summary>
        internal TemplateDocument layout;

        internal GenerationResult()
        {
            // Zero means success, so a fresh result passes SaveCheck.
            ErrorCode = 0;
            ErrorMessage = string.Empty;
            Template = string.Empty;
            MultipageTemplateImages = null;
            Warnings = new List<string>();
        }

        /// <summary>
        /// Output template image
        /// </summary>
        public Bitmap TemplateImage
        {
            get { return _templateImage; }
            set { _templateImage = value; }
        }

        /// <summary>
        /// Output template xml string
        /// </summary>
        public string Template
        {
            get { return _template; }
            set { _template = value; }
        }

        /// <summary>
        /// Indicates generation error.
        /// </summary>
        /// 0 - no error
        public int ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// Miscellaneous error message.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }

        /// <summary>
        /// Generation warnings.
        /// E.g. Long words detected.
        /// </summary>
        public List<string> Warnings
        {
            get { return _warnings; }
            set { _warnings = value; }
        }

        internal IEnumerable<string> GetWarningSequence()
        {
            return _warningSequence;
        }
        
        internal void SetWarningSequence(IEnumerable<string> sequence)
        {
            _warningSequence = sequence;
        }

        public void Save(string folder, string name)
        {
            SaveCheck();
            // For folder "out" and name "form" this writes out/form.omrml, replacing any existing
            // file.
            File.WriteAllText(Path.Combine(folder, name + ".omrml"), Template);
            SaveImages(folder, name);
        }

        public void SaveAsPdf(string folder, string name)
        {
            SaveCheck();
            File.WriteAllText(Path.Combine(folder, name + ".omrml"), Template);
            WritePdf(folder, name);
        }
        
        public void SaveAsInteractivePdf(string folder, string name)
        {
            SaveCheck();
            File.WriteAllText(Path.Combine(folder, name + ".omrml"), Template);
            WriteInteractivePdf(folder, name);
        }

        internal void SaveImages(string folder, string name)
        {
            // With two or more pages, each file name gets the bitmap's Tag appended, so a Tag of
            // "2" gives form2.png; a null Tag appends nothing.
            for (int i = 0; i < MultipageTemplateImages.Count; i++)
            {
                if (MultipageTemplateImages.Count > 1)
                {
                    MultipageTemplateImages[i].Save(Path.Combine(folder, name + MultipageTemplateImages[i].Tag?.ToString() + ".png"), ImageFormat.Png);
                }
                else
                {
                    // A single page is always saved as name.png, whatever its Tag.
                    MultipageTemplateImages[i].Save(Path.Combine(folder, name + ".png"), ImageFormat.Png);
                }
            }
        }

        internal void WriteInteractivePdf(string folder, string name)
        {
            SaveCheck();
            // Builds the pages from the layout document rather than from the rendered bitmaps.
            var pdfBuilder = new PdfBuilder(this);
            var document = pdfBuilder.CreateMultipagePdf(layout);
            document.Save(Path.Combine(folder, name + ".pdf"));
        }
        
        internal void WritePdf(string folder, string name)
        {
            SaveCheck();
            // Each bitmap in MultipageTemplateImages becomes PDF content, so this output holds
            // only raster pages.
            var doc = PdfConverter.CreatePdfFromBitmaps(MultipageTemplateImages);
            doc.Save(Path.Combine(folder, name + ".pdf"));
        }

        void SaveCheck()
        {
            // Runs before any file is written, so a failed generation leaves the folder untouched.
            if (ErrorCode != 0)
            {
                throw new Exceptions.RuntimeExceptionOMR(ErrorMessage);
            }
        }
    }
}
