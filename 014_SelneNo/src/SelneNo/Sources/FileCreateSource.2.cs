namespace SelneNo.Sources
{
    using SelneNo.IO;

    /// <summary>
    /// Represents a file to be created on the host machine
    /// </summary>
    [Configuration(FormatKind.Standard)]
    public sealed class FileCreateSource : FileSource
    {
        private readonly string filePath;
        /// <summary>
        /// Serialized through IsTemporal, so a restored source keeps the same delete-on-dispose
        /// behaviour.
        /// </summary>
        private readonly bool isTemporal;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileCreateSource"/> class.
        /// </summary>
        /// <param name="filePath">The path of the file to create.</param>
        public FileCreateSource(string filePath) : this(filePath, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileCreateSource"/> class.
        /// </summary>
        /// <param name="filePath">The path of the file to create.</param>
        /// <param name="isTemporal">if set to <c>true</c> the <paramref name="filePath"/> will be deleted on <see cref="StreamContainer"/> disposal .</param>
        [DefaultConstructor]
        public FileCreateSource(string filePath, bool isTemporal)
        {
            this.filePath = filePath;
            this.isTemporal = isTemporal;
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
        [Serialized]
        public override bool IsTemporal
        {
            get { return this.isTemporal; }
        }

        /// <summary>
        /// Gets the file stream container.
        /// </summary>
        /// <returns></returns>
        public override StreamContainer GetStreamContainer()
        {
            // With isTemporal true the created file is removed when the container is disposed, so
            // the data must be read before then.
            return FileStreamContainer.CreateFileStream(this.filePath, this.isTemporal);
        }
    }
}
