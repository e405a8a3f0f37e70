using System;
using SelneNo.FileFormats.Emf;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfDeviceIndependentBitmap object.
    /// </summary>
    public class WmfDeviceIndependentBitmap : MetaObject
    {
        /// <summary>
        /// Alpha data field
        /// </summary>
        private byte[] alphaData;

        /// <summary>
        /// Colors data field
        /// </summary>
        private byte[] colorsData;

        /// <summary>
        /// Header field
        /// </summary>
        private WmfBitmapBaseHeader header;

        /// <summary>
        /// Cached image data field
        /// </summary>
        private byte[] cachedImage;

        /// <summary>
        ///Initializes a new instance of the <see cref="WmfDeviceIndependentBitmap"/> class.
        /// </summary>
        public WmfDeviceIndependentBitmap()
        {
        }

        /// <summary>
        /// Gets or sets bitmap header
        /// </summary>
        /// <value>Bitmap header info</value>
        public WmfBitmapBaseHeader Header
        {
            // The header is held by reference and may be null until a reader or caller sets it;
            // nothing here checks it against the data arrays.
            get { return this.header; }
            set { this.header = value; }
        }

        /// <summary>
        /// Gets or sets colors data array
        /// </summary>
        /// <value>Array of color data</value>
        public byte[] ColorsData
        {
            // The array is stored as given, not copied, so changes made by the caller after
            // assignment show through this property.
            get { return this.colorsData; }
            set { this.colorsData = value; }
        }

        /// <summary>
        /// Gets or sets alpha data array
        /// </summary>
        /// <value>Array of alpha data</value>
        public byte[] AData
        {
            // Stored as given and may stay null; no length check ties it to the colors data or to
            // the header.
            get { return this.alphaData; }
            set { this.alphaData = value; }
        }

        /// <summary>
        /// Gets or sets bitmap pixel bytes
        /// </summary>
        /// <value>Array of bytes from bitmap pixels</value>
        public byte[] CachedImage
        {
            // This property is only a store; nothing in this class fills it from the header or
            // data, so it stays null until set.
            get { return this.cachedImage; }
            set { this.cachedImage = value; }
        }
    }
}
