using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Initial document view options
    /// </summary>
    [ComVisible(false)]
    public partial class LoadOptions
    {
        /// <summary>
        /// A single static instance shared by every caller. Its properties stay writable, so a
        /// change through DefaultInstance would be seen by every other user of it.
        /// </summary>
        internal static readonly LoadOptions DefaultInstance = new LoadOptions();

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadOptions" /> class.
        /// </summary>
        /// <param name="fileType">Type of the file.</param>
        /// <exception cref="System.ArgumentNullException">fileType</exception>
        public LoadOptions(FileType fileType)
        {
            // A file type is required at construction, and null is rejected here.
            if (fileType == null)
            {
                throw new ArgumentNullException(nameof(fileType));
            }

            FileType = fileType;
            // Every default is set explicitly: UTF-8, no detection, a 10-second timeout, external
            // resources allowed, and an empty whitelist rather than null. Password stays null and
            // TryRepair stays false, since nothing here sets them.
            Encoding = Encoding.UTF8;
            DetectEncoding = false;
            ResourceLoadingTimeout = TimeSpan.FromSeconds(10);
            SkipExternalResources = false;
            WhitelistedResources = new List<string>();
        }

        /// <summary>
        /// Gets or sets the type of the file.
        /// </summary>
        /// <value>
        /// The type of the file.
        /// </value>
        public FileType FileType { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the encoding.
        /// </summary>
        /// <value>
        /// The encoding.
        /// </value>
        public Encoding Encoding { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to detect encoding automatically.
        /// </summary>
        /// <value>
        /// <c>true</c> if encoding should be detected automatically; otherwise, <c>false</c>.
        /// </value>
        public bool DetectEncoding { get; set; }

        /// <summary>
        /// Gets or sets the timeout for loading external resources. The default is 10 seconds. 
        /// </summary>
        /// <value>
        /// The external resource loading timeout.
        /// </value>
        public TimeSpan ResourceLoadingTimeout { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to skip external resources. The default is false.
        /// </summary>
        /// <remarks>This option is only applicable to document types which supports external resources like HTML or XML.</remarks>
        /// <value>
        ///   <c>true</c> if to skip; otherwise, <c>false</c>.
        /// </value>
        public bool SkipExternalResources { get; set; }

        /// <summary>
        /// Gets or sets a list of white listed resources. Default is empty list. This option is ignored for binary documents.
        /// With this option you can allow access to certain external resource used by the document.
        /// </summary>
        public List<string> WhitelistedResources { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to enable templates repairing. The default is false.
        /// </summary>
        /// <value>
        ///   <c>true</c> if documents to be repaired; otherwise, <c>false</c>.
        /// </value>
        public bool TryRepair { get; set; }
    }
}
