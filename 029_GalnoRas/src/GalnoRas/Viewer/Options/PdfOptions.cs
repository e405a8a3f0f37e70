/*
 * Holds PDF rendering settings as public auto-properties; the constructor starts ImageQuality at
 * Low and FixedLayout at true, and all other booleans start false.
 */
namespace GalnoRas.Viewer.Options
{
    public class PdfOptions
    {
        private bool _flagX;

        public PdfOptions()
        {
            this.ImageQuality = ImageQuality.Low;
            FixedLayout = true;
        }
        public bool DisableCharsGrouping { get; set; }
        public bool EnableLayeredRendering { get; set; }

        public bool EnableFontHinting { get; set; }

        public bool RenderOriginalPageSize { get; set; }

        public ImageQuality ImageQuality { get; set; }

        public bool RenderTextAsImage { get; set; }

        public bool FixedLayout { get; set; }

        public bool WrapImagesInSvg { get; set; }

        public bool DisableFontLicenseVerifications { get; set; }

        public bool DisableCopyProtection { get; set; }

        /// <summary>
        /// _flagX has no public property; it is read and written only through this internal pair
        /// and defaults to false.
        /// </summary>
        internal bool GetFlagX()
        {
            return this._flagX;
        }

        internal void SetFlagX(bool value)
        {
            this._flagX = value;
        }
    }
}
