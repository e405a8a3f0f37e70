using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents a metadata of notebook content.
    /// </summary>
    public sealed class NoteInspectionPackage : CustomPackage
    {
        /// <summary>
        /// Gets the information about pages in notebook.
        /// </summary>
        public NotePage[] Pages
        {
            get
            {
                // The pages are stored as one array under the key "Pages" and are replaced as a
                // whole by SetPages.
                return this.GetValue("Pages").ToArray<NotePage>();
            }
        }

        internal void SetPages(NotePage[] pages)
        {
            this.SetValue("Pages", (object)pages);
        }
    }
}
