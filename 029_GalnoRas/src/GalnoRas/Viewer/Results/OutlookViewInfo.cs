using System;
using System.Collections.Generic;

namespace GalnoRas.Viewer.Results
{
    /// <summary>
    /// Outlook file view information.
    /// </summary>
    [Serializable]
    public class OutlookViewInfo : ViewInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutlookViewInfo"/> class.
        /// </summary>
        public OutlookViewInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutlookViewInfo"/> class.
        /// </summary>
        /// <param name="fileType">File type.</param>
        /// <param name="pages">View's pages.</param>
        /// <param name="folders">Folders.</param>
        public OutlookViewInfo(FileType fileType, List<Page> pages, List<string> folders) : base(fileType, pages)
        {
            // Folders must not be null but may be empty. The base constructor checks the file type
            // and pages first.
            if (folders == null) { 
                throw new ArgumentNullException("folders"); 
            }

            // The caller's list is stored by reference.
            Folders = folders;
        }

        /// <summary>
        /// Gets or sets the list of folders.
        /// </summary>
        public List<string> Folders { get; set; }

    }
}
