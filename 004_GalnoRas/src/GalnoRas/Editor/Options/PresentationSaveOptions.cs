namespace GalnoRas.Editor.Options
{
    using GalnoRas.Editor.Formats;

    /// <summary>
    /// SlideNumber and InsertAsNewSlide default to 0 and false, and this class does not validate
    /// them.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class PresentationSaveOptions : ISaveOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PresentationSaveOptions"/> class.
        /// </summary>
        public PresentationSaveOptions()
        {
            // Sets Pptx explicitly. Without this line OutputFormat would hold the enum's zero
            // value.
            this.OutputFormat = PresentationFormats.Pptx;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PresentationSaveOptions"/> class.
        /// </summary>
        public PresentationSaveOptions(PresentationFormats outputFormat)
        {
            // Stores the format as given, with no check here against the source presentation's
            // format.
            this.OutputFormat = outputFormat;
        }

        /// <summary>
        /// Gets or sets a password to be used in the attempts to encrypt an output file.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the slide number.
        /// </summary>
        public int SlideNumber { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether inserte slide as 
        /// New slide or override.
        /// </summary>
        public bool InsertAsNewSlide { get; set; }

        /// <summary>
        /// Gets or sets the document output format.
        /// </summary>
        public PresentationFormats OutputFormat { get; set; }
    }
}
