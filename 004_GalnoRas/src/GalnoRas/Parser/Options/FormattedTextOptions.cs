using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Allows to set special parsing options.
    /// </summary>
    [ComVisible(false)]
    public sealed class FormattedTextOptions
    {
        /// <summary>
        /// The mode is set only here; Mode has no public setter, so an instance never changes.
        /// </summary>
        public FormattedTextOptions(FormattedTextMode mode)
        {
            Mode = mode;
        }

        public FormattedTextMode Mode { get; private set; }
    }
}
