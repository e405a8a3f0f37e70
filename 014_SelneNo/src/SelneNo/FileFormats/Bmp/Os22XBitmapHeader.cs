/*
 * Reads eight extra header fields from a raw byte array after the base class has been built from
 * the same bytes. Only when the array holds at least 64 bytes are the values read, from offsets 40
 * through 63, and stored through private setters. Only the constructor calls those setters, so the
 * values are fixed once the object is built. For a shorter array they stay 0.
 */
namespace SelneNo.FileFormats.Bmp
{
    public class Os22XBitmapHeader : BitmapInfoHeader
    {
        private int units;

        private int reserved;

        private int recording;

        private int rendering;

        private int size1;

        private int size2;

        private int colorEncoding;

        private int identifier;

        internal Os22XBitmapHeader(byte[] bytes)
            : base(bytes)
        {
            // The eight fields span bytes 40 to 63 (2+2+2+2+4+4+4+4 = 24 bytes), so 64 is the
            // smallest length that holds them all; a 40-byte array leaves every field at 0.
            if (bytes.Length >= 64)
            {
                // Units is read unsigned, so bytes FF FF give 65535, while the next three use
                // ToInt16 and the same bytes give -1 after widening to int; BitConverter follows
                // the machine's byte order.
                SetUnits(System.BitConverter.ToUInt16(bytes, 40));
                SetReserved(System.BitConverter.ToInt16(bytes, 42));
                SetRecording(System.BitConverter.ToInt16(bytes, 44));
                SetRendering(System.BitConverter.ToInt16(bytes, 46));
                // The last four fields are full 32-bit signed reads at 4-byte steps.
                SetSize1(System.BitConverter.ToInt32(bytes, 48));
                SetSize2(System.BitConverter.ToInt32(bytes, 52));
                SetColorEncoding(System.BitConverter.ToInt32(bytes, 56));
                SetIdentifier(System.BitConverter.ToInt32(bytes, 60));
            }
        }

        /// <summary>
        /// Read-only from outside; the value comes from the constructor or stays 0.
        /// </summary>
        public int Units
        {
            get
            {
                return units;
            }
        }

        private void SetUnits(int value)
        {
            units = value;
        }

        public int Reserved
        {
            get
            {
                return reserved;
            }
        }

        private void SetReserved(int value)
        {
            reserved = value;
        }

        public int Recording
        {
            get
            {
                return recording;
            }
        }

        private void SetRecording(int value)
        {
            recording = value;
        }

        public int Rendering
        {
            get
            {
                return rendering;
            }
        }

        private void SetRendering(int value)
        {
            rendering = value;
        }

        public int Size1
        {
            get
            {
                return size1;
            }
        }

        private void SetSize1(int value)
        {
            size1 = value;
        }

        public int Size2
        {
            get
            {
                return size2;
            }
        }

        private void SetSize2(int value)
        {
            size2 = value;
        }

        public int ColorEncoding
        {
            get
            {
                return colorEncoding;
            }
        }

        private void SetColorEncoding(int value)
        {
            colorEncoding = value;
        }

        public int Identifier
        {
            get
            {
                return identifier;
            }
        }

        private void SetIdentifier(int value)
        {
            identifier = value;
        }
    }
}
