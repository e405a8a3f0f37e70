namespace GalnoRas.Redaction.Configuration
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// DocumentFormatConfiguration contains a configuration for specific file extension.
    /// This is necessary to create a Document class for a specific type.
    /// </summary>
    public class DocumentFormatConfiguration
    {
        public DocumentFormatConfiguration()
        {
            // Starts empty so options can be added without a null check.
            this.InitializationData = new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets or sets the extension filter.
        /// </summary>
        public string ExtensionFilter { get; set; }

        /// <summary>
        /// Gets or sets the target document class.
        /// </summary>
        public Type DocumentType { get; set; }
        /// <summary>
        /// Gets or sets any options necessary for the document class.
        /// </summary>
        public Dictionary<string, string> InitializationData { get; set; }

        /// <summary>
        /// Returns true if the specific extension is supported by this document class.
        /// </summary>
        public bool SupportsExtension(string fileExtension)
        {
            // A null or empty filter supports no extension.
            if (!string.IsNullOrEmpty(this.ExtensionFilter))
            {
                // Entries are compared exactly as written, so the filter must hold no spaces
                // around commas and each entry needs the leading dot.
                foreach (var extension in this.ExtensionFilter.Split(','))
                {
                    // Case-insensitive, so ".PDF" matches ".pdf"; a null extension matches
                    // nothing.
                    if (string.Compare(fileExtension, extension, true) == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
