/*
 * Extends the shared view result with a message count taken from the third constructor argument.
 * The file type and pages go to the ViewInfo base, and the count is not range-checked.
 */
namespace GalnoRas.Viewer.Results 
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    [Serializable]
    [ComVisible(false)]
    public class MboxViewInfo : ViewInfo
    {
        private int messagesCount;

        public MboxViewInfo(FileType fileType, List<Page> pages, int notesCount) : base(fileType, pages)
        {
            this.MessagesCount = notesCount;
        }

        public int MessagesCount
        {
            get
            {
                return this.messagesCount;
            }
            set
            {
                this.messagesCount = value;
            }
        }
    }
}
