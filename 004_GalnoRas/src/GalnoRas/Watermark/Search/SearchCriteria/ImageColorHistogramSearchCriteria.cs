using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search.SearchCriteria
{
    /// <summary>
    /// Criteria that selects all watermarks having image similar to the specified (the algorithm is based on color histogram).
    /// </summary>
    [ComVisible(false)]
    public class ImageColorHistogramSearchCriteria : ImageSearchCriteria
    {
        private ColorHistogram _dataHistogram;
        /// <summary>
        /// The BinsCount setter keeps this at 3 or more. Setting it discards the reference histogram,
        /// so that it is rebuilt with the same value as the candidate histograms.
        /// </summary>
        private byte _binsCount = 10;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageColorHistogramSearchCriteria" /> class.
        /// </summary>
        /// <param name="filePath">The file path of the image.</param>
        public ImageColorHistogramSearchCriteria(string filePath) : base(filePath)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageColorHistogramSearchCriteria" /> class.
        /// </summary>
        /// <param name="stream">Stream containing the image data.</param>
        public ImageColorHistogramSearchCriteria(Stream stream) : base(stream)
        {
        }

        /// <summary>
        /// Gets or sets the bins count.
        /// </summary>
        /// <value>
        /// The bins count.
        /// </value>
        public byte BinsCount { get => _binsCount; set { ArgumentGuard2.RequireGreaterThanOrEqual(nameof(value), value, 3); _binsCount = value; _dataHistogram = null; } }

        /// <summary>
        /// Built from the reference image on first use and kept until BinsCount changes. The opened
        /// image is disposed straight after.
        /// </summary>
        private ColorHistogram GetHistogram()
        {
            if (_dataHistogram == null)
            {
                using (var searchedImage = OpenImage())
                {
                    _dataHistogram = new ColorHistogram(searchedImage.AsRasterImage(), _binsCount);
                }
            }

            return _dataHistogram;
        }

        internal override bool MatchesImage(ImageContentPart image)
        {
            var histogram = new ColorHistogram(image.AsRasterImage(), _binsCount);
            // Turns similarity into a difference. For example, a similarity of 0.85 gives 0.15,
            // which passes the default limit of 0.2. The comparison is strict.
            double correlation = 1 - GetHistogram().Similarity(histogram);
            return correlation < MaxDifference;
        }
    }
}
