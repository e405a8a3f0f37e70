using System;

namespace GalnoRas.Viewer.Results
{
    /// <summary>
    /// File information.
    /// </summary>
    [Serializable]
    public class FileInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileInfo"/> class.
        /// </summary>
        public FileInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileInfo"/> class.
        /// </summary>
        /// <param name="fileType">Type of the file.</param>
        public FileInfo(FileType fileType)
        {
            // This overload needs a file type. The parameterless constructor leaves FileType null
            // and Encrypted false.
            if (fileType == null)
            {
                throw new ArgumentNullException(nameof(fileType));
            }

            FileType = fileType;
        }

        /// <summary>
        /// Gets or sets the type of the file.
        /// </summary>
        /// <value>The type of the file.</value>
        public FileType FileType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the document is encrypted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if encrypted; otherwise, <c>false</c>.
        /// </value>
        public bool Encrypted { get; set; }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Encrypted prints as yes or no, e.g. "FileType: 'DOCX', Document encrypted: no". A
            // null FileType prints as empty quotes.
            return $"FileType: '{FileType}', Document encrypted: {(Encrypted ? "yes" : "no")}";
        }
    }
}
