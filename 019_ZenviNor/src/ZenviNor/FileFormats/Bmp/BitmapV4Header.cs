using System;
using ZenviNor.FileFormats.Bmp.Structures;

namespace ZenviNor.FileFormats.Bmp
{
    /// <summary>
    /// Bitmap header version 4 structure.
    /// </summary>
    /// <seealso cref="ZenviNor.FileFormats.Bmp.BitmapInfoHeader" />
    public class BitmapV4Header : BitmapInfoHeader
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapV4Header"/> class.
        /// </summary>
        internal BitmapV4Header()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapV4Header"/> class.
        /// </summary>
        /// <param name="bytes">The bytes from file containing the structure.</param>
        internal BitmapV4Header(byte[] bytes)
            : base(bytes)
        {
            // A short array leaves masks, colour space, endpoints and gamma at their defaults, and
            // Endpoints stays null.
            if (bytes.Length < BitmapInfoHeaderSizeV4)
                return;

            // Masks sit right after the 40-byte base header, four 32-bit values at offsets 40 to
            // 52.
            RedMask = BitConverter.ToUInt32(bytes, 40); // Mask identifying bits of red component 
            GreenMask = BitConverter.ToUInt32(bytes, 44); // Mask identifying bits of green component 
            BlueMask = BitConverter.ToUInt32(bytes, 48); // Mask identifying bits of blue component 
            AlphaMask = BitConverter.ToUInt32(bytes, 52); // Mask identifying bits of alpha component 
            // The colour space tag is stored raw as read.
            CSType = BitConverter.ToUInt32(bytes, 56); // Colour space of the DIB 
            // The endpoints take 36 bytes at offsets 60 to 95; the triple copies them out of this
            // same array.
            Endpoints = new CieCoordinatesTriple(bytes); // Specifies the CIEXYZ position of the three colour endpoints
            // Gamma values follow the endpoints at offset 96, 60 + 36, and are kept in their raw
            // fixed-point form.
            GammaRed = BitConverter.ToUInt32(bytes, 96); // Toned response curve for red 
            GammaGreen = BitConverter.ToUInt32(bytes, 100); // Toned response curve for green 
            GammaBlue = BitConverter.ToUInt32(bytes, 104); // Toned response curve for blue 
        }

        /// <summary>
        /// Gets or sets the mask identifying bits of red component.
        /// </summary>
        /// <value>
        /// The mask identifying bits of red component.
        /// </value>
        public long RedMask
        {
            get { return _redMask; }
            set { _redMask = value; }
        }

        /// <summary>
        /// Gets or sets the mask identifying bits of green component.
        /// </summary>
        /// <value>
        /// The mask identifying bits of green component.
        /// </value>
        public long GreenMask
        {
            get { return _greenMask; }
            set { _greenMask = value; }
        }

        /// <summary>
        /// Gets or sets the mask identifying bits of blue component.
        /// </summary>
        /// <value>
        /// The mask identifying bits of blue component.
        /// </value>
        public long BlueMask
        {
            get { return _blueMask; }
            set { _blueMask = value; }
        }

        /// <summary>
        /// Gets or sets the mask identifying bits of alpha component.
        /// </summary>
        /// <value>
        /// The mask identifying bits of alpha component.
        /// </value>
        public long AlphaMask
        {
            get { return _alphaMask; }
            set { _alphaMask = value; }
        }

        /// <summary>
        /// Gets or sets the color space of the DIB.
        /// </summary>
        /// <value>
        /// The color space of the DIB.
        /// </value>
        public long CSType
        {
            get { return _cSType; }
            set { _cSType = value; }
        }

        /// <summary>
        /// Gets or sets the three axes of PELVILIA tri-stimulus data that become the end points of color space.
        /// </summary>
        /// <value>
        /// The three axes of PELVILIA tri-stimulus data .
        /// </value>
        public CieCoordinatesTriple Endpoints
        {
            get { return _endpoints; }
            set { _endpoints = value; }
        }

        /// <summary>
        /// Gets or sets the 16^16 format gamma value for red.
        /// </summary>
        /// <value>
        /// The 16^16 format gamma value for red.
        /// </value>
        public long GammaRed
        {
            get { return _gammaRed; }
            set { _gammaRed = value; }
        }

        /// <summary>
        /// Gets or sets the 16^16 format gamma value for green.
        /// </summary>
        /// <value>
        /// The 16^16 format gamma value for green.
        /// </value>
        public long GammaGreen
        {
            get { return _gammaGreen; }
            set { _gammaGreen = value; }
        }

        /// <summary>
        /// Gets or sets the 16^16 format gamma value for blue.
        /// </summary>
        /// <value>
        /// The 16^16 format gamma value for blue.
        /// </value>
        public long GammaBlue
        {
            get { return _gammaBlue; }
            set { _gammaBlue = value; }
        }

        private long _redMask;
        private long _greenMask;
        private long _blueMask;
        private long _alphaMask;
        private long _cSType;
        private CieCoordinatesTriple _endpoints;
        private long _gammaRed;
        private long _gammaGreen;
        private long _gammaBlue;
    }
}
