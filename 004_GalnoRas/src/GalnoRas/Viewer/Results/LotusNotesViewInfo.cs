/*
 * Extends the shared view result with a count of notes. The file type and pages go to the ViewInfo
 * base, and the count is stored with no range check, so zero or negative values are accepted.
 */
namespace GalnoRas.Viewer.Results 
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    [Serializable]
    [ComVisible(false)]
    public class LotusNotesViewInfo : ViewInfo
    {
        private int notesCount;

        public LotusNotesViewInfo(FileType fileType, List<Page> pages, int notesCount) : base(fileType, pages)
        {
            this.NotesCount = notesCount;
        }

        public int NotesCount
        {
            get
            {
                return this.notesCount;
            }
            set
            {
                this.notesCount = value;
            }
        }
    }
}
