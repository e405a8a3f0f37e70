namespace Aspose.PSD.FileFormats.Psd.Resources
{
    /// <summary>
    ///     Represents the thumbnail4 resource.
    /// </summary>
    public sealed class Thumbnail4Resource : ThumbnailResource
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="Thumbnail4Resource" /> class.
        /// </summary>
        public Thumbnail4Resource()
        {
            // Resource ID 1033 marks this as the thumbnail block that requires format version four
            // or later.
            ID = 1033;
        }

        /// <inheritdoc />
        public override int MinimalVersion => 4;
    }
}
