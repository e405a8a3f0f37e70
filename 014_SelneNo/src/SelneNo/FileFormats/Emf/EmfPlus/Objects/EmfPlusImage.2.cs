/*
 * Pairs an image payload object with an image data type value. The two are set independently, so
 * nothing here ensures that Type matches the class of ImageData.
 */
using System;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public sealed class EmfPlusImage : EmfPlusGraphicsObjectType
    {
        private EmfPlusBaseImageData imageData;
        private EmfPlusImageDataType type;

        public EmfPlusImage()
        {
        }

        public EmfPlusBaseImageData ImageData
        {
            get { return this.imageData; }
            set { this.imageData = value; }
        }

        public EmfPlusImageDataType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }
    }
}
