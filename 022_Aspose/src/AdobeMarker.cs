/*
 * Parses and writes a 12-byte marker payload. Read starts at the big-endian length field and reads
 * the payload after it. It checks a five-byte signature, then unpacks three 16-bit values and one
 * byte. Write emits two marker bytes, a fixed length and the same payload layout. Because Read
 * begins at the length, the caller must already have consumed the two marker bytes that Write
 * emits.
 */
using System;
using System.IO;

internal sealed class AdobeMarker
{
    private int flags0;
    private int flags1;
    private byte colorTransform;
    private int version;

    public AdobeMarker()
    {
    }

    public int Flags0()
    {
        return this.flags0;
    }

    public void Flags0(int value)
    {
        this.flags0 = value;
    }

    public int Flags1()
    {
        return this.flags1;
    }

    public void Flags1(int value)
    {
        this.flags1 = value;
    }

    public byte ColorTransform()
    {
        return this.colorTransform;
    }

    public void ColorTransform(byte value)
    {
        this.colorTransform = value;
    }

    public int Version()
    {
        return this.version;
    }

    public void Version(int value)
    {
        this.version = value;
    }

    public static AdobeMarker Read(JpegStreamReader reader)
    {
        AdobeMarker marker = new AdobeMarker();
        int num;
        reader.ReadUInt16(out num);
        // The length counts its own two bytes, so the payload is num - 2 bytes. Math.Max keeps a
        // length below 2 from giving a negative array size.
        byte[] numArray = new byte[Math.Max(num - 2, 0)];
        reader.Read(numArray, 0, numArray.Length);
        // A payload shorter than 12 bytes or with a different signature yields null. Bytes past
        // the 12th are consumed but ignored.
        if (numArray.Length < 12 || numArray[0] != 65 || numArray[1] != 100 || numArray[2] != 111 || numArray[3] != 98 || numArray[4] != 101)
        {
            return null;
        }
        // Big-endian pair, for example bytes 0x01, 0x02 give 258.
        marker.Version((numArray[5] << 8) + numArray[6]);
        marker.Flags0((numArray[7] << 8) + numArray[8]);
        marker.Flags1((numArray[9] << 8) + numArray[10]);
        marker.ColorTransform(numArray[11]);
        return marker;
    }

    public static void Write(Stream stream, AdobeMarker marker)
    {
        stream.WriteByte(255);
        stream.WriteByte(238);
        // Length 14 is the 2 length bytes plus the 12 payload bytes written below, which matches
        // Read's num - 2. Each int field keeps only its low 16 bits.
        stream.WriteByte(0);
        stream.WriteByte(14);
        byte[] chrArray = new byte[] { 65, 100, 111, 98, 101, (byte)(marker.version >> 8 & 255), (byte)(marker.version & 255), (byte)(marker.flags0 >> 8 & 255), (byte)(marker.flags0 & 255), (byte)(marker.flags1 >> 8 & 255), (byte)(marker.flags1 & 255), marker.colorTransform };
        stream.Write(chrArray, 0, chrArray.Length);
    }
}
