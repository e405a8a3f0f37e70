using System.Runtime.InteropServices;

using GalnoRas.Watermark.Watermarks;

namespace GalnoRas.Watermark.Watermarks
{
    /// <summary>
    /// TileOptions class
    /// </summary>
    [ComVisible(false)]
    public class TileOptions
    {
        /// <summary>
        /// Gets or sets the type of the tile.
        /// </summary>
        /// <value>
        /// The type of the tile.
        /// </value>
        public TileType TileType { get; set; }
        /// <summary>
        /// Gets or sets the line spacing.
        /// </summary>
        /// <value>
        /// The line spacing.
        /// </value>
        public MeasureValue LineSpacing { get; set; }
        /// <summary>
        /// Gets or sets the watermark spacing.
        /// </summary>
        /// <value>
        /// The watermark spacing.
        /// </value>
        public MeasureValue WatermarkSpacing { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [rotate around origin].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [rotate around origin]; otherwise, <c>false</c>.
        /// </value>
        public bool RotateAroundOrigin { get; set; }
    }
}
