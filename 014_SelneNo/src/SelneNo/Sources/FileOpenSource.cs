using System.IO;
using Newtonsoft.Json;

namespace SelneNo.Sources
{
    /// <summary>
    /// Represents file source for opening file.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class FileOpenSource : FileSource
    {
        /// <summary>
        /// Kept as given and written through FilePath; the JsonConstructor parameter name matches
        /// that property, so the path is restored on load.
        /// </summary>
        private readonly string filePath;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileOpenSource"/> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        [JsonConstructor]
        public FileOpenSource(string filePath)
        {
            this.filePath = filePath;
        }
        /// <summary>
        /// Gets the file path.
        /// </summary>
        [JsonProperty]
        public string FilePath
        {
            get { return this.filePath; }
        }
        /// <summary>
        /// Gets a value indicating whether the source is temporal.
        /// </summary>
        /// <value>
        ///   Always <c>false</c> for an opened file.
        /// </value>
        public override bool IsTemporal
        {
            get { return false; }
        }
        /// <summary>
        /// Gets the stream container which provides the <see cref="T:System.IO.Stream" /> for image operations.
        /// </summary>
        /// <returns>
        /// The <see cref="T:SelneNo.Sources.StreamContainer" /> which provides the <see cref="T:System.IO.Stream" />
        /// for image operations.
        /// </returns>
        public override StreamContainer GetStreamContainer()
        {
            // The file is opened only here, on each call, so a missing or invalid path fails at
            // this point rather than at construction.
            return FileStreamContainer.OpenFileStream(this.filePath);
        }
    }
}
