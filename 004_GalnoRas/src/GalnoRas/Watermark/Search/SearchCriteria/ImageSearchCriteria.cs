/*
 * Decides whether a possible watermark's image resembles a reference image, read either from a
 * stream slice or from a file path. Matches turns away watermarks with no image, or whose bytes
 * give no raster image. It then passes the decoded candidate to the subclass's MatchesImage and
 * records the verdict in one of two lists, so a repeated image is answered without decoding it
 * again. Subclasses open the reference through OpenImage, and MaxDifference is the threshold they
 * compare against (0.2 unless set).
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using GalnoRas.Watermark.Contents.Image;

namespace GalnoRas.Watermark.Search.SearchCriteria
{
    /// <summary>
    /// Base class for criterias that select watermarks having image.
    /// </summary>
    [ComVisible(false)]
    public abstract class ImageSearchCriteria : SearchCriteria
    {
        /// <summary>
        /// Read by OpenImage only when _reference is null.
        /// </summary>
        private readonly string _path;
        private double _maxDifference;
        /// <summary>
        /// When set, it takes precedence over _path, and it is rewound before each read.
        /// </summary>
        private readonly StreamSlice _reference;
        /// <summary>
        /// Verdict caches are searched with List.Contains, so a lookup is linear in the number of
        /// images seen and depends on how WatermarkableImage defines equality.
        /// </summary>
        private List<WatermarkableImage> _matchedImages = new List<WatermarkableImage>();
        private List<WatermarkableImage> _unmatchedImages = new List<WatermarkableImage>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageSearchCriteria" /> class.
        /// </summary>
        /// <param name="filePath">The file path of the image.</param>
        protected ImageSearchCriteria(string filePath)
        {
            ArgumentGuard2.RequireNotNullOrEmpty(nameof(filePath), filePath);
            _path = filePath;
            this.SetDefaults();
        }

        /// <summary>
        /// Gets or sets the maximum difference.
        /// </summary>
        /// <value>
        /// The maximum difference.
        /// </value>
        public double MaxDifference { get => _maxDifference; set { ArgumentGuard2.RequireInRange(nameof(value), value, 0D, 1D); _maxDifference = value; } }

        internal override bool Matches(PossibleWatermark possibleWatermark)
        {
            if (possibleWatermark.GetWatermarkableImage() == null)
            {
                return false;
            }

            // A cached verdict skips both decoding and MatchesImage, and the matched list is
            // checked first.
            if (_matchedImages.Contains(possibleWatermark.GetWatermarkableImage()))
            {
                return true;
            }
            else if (_unmatchedImages.Contains(possibleWatermark.GetWatermarkableImage()))
            {
                return false;
            }

            using (var image = new ImageContentPart(possibleWatermark.GetWatermarkableImage().GetBytes()))
            {
                // Undecodable bytes give false without being cached, so they are decoded again on
                // every call.
                if (image.AsRasterImage() == null)
                {
                    return false;
                }

                // The verdict is stored before the using block disposes the decoded candidate.
                if (this.MatchesImage(image))
                {
                    _matchedImages.Add(possibleWatermark.GetWatermarkableImage());
                    return true;
                }
                else
                {
                    _unmatchedImages.Add(possibleWatermark.GetWatermarkableImage());
                }
            }

            return false;
        }

        internal abstract bool MatchesImage(ImageContentPart image);
        internal ImageContentPart OpenImage()
        {
            ImageContentPart result;
            if (_reference != null)
            {
                // Rewinding lets repeated opens start from the first byte, even if an earlier read
                // moved the position.
                _reference.SeekToStart();
                result = new ImageContentPart(_reference.GetBaseStream());
            }
            else
            {
                result = new ImageContentPart(this._path);
            }

            // The part is disposed before the throw, so a failed open leaves nothing for the
            // caller to release.
            if (result.AsRasterImage() == null)
            {
                result.Dispose();
                throw new InvalidOperationException("Unsupported image format.");
            }

            return result;
        }

        internal override void Accept(ISearchCriteriaVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Changing MaxDifference or a subclass setting does not clear these caches, so call this
        /// when earlier verdicts no longer apply.
        /// </summary>
        internal void ResetCaches()
        {
            _matchedImages = new List<WatermarkableImage>();
            _unmatchedImages = new List<WatermarkableImage>();
        }

        private void SetDefaults()
        {
            _maxDifference = 0.2;
        }
    }
}
