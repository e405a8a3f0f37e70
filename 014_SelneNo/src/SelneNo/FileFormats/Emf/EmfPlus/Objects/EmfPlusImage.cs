using System;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.Emf.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// The image data can either be a bitmap image or a metafile.
    /// </summary>
    public sealed class EmfPlusImage : EmfPlusGraphicsObjectType
    {
        /// <summary>
        /// Image data
        /// </summary>
        private EmfPlusBaseImageData imageData;
        /// <summary>
        /// Type of image data
        /// </summary>
        private EmfPlusImageDataType type;
        /// <summary>
        /// Gets or sets the image data.
        /// </summary>
        /// <value>The image data.</value>
        public EmfPlusBaseImageData ImageData
		{
            // Nothing here ties ImageData to Type, so callers set both and keep the data subclass
            // matching the declared kind.
            get { return imageData; }
            set { imageData = value; }
		}
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public EmfPlusImageDataType Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}
