using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GalnoRas.Parser.Detectors.Encoding
{
    /// <summary>
    /// Represents a text encoding detector that detects encoding of a stream.
    /// </summary>
    /// <remarks>
    /// This class is thread safe.
    /// </remarks>
    public sealed class EncodingDetector
    {
        #region Fields

        private readonly int preambleMaxLength;
        private readonly System.Text.Encoding defaultAnsiEncoding;
        private readonly List<System.Text.Encoding> knownEncodings;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EncodingDetector" /> class.
        /// </summary>
        /// <param name="defaultAnsiEncoding">The default ANSI encoding.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public EncodingDetector(System.Text.Encoding defaultAnsiEncoding)
        {
            if (defaultAnsiEncoding == null)
            {
                throw new ArgumentNullException("defaultAnsiEncoding");
            }

            this.defaultAnsiEncoding = defaultAnsiEncoding;
            this.knownEncodings = new List<System.Text.Encoding>();
            // Order matters: UTF-32 LE must be tried before UTF-16 LE, whose preamble begins the
            // same way and would match first otherwise.
            this.knownEncodings.Add(System.Text.Encoding.UTF32);
            this.knownEncodings.Add(new UTF32Encoding(true, true));
            this.knownEncodings.Add(System.Text.Encoding.BigEndianUnicode);
            this.knownEncodings.Add(System.Text.Encoding.Unicode);
            this.knownEncodings.Add(System.Text.Encoding.UTF8);

            // Starts at five so the buffer also covers the five bytes that IsUTF7 reads.
            int max = 5;
            foreach (System.Text.Encoding encoding in knownEncodings)
            {
                int length = encoding.GetPreamble().Length;
                if (length > max)
                {
                    max = length;
                }
            }

            this.preambleMaxLength = max;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the default ANSI encoding.
        /// </summary>
        public System.Text.Encoding DefaultAnsiEncoding
        {
            get { return this.defaultAnsiEncoding; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Detects an encoding of a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>
        /// Returns an encoding of a stream or null if encoding could not be detected.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">stream</exception>
        /// <remarks>Only Unicode encodings with <see cref="System.Text.Encoding.GetPreamble"/> are detected.</remarks>
        public System.Text.Encoding Detect(Stream stream)
        {
            return this.Detect(stream, false);
        }

        /// <summary>
        /// Detects an encoding of a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="detectByContent">True if encoding should be detected by stream content instead of preamble if possible.</param>
        /// <returns>
        /// Returns an encoding of a stream or null if encoding could not be detected.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">stream</exception>
        /// <exception cref="System.InvalidOperationException">Cannot detect encoding of an empty stream.</exception>
        /// <remarks>Many Unicode and ANSI encodings are detected if content detection is enabled.</remarks>
        public System.Text.Encoding Detect(Stream stream, bool detectByContent)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            Stream contentStream = stream;
            // Length is read, so the stream must be seekable; an empty stream throws instead of
            // returning null.
            if (contentStream.Length == 0)
            {
                throw new InvalidOperationException("Cannot detect encoding of an empty stream.");
            }

            System.Text.Encoding encoding = this.DetectByPreamble(contentStream);
            if (encoding == null)
            {
                if (detectByContent)
                {
                    encoding = this.DetectByContent(contentStream);
                }
            }

            return encoding;
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Checks if bytes exactly matches a sequence of values.
        /// </summary>
        /// <param name="contentBytes">The content bytes.</param>
        /// <param name="values">The values.</param>
        /// <param name="length">The count.</param>
        /// <returns>True if content matches to values.</returns>
        private static bool BytesMatch(byte[] contentBytes, int[] values, int length)
        {
            // Returns false when either side is shorter than the compared length, so short inputs
            // never match.
            if ((contentBytes.Length < length) || (values.Length < length))
            {
                return false;
            }

            for (int i = 0; i < length; i++)
            {
                if (contentBytes[i] != values[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks if stream may be UTF32 little or big endian depending on content ignoring unicode null characters.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="bigEndian">True if need to check big endian encoding, otherwise little endian encoding.</param>
        /// <returns>True if stream may be UTF32 little or big endian.</returns>
        /// <remarks>
        /// So many textual characters with unicode code higher that 65535 are rarely used that they are ignored.
        /// </remarks>
        private static bool IsMaybeUTF32(Stream stream, bool bigEndian)
        {
            stream.Seek(0, SeekOrigin.Begin);
            // Checks at most the first 64 bytes, four per step; a read past the end gives -1,
            // which passes the checks.
            int length = (int)Math.Min(64, stream.Length);
            for (int i = 0; i < length; i += 4)
            {
                if (bigEndian)
                {
                    stream.ReadByte();
                    stream.ReadByte();
                    // Needs the third byte at most 0x10 and the fourth zero, so that each 32-bit
                    // unit stays at or below U+10FFFF.
                    if ((stream.ReadByte() > 0x10) || (stream.ReadByte() != 0x00))
                    {
                        return false;
                    }
                }
                else
                {
                    if ((stream.ReadByte() != 0x00) || (stream.ReadByte() > 0x10))
                    {
                        return false;
                    }

                    stream.ReadByte();
                    stream.ReadByte();
                }
            }

            return true;
        }

        /// <summary>
        /// Checks if stream may be UTF16 little or big endian depending on content ignoring unicode null characters.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="bigEndian">True if need to check big endian encoding, otherwise little endian encoding.</param>
        /// <returns>True if stream may be UTF16 little or big endian.</returns>
        /// <remarks>
        /// So many textual characters with unicode code higher that 65535 are rarely used that they are ignored.
        /// </remarks>
        private static bool IsMaybeUTF16(Stream stream, bool bigEndian)
        {
            stream.Seek(0, SeekOrigin.Begin);
            // Samples up to 1024 two-byte pairs, counting spaces stored as little or big endian
            // UTF-16.
            int length = (int)Math.Min(1024, stream.Length);

            int index = 0;
            int[] bytes = new int[2];
            int[] positions = new int[2];
            while (index < length)
            {
                bytes[0] = stream.ReadByte();
                bytes[1] = stream.ReadByte();
                IsValidUTF16(bytes, ref positions[1], ref positions[0]);
                index++;
            }

            // positions[0] counts big-endian spaces and positions[1] little-endian ones; a
            // decision needs spaces in one order only, so text with no spaces is never taken as
            // UTF-16.
            bool maybeBigEnding = bigEndian && (CheckNonZeroUTF16(positions) == 0) && (CheckUTF16(positions) == 1);
            bool maybeLittleEnding = !bigEndian && (CheckNonZeroUTF16(positions) == 1) && (CheckUTF16(positions) == 0);
            return maybeBigEnding || maybeLittleEnding;
        }

        /// <summary>
        /// Gets the index of the only zero value in a sequence.
        /// </summary>
        /// <param name="sequenceBytes">The sequence bytes.</param>
        /// <returns>Index of a sequence or -1.</returns> 
        private static int CheckUTF16(int[] sequenceBytes)
        {
            int result = -1;
            for (int i = 0; i < sequenceBytes.Length; i++)
            {
                if (sequenceBytes[i] == 0)
                {
                    if (result == -1)
                    {
                        result = i;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the index of the only positive value in a sequence.
        /// </summary>
        /// <param name="sequenceBytes">The sequence bytes.</param>
        /// <returns>Index of a sequence or -1.</returns>
        private static int CheckNonZeroUTF16(int[] sequenceBytes)
        {
            int result = -1;
            for (int i = 0; i < sequenceBytes.Length; i++)
            {
                if (sequenceBytes[i] > 0)
                {
                    if (result == -1)
                    {
                        result = i;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }

            return result;
        }

        /// <summary>
        ///  Counts a space character encoded in UTF16 with a zero byte after or before it.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="lowByteZero">Incremented when the space is followed by a zero byte.</param>
        /// <param name="highByteZero">Incremented when the space is preceded by a zero byte.</param>
        private static void IsValidUTF16(int[] bytes, ref int lowByteZero, ref int highByteZero)
        {
            if ((bytes[0] == (int)' ') && (bytes[1] == 0))
            {
                lowByteZero++;
            }

            if ((bytes[0] == 0) && (bytes[1] == (int)' '))
            {
                highByteZero++;
            }
        }

        /// <summary>
        /// Chekcs if stream may be UTF-8 encoding considering that stream contains correct UTF-8 content.
        /// </summary>
        /// <param name="contentStream">The stream.</param>
        /// <returns>True if stream may be UTF-8 stream.</returns>
        private static bool IsMaybeUTF8(Stream contentStream)
        {
            contentStream.Seek(0, SeekOrigin.Begin);
            int length = (int)Math.Min(1024, contentStream.Length);
            int index = 0;
            while (index < length)
            {
                int oneByte = contentStream.ReadByte();
                int moreBytes = GetUTF8Length(oneByte);
                if (moreBytes == -1)
                {
                    return false;
                }
                
                for (int i = 0; i < moreBytes; i++)
                {
                    int otherBytes = contentStream.ReadByte();

                    // see https://en.wikipedia.org/wiki/UTF-8#Description
                    if ((otherBytes < 0x80) || (otherBytes > 0xBF))
                    {
                        return false;
                    }
                }

                index += moreBytes + 1;
            }
            
            return true;
        }

        /// <summary>
        /// Gets how many bytes should follow one byte in UTF-8.
        /// </summary>
        /// <param name="oneByte">The byte.</param>
        /// <returns>Index of bytes to follow or -1.</returns>
        private static int GetUTF8Length(int oneByte)
        {
            // see https://en.wikipedia.org/wiki/UTF-8#Description
            if ((oneByte < 0) || (oneByte > 0xF4))
            {
                return -1;
            }

            if (oneByte <= 0x7F)
            {
                return 0;
            }

            // Bytes 0x80 to 0xBF, which are continuation bytes, and the overlong leads 0xC0 and
            // 0xC1 cannot start a sequence.
            if (oneByte < 0xC2)
            {
                return -1;
            }

            if (oneByte <= 0xDF)
            {
                return 1;
            }

            if (oneByte <= 0xEF)
            {
                return 2;
            }

            return 3;
        }

        /// <summary>
        /// Checks if a stream contains no zero bytes.
        /// </summary>
        /// <param name="contentStream">The content stream.</param>
        /// <returns>True if there is no zero byte in the checked part of a stream.</returns>
        private static bool IsAnsiWithoutZeroBytes(Stream contentStream)
        {
            contentStream.Seek(0, SeekOrigin.Begin);
            int length = (int)Math.Min(1024, contentStream.Length);
            for (int i = 0; i < length; i++)
            {
                if (contentStream.ReadByte() == 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether UTF7.
        /// </summary>
        /// <param name="sequence">The sequence.</param>
        /// <returns>
        ///   <c>true</c> if [is UTF7] [the specified byte]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsUTF7(int[] sequence)
        {
            // A '+', '/', 'v' start is followed by one of the allowed fourth bytes to match the
            // UTF-7 signature.
            bool bom = sequence[0] == 0x2b && sequence[1] == 0x2f && sequence[2] == 0x76;
            bool seventh = sequence[3] == 0x38 || sequence[3] == 0x39 || sequence[3] == 0x2b || sequence[3] == 0x2f;
            bool eighty = sequence[3] == 0x38 && sequence[4] == 0x2d;
            return bom && (seventh || eighty);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Detect encoding from preamble without stream position change.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>Detected encoding.</returns>
        private System.Text.Encoding DetectByPreamble(Stream stream)
        {
            stream.Seek(0, SeekOrigin.Begin);
            int[] contentBytes = new int[this.preambleMaxLength];
            for (int i = 0; i < contentBytes.Length; i++)
            {
                // Reads past the end return -1, which never matches a preamble byte.
                contentBytes[i] = stream.ReadByte();
            }

            System.Text.Encoding encoding = this.DetectByPreamble(contentBytes);
            if ((encoding == null) && IsUTF7(contentBytes))
            {
                encoding = System.Text.Encoding.UTF7;
            }

            return encoding;
        }

        private System.Text.Encoding DetectByPreamble(int[] contentBytes)
        {
            foreach (System.Text.Encoding knownEncoding in this.knownEncodings)
            {
                byte[] preambleBytes = knownEncoding.GetPreamble();
                // Arguments are preamble first, so the shorter preamble sets how many bytes are
                // compared; an encoding with no preamble matches at once.
                if (BytesMatch(preambleBytes, contentBytes, preambleBytes.Length))
                {
                    return knownEncoding;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Detects the by content.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns></returns>
        private System.Text.Encoding DetectByContent(Stream stream)
        {
            System.Text.Encoding encoding;
            // The order of checks sets priority: strict UTF-32, then UTF-16, then UTF-8, then the
            // ANSI fallback for any text with no zero bytes.
            if (IsMaybeUTF32(stream, true))
            {
                encoding = System.Text.Encoding.UTF32;
            }
            else if (IsMaybeUTF32(stream, false))
            {
                encoding = new UTF32Encoding(true, true);
            }
            else if (IsMaybeUTF16(stream, false))
            {
                encoding = System.Text.Encoding.Unicode;
            }
            else if (IsMaybeUTF16(stream, true))
            {
                encoding = System.Text.Encoding.BigEndianUnicode;
            }
            else if (IsMaybeUTF8(stream))
            {
                encoding = System.Text.Encoding.UTF8;
            }
            else if (IsAnsiWithoutZeroBytes(stream))
            {
                encoding = this.defaultAnsiEncoding;
            }
            else
            {
                encoding = null;
            }

            return encoding;
        }

        #endregion
    }
}
