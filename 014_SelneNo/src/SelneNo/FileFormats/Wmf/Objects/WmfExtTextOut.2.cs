using System;
using System.Drawing;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfExtTextOut object.
    /// </summary>
    public class WmfExtTextOut : WmfPointObject
    {
        /// <summary>
        /// String length field
        /// </summary>
        private int stringLength;

        /// <summary>
        /// Fw options field
        /// </summary>
        private int fwOpts;

        /// <summary>
        /// Rectangle field
        /// </summary>
        private Rectangle rectangle;

        /// <summary>
        /// Text field
        /// </summary>
        private string text;

        /// <summary>
        /// Dx array field
        /// </summary>
        private short[] dx;

        /// <summary>
        /// Extended byte field
        /// </summary>
        private byte extendedByte;

        /// <summary>
        ///Initializes a new instance of the <see cref="WmfExtTextOut"/> class.
        /// </summary>
        public WmfExtTextOut()
        {
        }

        /// <summary>
        /// Gets or sets string length
        /// </summary>
        /// <value>String length</value>
        public int StringLength
        {
            // Stored apart from Text and not recomputed from it, so the two may disagree unless
            // the caller keeps them in step.
            get { return this.stringLength; }
            set { this.stringLength = value; }
        }

        /// <summary>
        /// Gets or sets fw options
        /// </summary>
        /// <value>Fw options</value>
        public int FwOpts
        {
            // Kept as a raw int; no flag values are read or checked in this class.
            get { return this.fwOpts; }
            set { this.fwOpts = value; }
        }

        /// <summary>
        /// Gets or sets rectangle
        /// </summary>
        /// <value>Rectangle</value>
        public Rectangle Rectangle
        {
            // This is the System.Drawing rectangle, not the library's own point type that the blit
            // records use.
            get { return this.rectangle; }
            set { this.rectangle = value; }
        }

        /// <summary>
        /// Gets or sets text
        /// </summary>
        /// <value>Text</value>
        public string Text
        {
            // May be null; no check ties its length to StringLength or to the Dx array.
            get { return this.text; }
            set { this.text = value; }
        }

        /// <summary>
        /// Gets or sets dx
        /// </summary>
        /// <value>Dx</value>
        public short[] Dx
        {
            // Dx holds 16-bit signed spacings; the array is stored as given and may be null or of
            // any length.
            get { return this.dx; }
            set { this.dx = value; }
        }

        /// <summary>
        /// Gets or sets extended byte
        /// </summary>
        /// <value>Extended byte</value>
        public byte ExtendedByte
        {
            // Stored only so the value can be held in memory; nothing in this class reads it.
            get { return this.extendedByte; }
            set { this.extendedByte = value; }
        }
    }
}
