/*
 * Recognises CHM input by checking a signature through j, skipping 24 bytes, then comparing two
 * 16-byte GUID sequences byte by byte. A full match yields a Chm format info with ASCII encoding,
 * and any mismatch yields null.
 */
using System.Buffers.Binary;
using System.Text;
using ZenbeMex.Loading;

namespace ZenbeMex.Loading
{
    /// <summary>
    /// Detects CHM files by their header.
    /// </summary>
    internal static class ChmFormatDetector
    {
        private static readonly byte[] FirstHeaderGuid = { 0x10, 0xFD, 0x01, 0x7C, 0xAA, 0x7B, 0xD0, 0x11, 0x9E, 0x0C, 0x00, 0xA0, 0xC9, 0x22, 0xE6, 0xEC };
        private static readonly byte[] SecondHeaderGuid = { 0x11, 0xFD, 0x01, 0x7C, 0xAA, 0x7B, 0xD0, 0x11, 0x9E, 0x0C, 0x00, 0xA0, 0xC9, 0x22, 0xE6, 0xEC };

        internal static FileFormatInfo Detect(tu reader)
        {
            reader.Y();

            if (!reader.j(YFP.O(-746353365)))
                return null;

            // Skip 24 bytes of header fields that precede the GUIDs.
            reader.w().Position += 24;

            // A byte is read only while L() returns true; a false L() or any differing byte
            // rejects the file.
            foreach (byte dr in FirstHeaderGuid)
            {
                if (!reader.L() || dr != (byte)reader.w().ReadByte())
                    return null;
            }

            // The second GUID must directly follow the first, because the stream has already
            // advanced 16 bytes past the skipped fields.
            foreach (byte er in SecondHeaderGuid)
            {
                if (!reader.L() || er != (byte)reader.w().ReadByte())
                    return null;
            }

            FileFormatInfo gr = new FileFormatInfo();
            gr.V(LoadFormat.Chm);
            gr.U(Encoding.ASCII);

            return gr;
        }
    }
}
