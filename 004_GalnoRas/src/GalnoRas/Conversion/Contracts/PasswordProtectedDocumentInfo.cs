using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Represents the class for getting password protected document info.
    /// </summary>
    /// <seealso cref="GalnoRas.Conversion.Contracts.DocumentInfo" />
    public class PasswordProtectedDocumentInfo : DocumentInfo
    {
        /// <summary>
        /// This type carries only the file type and size, and IsPasswordProtected is always true
        /// for it.
        /// </summary>
        internal PasswordProtectedDocumentInfo(FileType fileType, long size)
            : base(fileType, size)
        {
        }

        /// <summary>
        /// Gets a value indicating whether this instance is password protected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is password protected; otherwise, <c>false</c>.
        /// </value>
        public bool IsPasswordProtected { get; } = true;
    }
}
