using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Email
{
    /// <summary>
    /// Allows to specify additional options when saving results to email documents.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class EmailSaveOptions : SaveOptions
    {
        /// <summary>
        /// Returns default operation options.
        /// </summary>
        public static EmailSaveOptions Default
        {
            // Each access returns a new instance, so no state is shared between callers.
            get { return new EmailSaveOptions(); }
        }
    }
}
