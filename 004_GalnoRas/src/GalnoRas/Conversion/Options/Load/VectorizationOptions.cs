using GalnoRas.Conversion.Contracts;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Represents settings for vectorization of output document. 
    /// </summary>
    [ComVisible(false)]
    public class VectorizationOptions : ValueObject
    {
        public VectorizationOptions()
        {
            Severity = 0;
            LineWidth = 1;
            ColorsLimit = 25;
            // ImageSizeLimit is a pixel count, not a side length: 1800000 allows, for example, a
            // 1500 x 1200 image.
            ImageSizeLimit = 1800000;
            // EnableVectorization is not set, so it stays false while the other values get their
            // defaults.
            BackgroundColor = Color.Transparent;
        }

        /// <summary>
        /// Enable vectorization of rasterized document pages embedded to output document. Disabled by default.
        /// </summary>
        public bool EnableVectorization { get; set; }

        /// <summary>
        /// Recognition quality <see cref="Severity"/>
        /// Default Severity is 0
        /// </summary>
        public int Severity { get; set; }

        /// <summary>
        /// Colors count <see cref="ColorsLimit"/>
        /// Default ColorsLimit is 25
        /// </summary>
        public int ColorsLimit { get; set; }

        /// <summary>
        /// Path line width<see cref="LineWidth"/>
        /// Default LineWidth is 1
        /// </summary>
        public float LineWidth { get; set; }

        /// <summary>
        /// Max pixels count <see cref="ImageSizeLimit"/>
        /// Default ImageSizeLimit is 1800000
        /// </summary>
        public int ImageSizeLimit { get; set; }

        /// <summary>
        /// Background color for vectorization
        /// Default BackgroundColor is Transparent
        /// </summary>
        public Color BackgroundColor { get; set; }

        /// <inheritdoc />
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return EnableVectorization;
            yield return Severity;
            yield return ColorsLimit;
            yield return LineWidth;
            yield return ImageSizeLimit;
            // Color equality also compares the known-color name, so Color.Transparent is not equal
            // to a FromArgb color with the same ARGB value.
            yield return BackgroundColor;
        }
    }
}
