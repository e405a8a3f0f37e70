namespace GalnoRas.Redaction.Configuration
{
    using System.Collections.Generic;

    /// <summary>
    /// RedactorConfiguration stores the information that is required for redaction to load correct Document class for a specific file type.
    /// This information may need to be adjusted in order to work with additional operations specific to your custom file types.
    /// </summary>
    public class RedactorConfiguration
    {
        // contains static instance of the configuration
        private static RedactorConfiguration configuration;

        /// <summary>
        /// Initializes a new instance of the <see cref="RedactorConfiguration" /> class.
        /// </summary>
        internal RedactorConfiguration()
        {
            // The list is created here because the property setter is private; the initializer in
            // GetInstance adds to this list rather than replacing it.
            this.AvailableFormats = new List<DocumentFormatConfiguration>();
        }

        /// <summary>
        /// Gets the available formats.
        /// </summary>
        public List<DocumentFormatConfiguration> AvailableFormats { get; private set; }

        /// <summary>
        /// Finds the format configuration by extension.
        /// </summary>
        /// <param name="fileExtension">The file extension.</param>
        /// <returns>The configuration of available format</returns>
        public DocumentFormatConfiguration FindFormat(string fileExtension)
        {
            // Null is returned when no format supports the extension.
            DocumentFormatConfiguration fitem = null;
            foreach (var item in this.AvailableFormats)
            {
                // The first match in list order wins, so if two entries share an extension, the
                // earlier entry decides the document type.
                if (item.SupportsExtension(fileExtension))
                {
                    fitem = item;
                    break;
                }
            }

            return fitem;
        }

        /// <summary>
        /// Gets the current single configuration instance.
        /// </summary>
        /// <returns>The singleton of this class.</returns>
        public static RedactorConfiguration GetInstance()
        {
            // The instance is built on the first call and reused afterwards, so any change to
            // AvailableFormats affects every later lookup.
            if (configuration == null)
            {
                configuration = new RedactorConfiguration()
                {
                    AvailableFormats =
                    {
                        new DocumentFormatConfiguration()
                        {
                            // Filters keep the leading dot, so lookups must pass ".pdf" rather
                            // than "pdf".
                            ExtensionFilter = ".pdf",
                            DocumentType = typeof(global::PdfRedactor)
                        },
                        new DocumentFormatConfiguration()
                        {
                            ExtensionFilter = ".odp,.pptx,.ppt,.pptm,.pps,.ppsm,.ppsx",
                            DocumentType = typeof(global::PresentationRedactor)
                        },
                        new DocumentFormatConfiguration()
                        {
                            ExtensionFilter = ".docx,.doc,.odt,.rtf",
                            DocumentType = typeof(global::WordDocumentFormat)
                        },
                        new DocumentFormatConfiguration()
                        {
                            ExtensionFilter = ".html,.htm,.md",
                            DocumentType = typeof(global::MarkupDocumentFormat)
                        },
                        new DocumentFormatConfiguration()
                        {
                            ExtensionFilter = ".xlsx,.xlsm,.xls,.xlsb,.ods,.csv,.tab",
                            DocumentType = typeof(global::SpreadsheetRedactor)
                        },
                        new DocumentFormatConfiguration()
                        {
                            ExtensionFilter = ".txt,.log",
                            DocumentType = typeof(global::TextRedactionDocument)
                        },
                        new DocumentFormatConfiguration()
                        {
                            ExtensionFilter = ".jpg,.jpeg,.bmp,.png,.gif,.tiff,.tif,.webp,.djvu",
                            DocumentType = typeof(global::ImageDocument2)
                        }
                    }
                };
            }

            // Every call returns the same instance.
            return configuration;
        }
    }
}
