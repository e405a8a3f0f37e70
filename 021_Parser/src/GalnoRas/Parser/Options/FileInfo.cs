namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents a file info.
    /// </summary>
    public class FileInfo
    {
        private readonly FileType fileType;
        private readonly long fileSize;
        private readonly bool isEncrypted;

        /// <summary>
        /// Values are fixed at construction; this type holds a snapshot and does not read the file
        /// again.
        /// </summary>
        internal FileInfo(FileType fileType, long fileSize, bool isEncrypted)
        {
            this.fileType = fileType;
            // Size is stored as given, with no check that it is non-negative.
            this.fileSize = fileSize;
            this.isEncrypted = isEncrypted;
        }

        /// <summary>
        /// Gets the type of the file.
        /// </summary>
        public FileType FileType => this.fileType;

        /// <summary>
        /// Gets the file size, in bytes.
        /// </summary>
        public long Size => this.fileSize;

        /// <summary>
        /// Gets a value indicating whether file is encrypted.
        /// </summary>
        public bool IsEncrypted => this.isEncrypted;
    }
}
