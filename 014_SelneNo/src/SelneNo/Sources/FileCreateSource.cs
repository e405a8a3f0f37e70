#if !LINUX
using Newtonsoft.Json;
#endif
namespace SelneNo.Sources
{
    /// <summary>
    /// FileCreateSource
    /// </summary>
    /// <seealso cref="SelneNo.Sources.FileSource" />
    #if !LINUX
    [JsonObject(MemberSerialization.OptIn)]
    #endif
    public sealed class FileCreateSource : FileSource
    {
        /// <summary>
        /// The file path.
        /// </summary>
        private readonly string filePath;

        /// <summary>
        /// The temporal flag.
        /// </summary>
        private readonly bool isTemporal;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileCreateSource"/> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="isTemporal">if set to <see langword="true"/> [is temporal].</param>
#if !LINUX
        [JsonConstructor]
#endif
        public FileCreateSource(string filePath, bool isTemporal)
        {
            this.filePath = filePath;
            this.isTemporal = isTemporal;
        }

        /// <summary>
        /// Gets the file path.
        /// </summary>
        /// <value>
        /// The file path.
        /// </value>
#if !LINUX
        [JsonProperty]
#endif
        public string FilePath
        {
            get { return this.filePath; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is temporal.
        /// </summary>
        /// <value>
        ///   <see langword="true"/> if this instance is temporal; otherwise, <see langword="false"/>.
        /// </value>
#if !LINUX
        [JsonProperty]
#endif
        public override bool IsTemporal
        {
            get { return this.isTemporal; }
        }

        /// <summary>
        /// Gets the stream container.
        /// </summary>
        /// <returns></returns>
        public override StreamContainer GetStreamContainer()
        {
            return FileStreamContainer.CreateFileStream(this.filePath, this.isTemporal);
        }
    }
}
