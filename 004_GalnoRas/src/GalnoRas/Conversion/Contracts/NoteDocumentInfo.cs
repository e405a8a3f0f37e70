using Aspose.Note;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Represents note document info.
    /// </summary>
    public class NoteDocumentInfo : DocumentInfo
    {
        internal NoteDocumentInfo(Document note, FileType fileType, long size) : base(fileType, size)
        {
            // CreationDate is inherited. The title is the notebook's DisplayName.
            this.CreationDate = note.CreationTime;
            this.Title = note.DisplayName;
        }

        /// <summary>
        /// Gets the note document title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; private set; }
    }
}
