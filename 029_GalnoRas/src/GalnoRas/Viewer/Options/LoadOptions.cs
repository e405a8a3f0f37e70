using System;
using System.Collections.Generic;
using System.Text;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Represents document loading options.
    /// </summary>
    public class LoadOptions
    {
        /// <summary>
        /// Set only by the Encoding setter. It lets an explicit choice of UTF8 be told apart from
        /// the UTF8 default.
        /// </summary>
        internal bool encodingSet;
        Encoding encoding = Encoding.UTF8;
        FileType fileType;
        string password;
        bool detectEncoding;
        TimeSpan resourceLoadingTimeout;
        bool skipExternalResources;
        List<string> whitelistedResources;
        bool tryRepair;

        /// <summary>
        /// Creates default loading options.
        /// </summary>
        public LoadOptions() : this(FileType.Unknown) { }

        /// <summary>
        /// Static fields are initialized before the class is first used, so this holds the same
        /// defaults as new LoadOptions().
        /// </summary>
        internal static readonly LoadOptions Default = new LoadOptions();

        /// <summary>
        /// Creates loading options to load document with specified file type.
        /// </summary>
        /// <param name="fileType">Specified file type.</param>
        public LoadOptions(FileType fileType)
        {
            // FileType is compared with null, so a null value is rejected here. The parameterless
            // constructor passes FileType.Unknown.
            if (fileType == null)
            {
                throw new ArgumentNullException(nameof(fileType));
            }
            this.FileType = fileType;
            // Explicit defaults: no encoding detection, a 10 second resource timeout, external
            // resources not skipped, and an empty whitelist.
            DetectEncoding = false;
            ResourceLoadingTimeout = TimeSpan.FromSeconds(10);
            SkipExternalResources = false;
            WhitelistedResources = new List<string>();
        }

        /// <summary>
        /// Gets or sets the file type. For most of file types auto-detection is sufficient.
        /// For some file types like plain text or CSV you may want to specify file type manually.
        /// </summary>
        public FileType FileType
        {
            get { return this.fileType; }
            set { this.fileType = value; }
        }

        /// <summary>
        /// Gets or sets a password for a password-encrypted document.
        /// </summary>
        public string Password
        {
            get { return this.password; }
            set { this.password = value; }
        }

        /// <summary>
        /// Gets or sets an encoding used in <see cref="FileType.Markdown"/> and <see cref="FileType.PlainText"/> files.
        /// Default value is <see cref="Encoding.UTF8"/>.
        /// </summary>
        public Encoding Encoding
        {
            get { return this.encoding; }
            // Assigning any value, even UTF8 again, marks the encoding as set. Nothing in this
            // class clears the flag.
            set { this.encoding = value; this.encodingSet = true; }
        }

        /// <summary>
        /// Gets or sets an encoding detection flag for <see cref="FileType.Markdown"/> and <see cref="FileType.PlainText"/> files. 
        /// Default value is <c>false</c>.
        /// </summary>
        public bool DetectEncoding
        {
            get { return this.detectEncoding; }
            set { this.detectEncoding = value; }
        }

        /// <summary>
        /// Gets or sets a timeout for resource loading. Default is 10 seconds.
        /// </summary>
        public TimeSpan ResourceLoadingTimeout
        {
            get { return this.resourceLoadingTimeout; }
            set { this.resourceLoadingTimeout = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether flag to skip loading of external resources, 
        /// default is <c>false</c> which means that external resources will be loaded when images are exported. 
        /// </summary>
        public bool SkipExternalResources
        {
            get { return this.skipExternalResources; }
            set { this.skipExternalResources = value; }
        }

        /// <summary>
        /// Gets or sets a list of the resources urls/file names from whitelist. The resource will be loaded only if its url/filename is in the whitelist. 
        /// </summary>
        public List<string> WhitelistedResources
        {
            get { return this.whitelistedResources; }
            set { this.whitelistedResources = value; }
        }

        /// <summary>
        /// Gets or sets a flag specifying whether to try to repair an input file if load fails. 
        /// The default value is false.
        /// </summary>
        public bool TryRepair
        {
            get { return this.tryRepair; }
            set { this.tryRepair = value; }
        }
    }
}
