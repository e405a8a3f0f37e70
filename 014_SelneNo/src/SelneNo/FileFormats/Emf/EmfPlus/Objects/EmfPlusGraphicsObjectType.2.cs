/*
 * Abstract base that adds a Version property to graphics objects such as fonts, images, image
 * attributes and paths, and stores the value without checks.
 */
using System;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public abstract class EmfPlusGraphicsObjectType : EmfPlusObject
    {
        private EmfPlusGraphicsVersion version;

        protected EmfPlusGraphicsObjectType()
        {
        }

        public EmfPlusGraphicsVersion Version
        {
            get { return this.version; }
            set { this.version = value; }
        }
    }
}
