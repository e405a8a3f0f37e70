using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Spreadsheet
{
    /// <summary>
    /// Represents spreadsheet preview options.
    /// </summary>
    [ComVisible(false)]
    public class SpreadsheetPreviewOptions : PreviewOptions
    {
        /// <summary>
        /// Gets or sets resolution of preview image file.
        /// </summary>
        public int Resolution { get; set; }

        /// <summary>
        /// Gets or sets a value determining whether only 
        /// the explicitly defined area of the worksheet should
        /// be rendered.
        /// </summary>
        public bool OnlyDataArea { get; set; }

        /// <summary>
        /// As a const, this value is copied into the assemblies that use it. Changing it affects
        /// callers only after they are recompiled.
        /// </summary>
        public const int DefaultResolution = 96;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpreadsheetPreviewOptions" /> class.
        /// </summary>
        public SpreadsheetPreviewOptions (CreatePageStream createPageStream, ReleasePageStream releasePageStream)
            : base (createPageStream, releasePageStream)
        {
            // This is the only constructor, so every instance starts at 96 unless Resolution is
            // set afterwards.
            this.Resolution = DefaultResolution;
        }
    }

}
