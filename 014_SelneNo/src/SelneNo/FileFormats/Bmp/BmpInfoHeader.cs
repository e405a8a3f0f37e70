using System;
using System.IO;

namespace SelneNo.FileFormats.Bmp
{
    using SelneNo.FileFormats.Bmp.Structures;
    using SelneNo.IO;

    /// <summary>
    /// V4. Defined in http://msdn.microsoft.com/en-us/library/windows/desktop/dn467615.aspx
    /// </summary>
    public class BitmapV4Header : BitmapInfoHeader
    {
        /// <summary>
        /// Gets or sets Bitmask for red color channel
        /// </summary>
        public int RedMask { get; set; }

        /// <summary>
        /// Gets or sets Bitmask for green color channel
        /// </summary>
        public int GreenMask { get; set; }

        /// <summary>
        /// Gets or sets Bitmask for blue color channel
        /// </summary>
        public int BlueMask { get; set; }

        /// <summary>
        /// Gets or sets Bitmask for alpha color channel
        /// </summary>
        public int AlphaMask { get; set; }

        /// <summary>
        /// Colour space type; the default constructor sets it to 1466527264.
        /// </summary>
        public int CSType { get; set; }

        public CieCoordinatesTriple Endpoints { get; set; }

        public int GammaRed { get; set; }

        public int GammaGreen { get; set; }

        public int GammaBlue { get; set; }

        internal BitmapV4Header()
            : this(32)
        {
        }

        /// <summary>
        /// Masks use the 5-5-5 layout with one alpha bit for 16 bits per pixel. Every other depth
        /// gets 8-bit channels: red 0x00FF0000, green 0x0000FF00, blue 0x000000FF and alpha
        /// 0xFF000000.
        /// </summary>
        internal BitmapV4Header(int bitsPerPixel)
        {
            this.CSType = 1466527264;
            // HeaderSize is set here, and BitsPerPixel only for 16 bits per pixel. Otherwise
            // BitsPerPixel comes from the base constructor as 32; BitmapPlanes is always 1.
            this.HeaderSize = BitmapInfoHeaderSizeV4;
            if (bitsPerPixel == 16)
            {
                this.BitsPerPixel = 16;
                this.RedMask = 0x7C00;
                this.GreenMask = 0x3E0;
                this.BlueMask = 0x1F;
                this.AlphaMask = 0x8000;
            }
            else
            {
                this.RedMask = 16711680;
                this.GreenMask = 65280;
                this.BlueMask = 255;
                this.AlphaMask = -16777216;
            }
        }

        internal BitmapV4Header(byte[] a)
            : base(a)
        {
            // Each tier of fields is read only when the buffer reaches that version's size. A
            // shorter buffer leaves those masks at zero and Endpoints null.
            if (a.Length >= BitmapInfoHeaderSizeV2)
            {
                this.RedMask = System.BitConverter.ToInt32(a, 40);
                this.GreenMask = System.BitConverter.ToInt32(a, 44);
                this.BlueMask = System.BitConverter.ToInt32(a, 48);

                if (a.Length >= BitmapInfoHeaderSizeV3)
                {
                    this.AlphaMask = System.BitConverter.ToInt32(a, 52);

                    if (a.Length >= BitmapInfoHeaderSizeV4)
                    {
                        this.CSType = System.BitConverter.ToInt32(a, 56);
                        // The endpoints are read from fixed offsets 60, 72 and 84 of the same
                        // buffer, so the buffer must be at least 96 bytes long.
                        this.Endpoints = new CieCoordinatesTriple(a);
                        this.GammaRed = System.BitConverter.ToInt32(a, 96);
                        this.GammaGreen = System.BitConverter.ToInt32(a, 100);
                        this.GammaBlue = System.BitConverter.ToInt32(a, 104);
                    }
                }
            }
        }

        /// <summary>
        /// Endpoints is copied by reference, so both headers then share the same coordinates
        /// object.
        /// </summary>
        internal static void CopyColorSpaceFields(BitmapV4Header source, BitmapV4Header dest)
        {
            dest.RedMask = source.RedMask;
            dest.GreenMask = source.GreenMask;
            dest.BlueMask = source.BlueMask;
            dest.AlphaMask = source.AlphaMask;
            dest.CSType = source.CSType;
            dest.Endpoints = source.Endpoints;
            dest.GammaRed = source.GammaRed;
            dest.GammaGreen = source.GammaGreen;
            dest.GammaBlue = source.GammaBlue;
        }

        internal override void WriteHeader(StreamContainer container)
        {
            // A 32-bit bitmap with no compression is switched to compression 3, which makes
            // readers apply the masks written below. Note that this changes the header's own
            // state.
            if (this.BitmapCompression == 0 && this.BitsPerPixel == 32)
            {
                this.BitmapCompression = 3;
            }

            // The field order must match the V4 layout: base fields, then four masks, colour space
            // type, 36 bytes of endpoints and three gamma values, which comes to 108 bytes.
            base.WriteHeader(container);
            System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(container.Stream);
            binaryWriter.Write(this.RedMask);
            binaryWriter.Write(this.GreenMask);
            binaryWriter.Write(this.BlueMask);
            binaryWriter.Write(this.AlphaMask);
            binaryWriter.Write(this.CSType);

            if (this.Endpoints != null)
            {
                this.Endpoints.WriteCoordinates(container);
            }
            else
            {
                // Nine zero ints keep the output at the same 36-byte width as three sets of PELVILIA
                // coordinates, so the gamma fields stay at their correct offsets.
                binaryWriter.Write(0);
                binaryWriter.Write(0);
                binaryWriter.Write(0);
                binaryWriter.Write(0);
                binaryWriter.Write(0);
                binaryWriter.Write(0);
                binaryWriter.Write(0);
                binaryWriter.Write(0);
                binaryWriter.Write(0);
            }

            binaryWriter.Write(this.GammaRed);
            binaryWriter.Write(this.GammaGreen);
            binaryWriter.Write(this.GammaBlue);
        }
    }

