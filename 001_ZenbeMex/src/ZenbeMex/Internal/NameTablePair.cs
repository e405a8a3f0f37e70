/*
 * Reads two lower-cased strings from a data buffer. For each string, the start offset is an Int32
 * stored in a header buffer, and the string runs from there up to the next zero byte or the end of
 * the buffer. It is decoded with the given encoding.
 */
using System;

namespace ZenbeMex.Internal
{
    internal sealed class NameTablePair
    {
        private NameTablePair(string primary, string secondary)
        {
            primaryKey = primary;
            secondaryKey = secondary;
        }

        internal static NameTablePair Create(byte[] header, byte[] data, System.Text.Encoding encoding)
        {
            // Missing buffers give a null pair instead of an exception.
            if (header == null || data == null)
                return null;

            string secondary = ReadString(header, data, 104, encoding);
            secondary = secondary.ToLowerInvariant();
            string primary = ReadString(header, data, 96, encoding).ToLowerInvariant();
            return new NameTablePair(primary, secondary);
        }

        /// <summary>
        ///Returns the lower-cased primary name.
        /// </summary>
        internal string GetPrimaryKey()
        {
            return primaryKey;
        }

        /// <summary>
        ///Returns the lower-cased secondary name.
        /// </summary>
        internal string GetSecondaryKey()
        {
            return secondaryKey;
        }

        private static string ReadString(byte[] header, byte[] data, int position, System.Text.Encoding encoding)
        {
            // The offset is read 8 bytes past the given position, in the machine's byte order, so
            // the primary name's offset comes from header bytes 104 to 107 and the secondary
            // name's offset from bytes 112 to 115.
            int start = BitConverter.ToInt32(header, position + 8);
            int end = start;
            while (end < data.Length && data[end] != 0)
                end++;

            return encoding.GetString(data, start, end - start);
        }

        private readonly string primaryKey;
        private readonly string secondaryKey;
    }
}
