using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search.SearchCriteria
{
    /// <summary>
    /// Criteria that selects all watermarks having image similar to the specified (the algorithm is based on generating small image previews, 32x32 size by default).
    /// </summary>
    [ComVisible(false)]
    public class ImageThumbnailSearchCriteria : ImageSearchCriteria
    {
        private ImageHash _dataHash;
        /// <summary>
        /// The setter keeps this at 8 or more. The reference hash is rebuilt after the size changes.
        /// </summary>
        private byte _thumbnailSize = 32;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageThumbnailSearchCriteria" /> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public ImageThumbnailSearchCriteria(string filePath) : base(filePath)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageThumbnailSearchCriteria" /> class.
        /// </summary>
        /// <param name="stream">The stream containing the image data.</param>
        public ImageThumbnailSearchCriteria(Stream stream) : base(stream)
        {
        }

        /// <summary>
        /// Gets or sets the size of the thumbnail in pixels.
        /// </summary>
        /// <value>
        /// The size of the thumbnail.
        /// </value>
        public byte ThumbnailSize { get => _thumbnailSize; set { ArgumentGuard2.RequireGreaterThanOrEqual(nameof(value), value, 8); _thumbnailSize = value; _dataHash = null; } }

        /// <summary>
        /// Built from the reference image on first use and kept until ThumbnailSize changes.
        /// </summary>
        private ImageHash GetHash()
        {
            if (_dataHash == null)
            {
                using (var searchedImage = OpenImage())
                {
                    _dataHash = new ImageHash(searchedImage.AsRasterImage(), ThumbnailSize);
                }
            }

            return _dataHash;
        }


        internal override bool MatchesImage(ImageContentPart image)
        {
            var hash = new ImageHash(image.AsRasterImage(), ThumbnailSize);
            // The comparison is strict, so a difference equal to MaxDifference does not match.
            // Each candidate hash uses the current ThumbnailSize.
            double difference = this.GetHash().MinimumDistance(hash);
            return difference < MaxDifference;
        }
    }
}
