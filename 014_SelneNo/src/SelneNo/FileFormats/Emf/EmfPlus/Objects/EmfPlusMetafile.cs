using System;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Sets properties of images
    /// </summary>
    public sealed class EmfPlusMetafile : EmfPlusBaseImageData
    {
        /// <summary>
        /// Type of data
        /// </summary>
        private EmfPlusMetafileDataType type;
        /// <summary>
        /// Size of meta file data in bytes
        /// </summary>
        private int metafileDataSize;
        /// <summary>
        /// Meta file data
        /// </summary>
        private byte[] metafileData;
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public EmfPlusMetafileDataType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }
        /// <summary>
        /// Gets or sets the size of the metafile data.
        /// </summary>
        /// <value>The size of the metafile data.</value>
        public int MetafileDataSize
        {
            // Kept separately from MetafileData. Nothing here keeps it equal to
            // MetafileData.Length, so callers update both.
            get { return this.metafileDataSize; }
            set { this.metafileDataSize = value; }
        }
        /// <summary>
        /// Gets or sets an array of bytes that contain the metafile data
        /// </summary>
        public byte[] MetafileData
        {
            // The array is stored and returned by reference, so a caller's later edits to it show
            // up in this object.
            get { return this.metafileData; }
            set { this.metafileData = value; }
        }
    }
}
