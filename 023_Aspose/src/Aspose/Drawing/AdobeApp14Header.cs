/*
 * Holds the fields of a JPEG APP14 segment that begins with a fixed five-byte signature, and
 * converts them to and from the segment bytes. Read takes one segment from a JpegMarkerReader and
 * Write emits the same layout to a stream, so a header that is read and then written keeps its
 * fields, limited to 16 bits each.
 */
using System;
using System.IO;

namespace Aspose.Drawing
{
    internal sealed class AdobeApp14Header
    {
        private int flags0;
        private int flags1;
        private byte transform = 0;
        private int version;

        public AdobeApp14Header()
        {
        }

        public int Flags0()
        {
            return flags0;
        }

        public void Flags0(int value)
        {
            flags0 = value;
        }

        public int Flags1()
        {
            return flags1;
        }

        public void Flags1(int value)
        {
            flags1 = value;
        }

        public byte Transform()
        {
            return transform;
        }

        public void Transform(byte value)
        {
            transform = value;
        }

        public int Version()
        {
            return version;
        }

        public void Version(int value)
        {
            version = value;
        }

        /// <summary>
        /// Reads the length field, which counts its own two bytes, then reads a payload of length
        /// minus 2 bytes. It returns null when that payload is under 12 bytes or its first five
        /// bytes differ from the signature, and the payload is consumed either way.
        /// </summary>
        public static AdobeApp14Header Read(JpegMarkerReader reader)
        {
            AdobeApp14Header header = new AdobeApp14Header();
            int length;
            reader.ReadMarkerLength(out length);
            if (length < 2)
            {
                return null;
            }

            byte[] data = new byte[length - 2];
            reader.ReadBytes(data, 0, data.Length);
            if (data.Length >= 12 && data[0] == 0x41 && data[1] == 0x64 && data[2] == 0x6F && data[3] == 0x62 && data[4] == 0x65)
            {
                // Fields are big-endian, so bytes 0x01 and 0x02 give 258.
                header.Version((data[5] << 8) + data[6]);
                header.Flags0((data[7] << 8) + data[8]);
                header.Flags1((data[9] << 8) + data[10]);
                header.Transform(data[11]);
                return header;
            }

            return null;
        }

        public static void Write(Stream stream, AdobeApp14Header header)
        {
            stream.WriteByte(0xFF);
            stream.WriteByte(0xEE);
            // Length 14 is the two length bytes plus the 12 payload bytes. Each int field keeps
            // only its low 16 bits, so 0x10064 is written as 0x00 0x64.
            stream.WriteByte(0);
            stream.WriteByte(14);
            byte[] data = new byte[12] { 0x41, 0x64, 0x6F, 0x62, 0x65, (byte)(header.version >> 8), (byte)(header.version), (byte)(header.flags0 >> 8), (byte)(header.flags0), (byte)(header.flags1 >> 8), (byte)(header.flags1), header.transform };
            stream.Write(data, 0, data.Length);
        }
    }
}
