using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Defines Outlook file loading options: text and address filter and message limit
    /// </summary>
    [ComVisible(false)]
    public class OutlookOptions
    {
        /// <summary>
        /// A new instance caps each folder at 50 messages until MaxItemsInFolder is set.
        /// </summary>
        private int maxItemsInFolder = 50;

        /// <summary>
        /// Gets or sets the name of the folder to be parsed or null to parse all folders.
        /// </summary>
        /// <value>
        /// The name of the folder.
        /// </value>
        public string Folder { get; set; }
        /// <summary>
        /// Text filter (optional). If specified only messages containing
        /// text that match filter will be loaded, other will be ignored.
        /// </summary>
        public string TextFilter { get; set; }
        /// <summary>
        /// Address filter (optional). If specified only messages containing
        /// address that match filter will be loaded, other will be ignored.
        /// </summary>
        public string AddressFilter { get; set; }
        /// <summary>
        /// Gets or sets the max messages count in folder (if exceed new rows will be added).
        /// </summary>
        /// <value>
        /// The max messages count in folder.
        /// </value>
        public int MaxItemsInFolder
        {
            get { return maxItemsInFolder; }
            // Any int is stored as given, including zero or negative, because no range check is
            // made here.
            set { maxItemsInFolder = value; }
        }
    }
}
