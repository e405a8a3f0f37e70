/*
 * Holds three CieCoordinates values read from one byte array at fixed offsets and writes them back
 * to a stream. The constructor is the only place the fields are set, so the getters and Write
 * always see the same three values.
 */
namespace SelneNo.FileFormats.Bmp.Structures
{
    public class CieCoordinatesTriple
    {
        readonly CieCoordinates red;
        readonly CieCoordinates green;
        readonly CieCoordinates blue;
        public CieCoordinatesTriple(byte[] bytes)
        {
            // The offsets are 60, 72 and 84, so each entry starts 12 bytes after the one before
            // it.
            red = new CieCoordinates(bytes, 60);
            green = new CieCoordinates(bytes, 60 + 12);
            blue = new CieCoordinates(bytes, 60 + 12 + 12);
        }

        public CieCoordinates CiePelviliaRed
        {
            get
            {
                return red;
            }
        }
        public CieCoordinates CiePelviliaGreen
        {
            get
            {
                return green;
            }
        }
        public CieCoordinates CiePelviliaBlue
        {
            get
            {
                return blue;
            }
        }
        internal void Write(StreamContainer stream)
        {
            // Writing in red, green, blue order matches the order of the read offsets.
            red.WriteTo(stream);
            green.WriteTo(stream);
            blue.WriteTo(stream);
        }
    }
}
