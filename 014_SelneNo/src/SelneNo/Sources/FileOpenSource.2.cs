namespace SelneNo.Sources
{
    using SelneNo.IO;

    /// <summary>
    /// Represents a file on a disk to be opened
    /// </summary>
    [Configuration(FormatKind.Standard)]
    public sealed class FileOpenSource : FileSource
    {
        private readonly string filePath;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileOpenSource"/> class.
        /// </summary>
        /// <param name="filePath">The path of the file to open.</param>
        [DefaultConstructor]
        public FileOpenSource(string filePath)
        {
            this.filePath = filePath;
        }

        /// <summary>
        /// Gets the file path.
        /// </summary>
        /// <value>The file path.</value>
        [Serialized]
        public string FilePath
        {
            get { return this.filePath; }
        }

        /// <summary>
        /// Gets a value indicating whether the file is temporal.
        /// </summary>
        public override bool IsTemporal
        {
            // An opened file belongs to the caller, so it is never marked for deletion.
            get { return false; }
        }

        /// <summary>
        /// Gets the file stream container.
        /// </summary>
        /// <returns></returns>
        public override StreamContainer GetStreamContainer()
        {
            // The file is opened and must already exist; the path is passed on unchecked.
            return FileStreamContainer.OpenFileStream(this.filePath);
        }
    }
}
