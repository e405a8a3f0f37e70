using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Editor.Formats;

namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// Save options for converting documents to eBooks, like EPUB
    /// </summary>
    [ComVisible(false)]
    public sealed class EbookSaveOptions : ISaveOptions
    {
        /// <summary>
        /// The default of 2 is set directly and bypasses the clamping setter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private int splitHeadingLevel = 2;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private bool exportDocumentProperties;

        /// <summary>
        /// The parameterless constructor picks Epub. Neither the constructor nor the setter checks
        /// the value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private EBookFormats outputFormat;
        
        /// <summary>
        /// Initializes a new, default instance of the <see cref="EbookSaveOptions"/> class with <see cref="EBookFormats.Epub"/> as the output eBook format
        /// </summary>
        public EbookSaveOptions() => this.outputFormat = EBookFormats.Epub;
        
        /// <summary>
        /// Initializes a new, default instance of the <see cref="EbookSaveOptions"/> class
        /// </summary>
        /// <param name="outputFormat">The output eBook format</param>
        public EbookSaveOptions(EBookFormats outputFormat) => this.outputFormat = outputFormat;
        
        /// <summary>
        /// Gets or sets a heading level that eBook document will get split to some pages
        /// </summary>
        public int SplitHeadingLevel 
        {
            get => this.splitHeadingLevel;
            set
            {
                // Values outside the range are clamped, not rejected: -3 becomes 0, 12 becomes 9,
                // and 4 stays 4.
                if (value <= 0)
                    this.splitHeadingLevel = 0;
                else if (value >= 9)
                    this.splitHeadingLevel = 9;
                else
                    this.splitHeadingLevel = value;
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether to export built-in and custom document properties to be written to an output E-Book
        /// </summary>
        public bool ExportDocumentProperties
        {
            get => this.exportDocumentProperties;
            set => this.exportDocumentProperties = value;
        }

        /// <summary>
        /// Gets or sets the format (type) of the eBook to be generated, e.g. EPUB or MOBI
        /// </summary>
        public EBookFormats OutputFormat
        {
            get => this.outputFormat;
            set => this.outputFormat = value;
        }
    }
}
