using System;
using System.Collections.Generic;

/// <summary>
/// Resamples raster images using filter weights.
/// </summary>
internal sealed partial class ImageResizer
{

    /// <summary>
    /// Uses the full requested size as the output window with no offset.
    /// </summary>
    public static bool Resample(Bitmap3 source, ResampleMode mode, int newWidth, int newHeight, out Bitmap3 resizedImageData)
    {
        var options = new BoundsValue
        {
            Width = newWidth,
            Height = newHeight
        };

        if (Resample(source, mode, newWidth, newHeight, options, out resizedImageData))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Resamples a raster image to the given size.
    /// </summary>
    /// <param name="source">The image to be resampled.</param>
    /// <param name="mode">The resampling mode.</param>
    /// <param name="newWidth">The width of the resulting image in pixels.</param>
    /// <param name="newHeight">The height of the resulting image in pixels.</param>
    /// <param name="options"> The raster options.</param>
    /// <param name="resizedImageData">The resampled image.</param>
    /// <returns>True if the image was successfully resampled.</returns>
    public static bool Resample(
        Bitmap3 source, ResampleMode mode, int newWidth, int newHeight, BoundsValue options, out Bitmap3 resizedImageData)
    {
        // Empty source or target sizes produce no image rather than an exception.
        if (((GraphicsCommandBase)source).OriginX() < 1 || ((GraphicsCommandBase)source).OriginY() < 1 || newWidth < 1 || newHeight < 1)
        {
            resizedImageData = null;
            return false;
        }

        try
        {
            // create the result buffer and the filter data
            resizedImageData = new Bitmap3(options.Width, options.Height, PixelFormat3.Argb32);
            // The filter is always Mitchell here, whatever mode was passed in.
            var weights = new WeightBuilder(ResampleMode.Mitchell, ((GraphicsCommandBase)source).OriginX(), ((GraphicsCommandBase)source).OriginY(), newWidth, newHeight, options);

            // apply filter and resizing
            PixelConverter3.ConvertImage(source, weights.HorizontalWeights(), weights.VerticalWeights(), resizedImageData);
            return true;
        }
        catch
        {
            resizedImageData = null;
            return false;
        }
    }

    /// <summary>
    /// Builds the filter weights for both axes.
    /// </summary>
    private sealed class WeightBuilder
    {
        private readonly LookupApproximation _filter;

        /// <summary>
        /// The weights of the contributors of the horizontal axis
        /// </summary>
        private readonly RowSource _horizontalWeights;

        /// <summary>
        /// The weights of the contributors of the vertical axis
        /// </summary>
        private readonly RowSource _verticalWeights;

        /// <summary>
        /// Initializes a new instance of the <see cref="WeightBuilder"/> class.
        /// </summary>
        /// <param name="mode">The resampling mode.</param>
        /// <param name="oldWidth">The old width of the image.</param>
        /// <param name="oldHeight">The old height of the image.</param>
        /// <param name="newWidth">The new width of the image.</param>
        /// <param name="newHeight">The new height of the image.</param>
        /// <param name="options">The options.</param>
        public WeightBuilder(ResampleMode mode, int oldWidth, int oldHeight, int newWidth, int newHeight, BoundsValue options)
        {
            _horizontalWeights = new RowSource();
            _verticalWeights = new RowSource();
            if (mode == ResampleMode.Mitchell)
            {
                // Only Mitchell sets _filter; any other mode leaves it null and
                // CalculateContributors throws, which Resample turns into a false result.
                _filter = new CubicFilter(0.33333334f, 0.33333334f, 2f);
            }

            var horratio = (float)newWidth / oldWidth;
            var verratio = (float)newHeight / oldHeight;

            CalculateContributors(oldWidth, options.OffsetX, options.Width, horratio, HorizontalWeights());
            // Square source, matching window and equal ratios give identical rows, so the vertical
            // axis shares the horizontal list instead of building it twice.
            if (oldWidth == oldHeight && options.OffsetX == options.OffsetY && options.Width == options.Height && horratio == verratio)
            {
                _verticalWeights = HorizontalWeights();
                return;
            }

            CalculateContributors(oldHeight, options.OffsetY, options.Height, verratio, VerticalWeights());
        }

        /// <summary>
        /// Gets the horizontal contributions.
        /// </summary>
        /// <returns>The horizontal weights.</returns>
        public RowSource HorizontalWeights() => _horizontalWeights;

        /// <summary>
        /// Gets the vertical contributions.
        /// </summary>
        /// <returns>The vertical weights.</returns>
        public RowSource VerticalWeights() => _verticalWeights;

        /// <summary>
        /// Calculates the contributors.
        /// </summary>
        /// <param name="size">The size.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="windowSize">Size of the window.</param>
        /// <param name="scale">The scale.</param>
        /// <param name="result">The result.</param>
        private void CalculateContributors(int size, int offset, int windowSize, float scale, RowSource result)
        {
            var rightEdge = offset + windowSize;
            // When shrinking, the filter is stretched by 1/scale to cover more source pixels; when
            // enlarging it keeps its own width, so the factor never exceeds one.
            var scaleArg = Math.Min(val1: 1f, val2: scale);
            var filterRadius = _filter.GetRange() / scaleArg;
            var scaleFactor = 1f / scale;
            var points = new List<float>();

            for (var i = offset; i < rightEdge; i++)
            {
                points.Clear();
                // Pixel centres sit at i + 0.5; for scale 0.5, output pixel 3 maps to source
                // position 7.
                var center = (i + 0.5f) * scaleFactor;
                // Taps are clamped to the source bounds, so edge rows have fewer contributors and
                // are renormalised by sum.
                var left = Math.Max(0, (int)Math.Floor(center - filterRadius));
                var right = Math.Min(size - 1, (int)Math.Ceiling(center + filterRadius));

                // calculate filter values
                var sum = 0f;
                for (var j = left; j <= right; j++)
                {
                    var dist = (j + 0.5f - center) * scaleArg;
                    var weight = _filter.Compute(dist);
                    points.Add(weight);
                    sum += weight;
                }

                // normalize weights
                var values = new short[points.Count];
                var accum = (short)0;
                for (var j = 0; j < points.Count; j++)
                {
                    // Each weight is divided by the row sum before conversion so the taps add up
                    // to one.
                    var weight = RowSource.ToFixedPoint(points[j] / sum);
                    accum += weight;
                    values[j] = weight;
                }

                // Rounding each weight to fixed point can leave the row summing to slightly more
                // or less than one; the remainder goes to the middle tap so a flat input stays
                // flat.
                values[values.Length / 2] += (short)(RowSource.ToFixedPoint(1f) - accum);

                // save weights
                result.Add(left, values);
            }
        }
    }
}
