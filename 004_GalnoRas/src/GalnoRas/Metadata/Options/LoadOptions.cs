using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Options
{
    /// <summary>
    /// Represents options that will be used to load file.
    /// </summary>
    [ComVisible(false)]
    public class LoadOptions
    {
        private string password;
        private FileFormat fileFormat;

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadOptions"/> class.
		/// </summary>
		/// <param name="fileFormat">The format of file to be loaded.</param>
		public LoadOptions(FileFormat fileFormat)
        {
            // The format is fixed at construction. FileFormat has no setter, so changing it needs
            // a new LoadOptions.
            PrepareMetadata(fileFormat);
        }        

        /// <summary>
        /// Gets or sets password to open document.
        /// </summary>
        /// <value>
        /// The password to open document.
        /// </value>
        public string Password
        {
            get { return password; }
            // Stays null unless set, which means no password is supplied.
            set { password = value; }
        }

        /// <summary>
        /// Gets file format of file to be loaded for the further integration of this LoadOption object.
        /// </summary>
        /// <value>
        /// The file format of a file to be loaded.
        /// </value>
        public FileFormat FileFormat
        {
			get { return fileFormat; }
        }

		private void PrepareMetadata(FileFormat metadataFileType)
		{
			fileFormat = metadataFileType;
		}
    }
}
