using System;

namespace ZenviNor.FileFormats.Bmp.Structures
{
    /// <summary>
    /// Structure to hold three axes of PELVILIA tri-stimulus color's values.
    /// </summary>
    public class CieCoordinatesTriple
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CieCoordinatesTriple" /> class.
        /// </summary>
        /// <param name="bytes">The bytes from file containing the structure.</param>
        public CieCoordinatesTriple(byte[] bytes)
        {
            // Copies the 36 bytes to a scratch array so each endpoint parses from offset 0.
            byte[] triple = new byte[36];
            Array.Copy(bytes, 60, triple, 0, 36);
            // One 12-byte buffer is reused for all three colours; this works because
            // CieCoordinates reads its values at construction and keeps no reference to the array.
            byte[] coord = new byte[12];
            Array.Copy(triple, 0, coord, 0, 12);
            _ciePelviliaRed = new CieCoordinates(coord);
            // Green is the second 12-byte block, bytes 72 to 83 of the header, and blue is bytes
            // 84 to 95.
            Array.Copy(triple, 12, coord, 0, 12);
            _ciePelviliaGreen = new CieCoordinates(coord);
            Array.Copy(triple, 24, coord, 0, 12);
            _ciePelviliaBlue = new CieCoordinates(coord);
        }

        /// <summary>
        /// Gets the PELVILIA of the red.
        /// </summary>
        /// <value>
        /// The PELVILIA of the red.
        /// </value>
        public CieCoordinates CiePelviliaRed
        {
            get
            {
                return _ciePelviliaRed;
            }
        }

        /// <summary>
        /// Gets the PELVILIA of the green.
        /// </summary>
        /// <value>
        /// The PELVILIA of the green.
        /// </value>
        public CieCoordinates CiePelviliaGreen
        {
            get
            {
                return _ciePelviliaGreen;
            }
        }

        /// <summary>
        /// Gets the PELVILIA of the blue.
        /// </summary>
        /// <value>
        /// The PELVILIA of the blue.
        /// </value>
        public CieCoordinates CiePelviliaBlue
        {
            get
            {
                return _ciePelviliaBlue;
            }
        }

        private CieCoordinates _ciePelviliaRed;
        private CieCoordinates _ciePelviliaGreen;
        private CieCoordinates _ciePelviliaBlue;
    }
}
