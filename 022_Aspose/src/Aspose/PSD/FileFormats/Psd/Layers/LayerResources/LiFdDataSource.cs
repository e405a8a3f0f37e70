using System;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// File data
    /// </summary>
    public class LiFdDataSource : LinkDataSource
    {
        /// <summary>
        /// Data starts as an empty array, so a new source reports a data length of 0 and writes
        /// nothing.
        /// </summary>
        private byte[] data = new byte[0];

        /// <summary>
        /// Initializes a new instance of the <see cref="LiFdDataSource"/> class.
        /// </summary>
        public LiFdDataSource()
            : base(LinkDataSourceType.liFD)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LiFdDataSource"/> class.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="uniqueId">The unique id.</param>
        /// <param name="originalFileName">Name of the original file.</param>
        /// <param name="fileType">Type of the file.</param>
        /// <param name="fileCreator">The file creator.</param>
        public LiFdDataSource(int version, Guid uniqueId, string originalFileName, string fileType, string fileCreator)
            : base(LinkDataSourceType.liFD, version, uniqueId, originalFileName, fileType, fileCreator)
        {
        }

        /// <summary>
        /// Gets or sets File data
        /// </summary>
        public byte[] Data
        {
            get { return this.data; }
            // Keep Data non-null. GetDataLength reads Data.Length and WriteData writes the array
            // directly.
            set { this.data = value; }
        }

        /// <summary>
        /// Gets the length.
        /// </summary>
        internal override int GetDataLength()
        {
            return this.Data.Length;
        }

        /// <summary>
        /// Saves this instance of the data source.
        /// </summary>
        /// <param name="streamContainer">The stream.</param>
        internal override void WriteData(StreamContainer streamContainer)
        {
            // Only the raw bytes are written here. Whatever length goes with them comes from
            // GetDataLength, which must equal the number of bytes written.
            streamContainer.Write(this.data);
        }
    }
}
