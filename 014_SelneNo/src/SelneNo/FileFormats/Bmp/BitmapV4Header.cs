using System;
using System.IO;
using SelneNo.FileFormats.Bmp.Structures;

namespace SelneNo.FileFormats.Bmp
{
    /// <summary>
    /// Windows V4 bitmap header
    /// </summary>
    public class BitmapV4Header : BitmapInfoHeader
    {
        private int redMask;
        private int greenMask;
        private int blueMask;
        private int alphaMask;
        private int cSType;
        private CieCoordinatesTriple endPoints;
        private int gammaRed;
        private int gammaGreen;
        private int gammaBlue;

        /// <summary>
        /// Builds a header for writing. Anything other than 16 bits per pixel gets 8-bit A, R, G
        /// and B masks.
        /// </summary>
        internal BitmapV4Header(int bitsPerPixel)
        {
            // Written as-is at offset 56 by WriteHeader.
            this.CSType = 1466527264;
            this.HeaderSize = BitmapInfoHeaderSizeV4;
            if (bitsPerPixel == 16)
            {
                BitsPerPixel = 16;
                // 5-5-5 layout: red in bits 10 to 14, green in 5 to 9, blue in 0 to 4, and bit 15
                // as alpha.
                RedMask = 0x7C00;
                GreenMask = 0x3E0;
                BlueMask = 0x1F;
                AlphaMask = 0x8000;
            }
            else
            {
                RedMask = 0xFF0000;
                GreenMask = 0xFF00;
                BlueMask = 0xFF;
                // 0xFF000000 exceeds int.MaxValue, so unchecked is needed and the stored mask is
                // negative.
                AlphaMask = unchecked((int)0xFF000000);
            }
        }

        /// <summary>
        /// Fields are read only as far as headerBytes reaches. Anything beyond the buffer keeps its
        /// default, so a 40-byte header leaves all V4 fields at zero or null.
        /// </summary>
        internal BitmapV4Header(byte[] headerBytes)
            : base(headerBytes)
        {
            if (headerBytes.Length < BitmapInfoHeaderSizeV2)
            {
                return;
            }

            // Masks at 40, 44 and 48 need at least 52 bytes.
            RedMask = BitConverter.ToInt32(headerBytes, 40);
            GreenMask = BitConverter.ToInt32(headerBytes, 44);
            BlueMask = BitConverter.ToInt32(headerBytes, 48);
            if (headerBytes.Length < BitmapInfoHeaderSizeV3)
            {
                return;
            }

            // The alpha mask at 52 needs at least 56 bytes.
            AlphaMask = BitConverter.ToInt32(headerBytes, 52);
            if (headerBytes.Length < BitmapInfoHeaderSizeV4)
            {
                return;
            }

            // CSType, the endpoints and gamma at 96 to 107 need the full 108 bytes.
            CSType = BitConverter.ToInt32(headerBytes, 56);
            Endpoints = new CieCoordinatesTriple(headerBytes);
            GammaRed = BitConverter.ToInt32(headerBytes, 96);
            GammaGreen = BitConverter.ToInt32(headerBytes, 100);
            GammaBlue = BitConverter.ToInt32(headerBytes, 104);
        }

        /// <summary>
        /// Gets or sets the bitmask that specifies the red component of each pixel
        /// </summary>
        public int RedMask { get => this.redMask; set => redMask = value; }

        /// <summary>
        /// Gets or sets the bitmask that specifies the green component of each pixel
        /// </summary>
        public int GreenMask { get => this.greenMask; set => greenMask = value; }

        /// <summary>
        /// Gets or sets the bitmask that specifies the blue component of each pixel
        /// </summary>
        public int BlueMask { get => this.blueMask; set => blueMask = value; }

        /// <summary>
        /// Gets or sets the bitmask that specifies the alpha component of each pixel
        /// </summary>
        public int AlphaMask { get => this.alphaMask; set => alphaMask = value; }

        /// <summary>
        /// Gets or sets the color space type.
        /// </summary>
        public int CSType { get => this.cSType; set => cSType = value; }

        /// <summary>
        /// Gets or sets the endpoints.
        /// </summary>
        /// <value>
        /// The endpoints.
        /// </value>
        public CieCoordinatesTriple Endpoints { get => this.endPoints; set => endPoints = value; }

        /// <summary>
        /// Gets or sets the gamma red.
        /// </summary>
        /// <value>
        /// The gamma red.
        /// </value>
        public int GammaRed { get => this.gammaRed; set => gammaRed = value; }

        /// <summary>
        /// Gets or sets the gamma green.
        /// </summary>
        /// <value>
        /// The gamma green.
        /// </value>
        public int GammaGreen { get => this.gammaGreen; set => gammaGreen = value; }

        /// <summary>
        /// Gets or sets the gamma blue.
        /// </summary>
        /// <value>
        /// The gamma blue.
        /// </value>
        public int GammaBlue { get => this.gammaBlue; set => gammaBlue = value; }

        /// <summary>
        /// Copies from the first argument into the second. Only V4 fields are copied; the core and
        /// info fields are left as they are.
        /// </summary>
        internal static void CopyFrom(BitmapV4Header original, BitmapV4Header decodedHeader)
        {
            decodedHeader.RedMask = original.RedMask;
            decodedHeader.GreenMask = original.GreenMask;
            decodedHeader.BlueMask = original.BlueMask;
            decodedHeader.AlphaMask = original.AlphaMask;
            decodedHeader.CSType = original.CSType;
            decodedHeader.Endpoints = original.Endpoints;
            decodedHeader.GammaRed = original.GammaRed;
            decodedHeader.GammaGreen = original.GammaGreen;
            decodedHeader.GammaBlue = original.GammaBlue;
        }

        internal override void WriteHeader(StreamContainer inputStream)
        {
            // Uncompressed 32-bit output is switched to BitFields so the masks written below
            // apply. This changes this header's own compression. It must run before
            // base.WriteHeader, which writes that field.
            if (this.BitmapCompression == 0 && this.BitsPerPixel == 32)
            {
                this.BitmapCompression = (uint)BitmapCompressions.BitFields;
            }

            base.WriteHeader(inputStream);
            // A second writer on the same stream continues right after the 40 bytes written by the
            // base.
            var writer = new BinaryWriter(inputStream.Stream);
            writer.Write(RedMask);
            writer.Write(GreenMask);
            writer.Write(BlueMask);
            writer.Write(AlphaMask);
            writer.Write(CSType);

            // Null endpoints are written as nine zero ints (36 bytes), so the total stays
            // 40+16+4+36+12 = 108 bytes.
            if (Endpoints != null)
            {
                Endpoints.Write(inputStream);
            }
            else
            {
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
            }

            writer.Write(GammaRed);
            writer.Write(GammaGreen);
            writer.Write(GammaBlue);
        }
    }
}
