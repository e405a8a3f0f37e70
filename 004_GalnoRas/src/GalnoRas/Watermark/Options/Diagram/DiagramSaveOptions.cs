using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Diagram
{
    /// <summary>
    /// Allows to specify additional options when saving results to diagram documents.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class DiagramSaveOptions : SaveOptions
    {
        /// <summary>
        /// Returns default operation options.
        /// </summary>
        public static DiagramSaveOptions Default
        {
            // Each access returns a new instance, so callers may change it without affecting
            // others.
            get { return new DiagramSaveOptions(); }
        }
    }
}
