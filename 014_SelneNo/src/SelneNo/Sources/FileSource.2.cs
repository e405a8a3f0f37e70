namespace SelneNo.Sources
{
    using SelneNo.IO;

    /// <summary>
    /// Defines the source to create/access <see cref="StreamContainer"/> from disk.
    /// </summary>
    /// <seealso cref="SelneNo.Source" />
    public abstract class FileSource : Source
    {
        /// <summary>
        /// Gets a value indicating whether [the file is temporal].
        /// </summary>
        public abstract bool IsTemporal { get; }
    }
}
