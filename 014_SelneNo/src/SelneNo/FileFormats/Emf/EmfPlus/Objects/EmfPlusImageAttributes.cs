using System;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Manipulates the alpha, red, green, and blue (ARGB) color components of a color
    /// </summary>
    public sealed class EmfPlusImageAttributes : EmfPlusGraphicsObjectType
    {
        /// <summary>
        /// Wrap mode
        /// </summary>
        private EmfPlusWrapMode wrapMode;
        /// <summary>
        /// ARGB color for clamping
        /// </summary>
        private int clampArgb32Color;
        /// <summary>
        /// Object clamp
        /// </summary>
        private EmfPlusObjectClamp objectClamp;
        /// <summary>
        /// Gets or sets the wrap mode.
        /// </summary>
        /// <value>The wrap mode.</value>
        public EmfPlusWrapMode WrapMode
        {
            // Stored as given; nothing here links WrapMode to ClampArgb32Color or ObjectClamp.
            get { return wrapMode; }
            set { wrapMode = value; }
        }
        /// <summary>
        /// Gets or sets the color of the clamp argb32.
        /// </summary>
        /// <value>The color of the clamp argb32.</value>
        public int ClampArgb32Color
        {
            // Packed 32-bit ARGB in a signed int, so colours with an alpha of 0x80 or more read
            // back negative.
            get { return clampArgb32Color; }
            set { clampArgb32Color = value; }
        }
        /// <summary>
        /// Gets or sets the object clamp.
        /// </summary>
        /// <value>The object clamp.</value>
        public EmfPlusObjectClamp ObjectClamp
        {
            get { return objectClamp; }
            set { objectClamp = value; }
        }
    }
}
