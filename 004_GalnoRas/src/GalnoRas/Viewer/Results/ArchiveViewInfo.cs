/*
 * Extends the shared view result with a list of folder names. The file type and pages go to the
 * ViewInfo base constructor, and the folder list is stored by reference after a null check.
 */
namespace GalnoRas.Viewer.Results 
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    [Serializable]
    [ComVisible(false)]
    public class ArchiveViewInfo : ViewInfo
    {
        private List<string> folders;

        public ArchiveViewInfo(FileType fileType, List<Page> pages, List<string> folders) : base(fileType, pages)
        {
            // Only construction rejects a null list; the Folders setter accepts one.
            if (folders == null)
            {
                throw new ArgumentNullException(nameof(folders));
            }
            this.Folders = folders;
        }

        public List<string> Folders
        {
            get
            {
                return this.folders;
            }
            set
            {
                this.folders = value;
            }
        }
    }
}
