/*
 * Splits an ICC profile stream into JPEG APP2 segments for writing, and extracts the profile bytes
 * from one segment when reading. Each written segment holds a fixed 12-byte identifier, its
 * 1-based index and the total segment count, then the data. ReadIccProfile checks the identifier
 * and skips the two counters.
 */
using System.IO;
using System.Text;

internal static class IccProfileChunks
{
    public static void WriteIccProfileChunks(Stream sourceStream, Stream destinationStream)
    {
        sourceStream.Seek(0, SeekOrigin.Begin);
        // Each segment holds at most 65515 data bytes, so a 100000-byte profile becomes 2 segments
        // of 65515 and 34485 bytes.
        long segmentsCount = IntMath.CeilDivide((int)sourceStream.Length, 65515);
        for (var i = 1; i <= segmentsCount; i++)
        {
            destinationStream.WriteByte(255);
            destinationStream.WriteByte(226);
            using (var ms = new MemoryStream())
            {
                var buffer = new byte[65515];
                var count = sourceStream.Read(buffer, 0, buffer.Length);
                byte[] segmentWrapBytes = { 73, 67, 67, 95, 80, 82, 79, 70, 73, 76, 69, 0 };
                ms.Write(segmentWrapBytes, 0, segmentWrapBytes.Length);
                ms.WriteByte((byte)i);
                ms.WriteByte((byte)segmentsCount);
                ms.Write(buffer, 0, count);
                // The length counts its own two bytes, the identifier, the counters and the data.
                // A full segment gives 2 + 12 + 2 + 65515 = 65531, which is written high byte
                // first.
                var iccLength = (int)ms.Length + 2;
                destinationStream.WriteByte((byte)(iccLength >> 8));
                destinationStream.WriteByte((byte)iccLength);
                destinationStream.Write(ms.ToArray(), 0, (int)ms.Length);
            }
        }
    }

    public static byte[] ReadIccProfile(JpegStreamReader container)
    {
        int length;
        container.TryReadMarker(out length);

        // Removing the length bytes, the identifier and the counters leaves the data size, so a
        // marker length of 100 gives 84 profile bytes. A size of zero or less returns null.
        length -= 2;

        var iccIdCode = new byte[12];
        container.ReadBytes(iccIdCode, 0, iccIdCode.Length);
        if (!Encoding.ASCII.GetString(iccIdCode, 0, iccIdCode.Length).StartsWith(StringDecoder.DecodeString(312991990)))
        {
            return null;
        }

        length -= iccIdCode.Length;

        // Read additional code (2 bytes)
        container.SkipBytes(2);
        length -= 2;

        // Block is too short to contain profile data.
        if (length <= 0)
        {
            return null;
        }

        var profileData = new byte[length];
        container.ReadBytes(profileData, 0, profileData.Length);

        return profileData;
    }
}
