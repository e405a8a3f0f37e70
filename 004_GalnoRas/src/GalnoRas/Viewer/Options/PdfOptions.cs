using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// PDF options defines specific options for PDF viewing
    /// </summary>
    [ComVisible(false)]
    public class PdfOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfOptions"/> class
        /// </summary>
        public PdfOptions()
        {
            // ImageQuality.Low resolves to the enum type even though the property has the same
            // name, so this sets the property to the enum's Low member. Low quality stays the
            // rendering default until a caller changes it.
            ImageQuality = ImageQuality.Low;
            // This is true by default, which gives the exact page presentation. Callers who want
            // scrolling output must set it false. All other bool options here start false.
            FixedLayout = true;
        }
        /// <summary>
        /// Disables group of chars to words during file view or conversation. Apply this option if the issue with text selection is detected.
        /// </summary>
        public bool DisableCharsGrouping { get; set; }
        /// <summary>
        /// Enables layered rendering of PDF document.
        /// </summary>
        public bool EnableLayeredRendering { get; set; }
        /// <summary>
        /// Enables font hinting, if outline fonts could be displayed incorrectly.
        /// </summary>
        public bool EnableFontHinting { get; set; }
        /// <summary>
        /// Renders original PDF page size
        /// </summary>
        public bool RenderOriginalPageSize { get; set; }
        /// <summary>
        /// Specifies image quality for PDF conversion.
        /// </summary>
        public ImageQuality ImageQuality { get; set; }
        /// <summary>
        /// Renders text as images
        /// </summary>
        public bool RenderTextAsImage { get; set; }
        /// <summary>
        /// To get the exact presentation of pdf file, set FixedLayout = true, set to FixedLayout = false for scrolling. True by default.
        /// </summary>
        public bool FixedLayout { get; set; }
        /// <summary>
        /// Wraps images in SVG with 'image' tag for PDF conversion.
        /// </summary>
        public bool WrapImagesInSvg { get; set; }
        /// <summary>
        /// Disables verification of the licensing status of the fonts.
        /// </summary>
        public bool DisableFontLicenseVerifications { get; set; }
        /// <summary>
        /// Disables copy protection, that allows extracting text from converted html document. Copy protection can be applied with security options.
        /// </summary>
        /// <value>
        /// <c>true</c> if copy protection should be disabled; otherwise, <c>false</c>.
        /// </value>
        public bool DisableCopyProtection { get; set; }
        /// <summary>
        /// PDF links in export results will be padded and size of the links will be increased.
        /// </summary>
        public bool FixLinkIssue { get; set; }
    }
}
