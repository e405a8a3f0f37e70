using System;
using System.Collections.Generic;

namespace GalnoRas.Viewer.Results
{
    /// <summary>
    /// View information.
    /// </summary>
    [Serializable]
    public class ViewInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewInfo"/> class.
        /// </summary>
        public ViewInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewInfo"/> class.
        /// </summary>
        /// <param name="fileType">File type.</param>
        /// <param name="pages">Pages in file.</param>
        public ViewInfo(FileType fileType, List<Page> pages)
        {
            // The file type is checked before the pages, so a call with both null reports
            // fileType.
            if (fileType == null)  { 
                throw new ArgumentNullException("fileType"); 
            }
            // An empty page list is allowed; only null is rejected.
            if (pages == null) { 
                throw new ArgumentNullException("pages"); 
            }

            FileType = fileType;
            // The caller's list is stored by reference, so later changes show through Pages.
            Pages = pages;
        }

        /// <summary>
        /// Gets or sets the file type.
        /// </summary>
        public FileType FileType { get; set; }

        /// <summary>
        /// Gets or sets the collection of view pages.
        /// </summary>
        public List<Page> Pages { get; set; }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Only the page count is printed, e.g. "FileType: 'PDF', Pages: '3'".
            return $"FileType: '{FileType}', Pages: '{Pages.Count}'";
        }
    }
}
