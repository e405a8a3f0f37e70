using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Email
{
    /// <summary>
    /// Allows to specify additional options when loading email documents.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class EmailLoadOptions : LoadOptions
    {
        /// <summary>
        /// Returns default operation options.
        /// </summary>
        public static EmailLoadOptions Default
        {
            // Each access returns a new instance, so no state is shared between callers.
            get { return new EmailLoadOptions(); }
        }
    }
}
