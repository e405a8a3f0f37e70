using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Diagram
{
    /// <summary>
    /// Allows to specify additional options when loading diagram documents.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class DiagramLoadOptions : LoadOptions
    {
        /// <summary>
        /// Returns default operation options.
        /// </summary>
        public static DiagramLoadOptions Default
        {
            // Each access builds a new instance, so changes made by one caller never reach
            // another.
            get { return new DiagramLoadOptions(); }
        }
    }
}
