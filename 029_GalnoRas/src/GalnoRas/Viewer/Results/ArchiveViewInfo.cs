using System;
using System.Collections.Generic;

namespace GalnoRas.Viewer.Results
{
    /// <summary>
    /// View information of archived file.
    /// </summary>
    [Serializable]
    public class ArchiveViewInfo : ViewInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveViewInfo"/> class.
        /// </summary>
        public ArchiveViewInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveViewInfo"/> class.
        /// </summary>
        /// <param name="fileType">File type.</param>
        /// <param name="pages">View's pages.</param>
        /// <param name="folders">View's folders.</param>
        public ArchiveViewInfo(FileType fileType, List<Page> pages, List<string> folders) : base(fileType, pages)
        {
            // Folders must not be null but may be empty. The base constructor has already rejected
            // a null file type or pages before this runs.
            if (folders == null)
            {
                throw new ArgumentNullException("folders");
            }

            // The caller's list is stored by reference, so later changes to it show through
            // Folders.
            Folders = folders;
        }

        /// <summary>
        /// Gets or sets the list of folders.
        /// </summary>
        public List<string> Folders { get; set; }
    }
}