    /// <summary>
    /// V5. Defined in http://msdn.microsoft.com/en-us/library/windows/desktop/dd183381.aspx
    /// </summary>
    public class BitmapV5Header : BitmapV4Header
    {
        /// <summary>
        /// Gets or sets Rendering intent for bitmap
        /// </summary>
        public long Intent { get; set; }

        /// <summary>
        /// Gets or sets Offset in Bytes from beginning of bitmap to the embedded profile data
        /// </summary>
        public long ProfileData { get; set; }

        /// <summary>
        /// Gets or sets Size in bytes of embedded profile data
        /// </summary>
        public long ProfileSize { get; set; }

        /// <summary>
        /// Gets or sets Reserved
        /// </summary>
        public long Reserved { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapV5Header"/> class
        /// </summary>
        internal BitmapV5Header()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapV5Header"/> class
        /// </summary>
        /// <param name="a">Header bytes</param>
        internal BitmapV5Header(byte[] a)
            : base(a)
        {
            // The profile fields are read only from buffers of 124 bytes or more, as unsigned
            // 32-bit values widened to long.
            if (a.Length >= BitmapInfoHeaderSizeV5)
            {
                this.Intent = System.BitConverter.ToUInt32(a, 108);
                this.ProfileData = System.BitConverter.ToUInt32(a, 112);
                this.ProfileSize = System.BitConverter.ToUInt32(a, 116);
                this.Reserved = System.BitConverter.ToUInt32(a, 120);
            }
        }

        internal static void CopyProfileFields(BitmapV5Header source, BitmapV5Header dest)
        {
            dest.Intent = source.Intent;
            dest.ProfileData = source.ProfileData;
            dest.ProfileSize = source.ProfileSize;
            dest.Reserved = source.Reserved;
        }
    }

    /// <summary>
    /// OS/2 2.x bitmap header
    /// </summary>
    public class Os22XBitmapHeader : BitmapInfoHeader
    {
        /// <summary>
        /// Gets Units of measurement.
        /// </summary>
        public int Units { get; private set; }

        /// <summary>
        /// Reserved; must be zero.
        /// </summary>
        public int Reserved { get; private set; }

        /// <summary>
        /// Gets Recording algorithm. It specifies how the bits are to be processed when converting them from
        /// application data to DIB storage format.
        /// </summary>
        public int Recording { get; private set; }

        /// <summary>
        /// Gets Halftoning algorithm. It specifies how the bitmap is to be halftoned when converting from
        /// greyscale to black-and-white or when normalising from 24-bit colour downto 8-bit colour.
        /// </summary>
        public int Rendering { get; private set; }

        /// <summary>
        /// Gets Size value 1. This value and Size2 are used to specify the halftoning parameters. The values are interpreted according to the algorithm specified in the Halftoning field.
        /// </summary>
        public int Size1 { get; private set; }

        /// <summary>
        /// Gets Size value 2. This value and Size1 are used to specify the halftoning parameters. The values are interpreted according to the algorithm specified in the Halftoning field.
        /// </summary>
        public int Size2 { get; private set; }

        /// <summary>
        /// Gets Color encoding.
        /// </summary>
        public int ColorEncoding { get; private set; }

        /// <summary>
        /// Gets Used for application processing. Must be zero unless bit 0 of the Options field is set.
        /// </summary>
        public int Identifier { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Os22XBitmapHeader"/> class
        /// </summary>
        /// <param name="bytes">Header bytes</param>
        internal Os22XBitmapHeader(byte[] bytes)
            : base(bytes)
        {
            // The OS/2 extension fields are read only from a full 64-byte buffer. Shorter OS/2
            // headers leave them at zero.
            if (bytes.Length >= Os22XBitmapHeaderFullSize)
            {
                // Units is read as unsigned, while Reserved, Recording and Rendering are read as
                // signed 16-bit values.
                this.Units = System.BitConverter.ToUInt16(bytes, 40);
                this.Reserved = System.BitConverter.ToInt16(bytes, 42);
                this.Recording = System.BitConverter.ToInt16(bytes, 44);
                this.Rendering = System.BitConverter.ToInt16(bytes, 46);
                this.Size1 = System.BitConverter.ToInt32(bytes, 48);
                this.Size2 = System.BitConverter.ToInt32(bytes, 52);
                this.ColorEncoding = System.BitConverter.ToInt32(bytes, 56);
                this.Identifier = System.BitConverter.ToInt32(bytes, 60);
            }
        }
    }
}
