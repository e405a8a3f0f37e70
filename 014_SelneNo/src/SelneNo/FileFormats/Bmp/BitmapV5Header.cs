using System;

namespace SelneNo.FileFormats.Bmp
{
    /// <summary>
    /// Windows V5 bitmap header
    /// </summary>
    public class BitmapV5Header : BitmapV4Header
    {
        /// <summary>
        /// Stored as long, so the uint values read from the header keep their full range without
        /// turning negative.
        /// </summary>
        private long intent;
        private long profileData;
        private long profileSize;
        private long reserved;

        /// <summary>
        /// The four V5 fields at 108 to 123 are read only when the buffer holds all 124 bytes.
        /// Otherwise they stay zero.
        /// </summary>
        internal BitmapV5Header(byte[] headerBytes)
            : base(headerBytes)
        {
            if (headerBytes.Length < BitmapInfoHeaderSizeV5)
            {
                return;
            }

            Intent = BitConverter.ToUInt32(headerBytes, 108);
            ProfileData = BitConverter.ToUInt32(headerBytes, 112);
            ProfileSize = BitConverter.ToUInt32(headerBytes, 116);
            Reserved = BitConverter.ToUInt32(headerBytes, 120);
        }

        /// <summary>
        /// Gets or sets the intent.
        /// </summary>
        /// <value>
        /// The intent.
        /// </value>
        public long Intent { get => this.intent; set => intent = value; }

        /// <summary>
        /// Gets or sets the profile data.
        /// </summary>
        /// <value>
        /// The profile data.
        /// </value>
        public long ProfileData { get => this.profileData; set => profileData = value; }

        /// <summary>
        /// Gets or sets the size of the profile.
        /// </summary>
        /// <value>
        /// The size of the profile.
        /// </value>
        public long ProfileSize { get => this.profileSize; set => profileSize = value; }

        /// <summary>
        /// Gets or sets the reserved.
        /// </summary>
        /// <value>
        /// The reserved.
        /// </value>
        public long Reserved { get => this.reserved; set => reserved = value; }

        /// <summary>
        /// Only the four V5 fields are copied. Masks, colour space and gamma need
        /// BitmapV4Header.CopyFrom as well.
        /// </summary>
        internal static void CopyFrom(BitmapV5Header original, BitmapV5Header decodedHeader)
        {
            decodedHeader.Intent = original.Intent;
            decodedHeader.ProfileData = original.ProfileData;
            decodedHeader.ProfileSize = original.ProfileSize;
            decodedHeader.Reserved = original.Reserved;
        }
    }
}
