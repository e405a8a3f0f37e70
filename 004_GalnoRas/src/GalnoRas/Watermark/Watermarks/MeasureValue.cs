using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Watermarks
{
    /// <summary>
    /// Contains information about position description value of tiling function.
    /// </summary>
    [ComVisible(false)]
    public class MeasureValue
    {
        /// <summary>
        /// Gets or sets the type of the position description value.
        /// </summary>
        /// <value>
        /// The type of the position description value.
        /// </value>
        public TileMeasureType MeasureType { get; set; }

        /// <summary>
        /// Gets or sets the position description value.
        /// </summary>
        /// <value>
        /// The position description value.
        /// </value>
        public double Value { get; set; }
    }
}
