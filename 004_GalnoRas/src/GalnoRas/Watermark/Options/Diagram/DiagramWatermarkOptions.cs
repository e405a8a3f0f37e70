using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Diagram
{
    /// <summary>
    /// Defines base watermark options for Diagram documents.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public abstract class DiagramWatermarkOptions : WatermarkOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DiagramWatermarkOptions"/> class.
        /// </summary>
        protected DiagramWatermarkOptions()
        {
            // This matches the bool default. Derived constructors run after this one and may
            // change it.
            this.IsLocked = false;
        }

        /// <summary>
        /// Gets or sets is locked flag.
        /// </summary>
        public bool IsLocked { get; set; }
    }
}
