using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Defines MailStorage file loading options: text and address filter
    /// </summary>
    [ComVisible(false)]
    public class MailStorageOptions
    {
        /// <summary>
        /// Text filter (optional). If specified only entries containing
        /// text that match filter will be loaded, other will be ignored.
        /// </summary>
        public string TextFilter { get; set; }

        /// <summary>
        /// Address filter (optional). If specified only entries containing
        /// address that match filter will be loaded, other will be ignored.
        /// </summary>
        public string AddressFilter { get; set; }

        /// <summary>
        /// Gets or sets the max messages count (if exceed new rows will be added).
        /// </summary>
        /// <value>
        /// The max messages count.
        /// </value>
        public int MaxItems { get; set; }
    }
}
