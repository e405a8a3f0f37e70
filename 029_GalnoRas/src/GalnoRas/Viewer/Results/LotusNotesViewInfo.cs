using System;
using System.Collections.Generic;

namespace GalnoRas.Viewer.Results
{
    /// <summary>
    /// Lotus notes file view information.
    /// </summary>
    [Serializable]
    public class LotusNotesViewInfo : ViewInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LotusNotesViewInfo"/> class.
        /// </summary>
        public LotusNotesViewInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LotusNotesViewInfo"/> class.
        /// </summary>
        /// <param name="fileType">File type.</param>
        /// <param name="pages">View's pages.</param>
        /// <param name="notesCount">Notes count.</param>
        public LotusNotesViewInfo(FileType fileType, List<Page> pages, int notesCount) : base(fileType, pages)
        {
            // The count is stored as given and is not range-checked. The base constructor
            // validates the file type and pages.
            NotesCount = notesCount;
        }

        /// <summary>
        /// Gets or sets notes count.
        /// </summary>
        public int NotesCount { get; set; }
    }
}
