using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Contents.Diagram;

namespace GalnoRas.Watermark.Options.Diagram
{
    /// <summary>
    /// Defines watermark options for Diagram documents.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class DiagramShapeWatermarkOptions : DiagramWatermarkOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DiagramShapeWatermarkOptions"/> class.
        /// </summary>
        public DiagramShapeWatermarkOptions()
        {
            // Shapes go to ForegroundPages unless the caller sets another placement after
            // construction.
            this.PlacementType = DiagramWatermarkPlacementType.ForegroundPages;
        }

        /// <summary>
        /// Gets or sets diagram watermark placement type.
        /// </summary>
        public DiagramWatermarkPlacementType PlacementType { get; set; }
    }
}
