/*
 * Holds a wrap mode, a clamp colour as a raw int and an object clamp value for image attributes,
 * each set and read with no validation. The class inherits Version from EmfPlusGraphicsObjectType.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public sealed class EmfPlusImageAttributes : EmfPlusGraphicsObjectType
    {
        private EmfPlusWrapMode wrapMode;
        private int clampArgb32Color;
        private EmfPlusObjectClamp objectClamp;

        public EmfPlusImageAttributes()
        {
        }
 
        public EmfPlusWrapMode WrapMode
        {
            get { return this.wrapMode; }
            set { this.wrapMode = value; }
        }

        public int ClampArgb32Color
        {
            get { return this.clampArgb32Color; }
            set { this.clampArgb32Color = value; }
        }

        public EmfPlusObjectClamp ObjectClamp
        {
            get { return this.objectClamp; }
            set { this.objectClamp = value; }
        }
    }
}
