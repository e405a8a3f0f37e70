using System;
using System.Linq;

namespace ZenviNor.FileFormats.Bmp.Structures
{
    /// <summary>
    /// Cie coordinates structure.
    /// </summary>
    public class CieCoordinates
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CieCoordinates" /> class.
        /// </summary>
        /// <param name="bytes">The bytes from file containing the structure.</param>
        public CieCoordinates(byte[] bytes)
        {
            // Values are kept as raw fixed-point integers widened to long, so parsed values stay
            // in 0 to 4294967295.
            CieCoordinatesX = BitConverter.ToUInt32(bytes, 0);
            CieCoordinatesY = BitConverter.ToUInt32(bytes, 4);
            CieCoordinatesZ = BitConverter.ToUInt32(bytes, 8);
        }

        /// <summary>
        /// Gets or sets the x position of the endpoint.
        /// </summary>
        /// <value>
        /// The x position of the endpoint.
        /// </value>
        public long CieCoordinatesX
        {
            get { return _cieCoordinatesX; }
            set { _cieCoordinatesX = value; }
        }

        /// <summary>
        /// Gets or sets the y position of the endpoint.
        /// </summary>
        /// <value>
        /// The y position of the endpoint.
        /// </value>
        public long CieCoordinatesY
        {
            get { return _cieCoordinatesY; }
            set { _cieCoordinatesY = value; }
        }

        /// <summary>
        /// Gets or sets the z position of the endpoint.
        /// </summary>
        /// <value>
        /// The z position of the endpoint.
        /// </value>
        public long CieCoordinatesZ
        {
            get { return _cieCoordinatesZ; }
            set { _cieCoordinatesZ = value; }
        }

        private long _cieCoordinatesX;
        private long _cieCoordinatesY;
        private long _cieCoordinatesZ;
    }
}
