using System;
using GalnoRas.Merger.Domain.Common;

namespace GalnoRas.Merger.Domain.Options
{
    /// <summary>
    /// Represents options to control saving of merged document.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SaveOptions : ISaveOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SaveOptions"/> class.
        /// </summary>
        /// <param name="fileType">Type of the file.</param>
        public SaveOptions(FileType fileType)
        {
            // The file type is stored as given, with no null check or validation. Type has no
            // setter, so the value never changes afterwards.
            Initialize(fileType);
        }

        /// <summary>
        /// Gets the document type.
        /// </summary>
        /// <value>
        /// The type of the document.
        /// </value>
       [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private FileType type;
        public FileType Type
        {
            get
            {
                return this.type;
            }
        }

        private void Initialize(FileType value)
        {
            this.type = value;
        }
    }
}
