using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Diagram
{
    /// <summary>
    /// Defines watermark options for Diagram documents.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class DiagramPageWatermarkOptions : DiagramWatermarkOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DiagramPageWatermarkOptions"/> class.
        /// </summary>
        public DiagramPageWatermarkOptions()
        {
            // -1 is outside the 0-based range, so an unset index can be told apart from the first
            // page (0).
            this.PageIndex = -1;
        }

        /// <summary>
        /// Gets or sets page index in the file. Array index, starts from 0.
        /// </summary>
        public int PageIndex { get; set; }
    }
}
