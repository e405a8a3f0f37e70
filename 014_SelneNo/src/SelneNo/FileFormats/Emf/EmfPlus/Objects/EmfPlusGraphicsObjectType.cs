using System;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Represents Graphic object
    /// </summary>
    public abstract class EmfPlusGraphicsObjectType : EmfPlusObject
    {
        /// <summary>
        /// Version
        /// </summary>
        private EmfPlusGraphicsVersion version;
        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        public EmfPlusGraphicsVersion Version
        {
            // Shared by every graphics object subclass, and stored as given with no check on the
            // value.
            get { return version; }
            set { version = value; }
        }
    }
}
