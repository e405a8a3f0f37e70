using GalnoRas.Parser.Templates;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents configuration options to generate page preview image.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class PagePreviewOptions
    {
        /// <summary>
        /// Default DPI.
        /// </summary>
        public const int DEFAULT_DPI = 72;

        /// <summary>   
        /// Initializes a new instance of the <see cref="PagePreviewOptions"/> class.
        /// </summary>
        /// <param name="format">Preview  image format.</param>
        /// <param name="dpi">Generated image resolution in DPI</param>
        public PagePreviewOptions(PagePreviewFormat format, int dpi)
        {
            // DEFAULT_DPI is not applied automatically. Dpi holds whatever is passed, including
            // zero or negative values.
            Format = format;
            Dpi = dpi;
        }

        /// <summary>
        /// Gets the preview image format.
        /// </summary>
        public PagePreviewFormat Format { get; }

        /// <summary>
        /// Gets the generated image resolution in DPI.
        /// </summary>
        public int Dpi { get; }
    }
}
