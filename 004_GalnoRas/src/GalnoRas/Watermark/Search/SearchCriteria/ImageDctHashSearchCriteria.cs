using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Search.SearchCriteria
{
    /// <summary>
    /// Criteria that selects all watermarks having image similar to the specified (the algorithm is based on DCT hash).
    /// </summary>
    [ComVisible(false)]
    public class ImageDctHashSearchCriteria : ImageSearchCriteria
    {
        private PerceptualHash _dctHash;

        /// <summary>
        /// Computed once from the reference image and reused for every candidate.
        /// </summary>
        private PerceptualHash GetDctHash()
        {
            if (_dctHash == null)
            {
                using (var searchedImage = OpenImage())
                {
                    _dctHash = new PerceptualHash(searchedImage.AsRasterImage());
                }
            }
            return _dctHash;
        }

        internal override bool MatchesImage(ImageContentPart image)
        {
            var dctHash = new PerceptualHash(image.AsRasterImage());
            double difference = this.GetDctHash().HammingDistance(dctHash);
            // This check is inclusive, unlike the histogram and thumbnail criteria, so a
            // difference exactly equal to MaxDifference still matches.
            return difference <= MaxDifference;
        }
    }
}
