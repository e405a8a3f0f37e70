using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Archive view rendering options.
    /// </summary>
    [ComVisible(false)]
    public class ArchiveOptions
    {
        /// <summary>
        /// Null by default, which the Folder docs treat as the root folder.
        /// </summary>
        string folder;
        FileName fileName;
        int itemsPerPage;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveOptions" /> class.
        /// </summary>
        public ArchiveOptions()
        {
            // Defaults: source file names, and 16 items per page.
            FileName = FileName.Source;
            ItemsPerPage = 16;
        }

        /// <summary>
        /// Gets or sets a label of the nested folder to render (the root folder is assumed to be './' or empty if not specified).
        /// Also, the folder delimiter '/' can be used to drill down to needed nested folder (e.g., '/path/to/folder').
        /// </summary>
        public string Folder
        {
            get { return folder; }
            set { folder = value; }
        }

        /// <summary>
        /// Gets or sets a rendering mode of file names (use the source names or replace them by numbers).
        /// </summary>
        public FileName FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        /// <summary>
        /// Gets or sets the number of items per page. This is equal to the row count of the table to be rendered
        /// representing the archive file contents (the column count is always two to display the file name and its size).
        /// </summary>
        [Obsolete("This property is not used anymore and is ignored")]
        public int ItemsPerPage
        {
            get { return itemsPerPage; }
            // Stored and returned only; nothing in this class reads it, and the attribute marks it
            // as ignored.
            set { itemsPerPage = value; }
        }
    }
}
