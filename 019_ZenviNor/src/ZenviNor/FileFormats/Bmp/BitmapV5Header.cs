using System;

namespace ZenviNor.FileFormats.Bmp
{
    /// <summary>
    /// Bitmap information header version 5 structure.
    /// </summary>
    /// <seealso cref="ZenviNor.FileFormats.Bmp.BitmapV4Header" />
    public class BitmapV5Header : BitmapV4Header
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapV5Header" /> class.
        /// </summary>
        internal BitmapV5Header()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapV5Header" /> class.
        /// </summary>
        /// <param name="bytes">The bytes from file containing the structure.</param>
        internal BitmapV5Header(byte[] bytes)
            : base(bytes)
        {
            // A shorter V4-sized array keeps the V5 fields at zero, and the V4 fields are still
            // read by the base constructor.
            if (bytes.Length < BitmapInfoHeaderSizeV5)
                return;

            // V5 fields start at offset 108, right after the V4 block.
            Intent = BitConverter.ToUInt32(bytes, 108); // Rendering intent for bitmap
            // The value is an offset from the header start, not from the start of the file; this
            // class does not read the profile.
            ProfileData = BitConverter.ToUInt32(bytes, 112); // Offset (from beginning of BITMAPV5HEADER structure) to the embedded color profile.
            ProfileSize = BitConverter.ToUInt32(bytes, 116); // Size, in bytes, of embedded profile data.
            // Reserved is stored as read and not checked for zero.
            Reserved = BitConverter.ToUInt32(bytes, 120); // Reserved; must be zero
        }

        /// <summary>
        /// Gets or sets the rendering intent for bitmap.
        /// </summary>
        /// <value>
        /// The rendering intent for bitmap.
        /// </value>
        public long Intent
        {
            get { return _intent; }
            set { _intent = value; }
        }

        /// <summary>
        /// Gets or sets the offset (from beginning of BITMAPV5HEADER structure) to the embedded color profile.
        /// </summary>
        /// <value>
        /// The offset (from beginning of BITMAPV5HEADER structure) to the embedded color profile.
        /// </value>
        public long ProfileData
        {
            get { return _profileData; }
            set { _profileData = value; }
        }

        /// <summary>
        /// Gets or sets the size, in bytes, of embedded profile data.
        /// </summary>
        /// <value>
        /// The size, in bytes, of embedded profile data.
        /// </value>
        public long ProfileSize
        {
            get { return _profileSize; }
            set { _profileSize = value; }
        }

        /// <summary>
        /// Gets or sets the reserved ; must be zero.
        /// </summary>
        /// <value>
        /// The reserved.
        /// </value>
        public long Reserved
        {
            get { return _reserved; }
            set { _reserved = value; }
        }

        private long _intent;
        private long _profileData;
        private long _profileSize;
        private long _reserved;
    }
}
