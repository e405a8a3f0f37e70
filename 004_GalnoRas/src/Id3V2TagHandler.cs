#pragma warning disable CS1591

using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Formats.Audio;

    /// <summary>
    /// ID3V2 metadata package holder associated with <see cref="T:GalnoRas.Metadata.Formats.Audio.ID3V2Tag" />.
    /// </summary>
    internal sealed class Id3V2TagHandler : PackageHolder<ID3V2Tag>
    {
        private readonly IId3Source id3Source;

        /// <summary>
        /// Initializes a new instance of the <see cref="Id3V2TagHandler" /> class.
        /// </summary>
        /// <param name="source">The source of the ID3 tag.</param>
        public Id3V2TagHandler(IId3Source source) : base(MetadataType.ID3V2, source)
        {
            // The same source goes to the base and is kept here for the ID3-specific calls below.
            id3Source = source;
        }

        /// <summary>
        /// Creates a new empty tag.
        /// </summary>
        /// <returns>ID3 tag.</returns>
        protected override ID3V2Tag CreateDefaultPackage()
        {
            return new ID3V2Tag();
        }

        /// <summary>
        /// Checks whether the source has an ID3 tag.
        /// </summary>
        /// <returns><c>True</c> if document has metadata tag.</returns>
        protected override bool CanLoadPackage()
        {
            return id3Source.GetHasId3();
        }

        /// <summary>
        /// Loads the tag from the source.
        /// </summary>
        /// <returns>ID3 tag.</returns>
        protected override ID3V2Tag __n5f5dd8b6e62dcf16abcc0d66()
        {
            // The cast throws InvalidCastException if the source returns a tag of another type.
            return (ID3V2Tag)id3Source.GetId3Tag();
        }

        /// <summary>
        /// Clears the tag of the source.
        /// </summary>
        protected override void ApplyPackageChanges()
        {
            // Applying changes only calls Clear on the source; no package is passed to it.
            id3Source.Clear();
        }

        /// <summary>
        /// Validates the tag against the source.
        /// </summary>
        /// <param name="package">ID3 tag.</param>
        protected override void UpdatePackage(ID3V2Tag package)
        {
            ValidationResult2 result = id3Source.__n3d659493eb4732d7edaceb0b(package);
            // A failed check throws MetadataValidationException carrying the errors the source
            // reported.
            if (!result.IsValid())
            {
                throw new MetadataValidationException(result.GetErrors());
            }
        }
    }
