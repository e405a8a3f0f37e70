using System;
using System.Collections.Generic;

namespace GalnoRas.Viewer.Results
{
    /// <summary>
    /// MBox file view information.
    /// </summary>
    [Serializable]
    public class MboxViewInfo : ViewInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MboxViewInfo"/> class.
        /// </summary>
        public MboxViewInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MboxViewInfo"/> class.
        /// </summary>
        /// <param name="fileType">File type.</param>
        /// <param name="pages">View's Pages.</param>
        /// <param name="notesCount">Messages count.</param>
        public MboxViewInfo(FileType fileType, List<Page> pages, int notesCount) : base(fileType, pages)
        {
            // The notesCount argument is stored as MessagesCount. It is not range-checked, and the
            // base constructor validates the rest.
            MessagesCount = notesCount;
        }

        /// <summary>
        /// Gets the messages count.
        /// </summary>
        public int MessagesCount { get; set; }
    }
}
