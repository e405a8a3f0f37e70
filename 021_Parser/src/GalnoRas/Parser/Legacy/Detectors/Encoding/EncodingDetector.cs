/*
 * Guesses the text encoding of a seekable stream. Detect first compares the leading bytes with the
 * preambles of a fixed list of Unicode encodings, and then with a UTF-7 signature. Only when both
 * miss and content detection was requested does it run byte-pattern tests in a fixed order, ending
 * with the default ANSI encoding. Every check seeks back to the start, and the stream is left
 * wherever the last check stopped reading. A null result means nothing matched.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using GalnoRas.Parser.Legacy;

namespace GalnoRas.Parser.Legacy.Detectors.Encoding
{
    /// <summary>
    /// Detects file encoding.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class EncodingDetector
    {
        /// <summary>
        /// The number of leading bytes read for the preamble checks: the longest preamble in the
        /// list, but at least 5, because IsUTF7 inspects five positions.
        /// </summary>
        private readonly int maxPrefetchBytes;
        private readonly System.Text.Encoding defaultAnsiEncoding;
        private readonly List<System.Text.Encoding> supportedUnicodeEncodings;

        /// <summary>
        /// Creates new encoding detector.
        /// </summary>
        /// <param name="defaultAnsiEncoding">Default encoding to use for ANSI text.</param>
        public EncodingDetector(System.Text.Encoding defaultAnsiEncoding)
        {
            if (defaultAnsiEncoding == null)
                throw new ArgumentNullException("defaultAnsiEncoding");

            this.defaultAnsiEncoding = defaultAnsiEncoding;

            // preferences
            this.supportedUnicodeEncodings = new List<System.Text.Encoding>();
            // must be first, how to distinguish from UTF16/32LE?
            this.supportedUnicodeEncodings.Add(System.Text.Encoding.UTF32);
            this.supportedUnicodeEncodings.Add(new UTF32Encoding(true, true));
            // The list order is the match priority, since DetectByBOM returns the first preamble
            // that matches. The UTF-32 little-endian preamble begins with the same two bytes as
            // the UTF-16 little-endian one, so UTF-32 is tested before UTF-16.
            this.supportedUnicodeEncodings.Add(System.Text.Encoding.BigEndianUnicode);
            // must be before UTF8 to be distinguished
            this.supportedUnicodeEncodings.Add(System.Text.Encoding.Unicode);
            this.supportedUnicodeEncodings.Add(System.Text.Encoding.UTF8);

            // define size of the buffer
            int maxPrefetchBytes = 5;
            // With these encodings the longest preamble is four bytes (UTF-32), so the buffer
            // stays at 5.
            foreach (System.Text.Encoding encoding in this.supportedUnicodeEncodings)
            {
                int preambleLength = encoding.GetPreamble().Length;
                if (preambleLength > maxPrefetchBytes)
                    maxPrefetchBytes = preambleLength;
            }
            this.maxPrefetchBytes = maxPrefetchBytes;
        }
        
        /// <summary>
        /// Default encoding to use for ANSI text.
        /// </summary>
        public System.Text.Encoding DefaultAnsiEncoding
        {
            get { return defaultAnsiEncoding; }
        }

        /// <summary>
        /// Reads file header and detects encoding.
        /// </summary>
        /// <param name="stream">File stream to read.</param>
        /// <returns>Detected file encoding.</returns>
        public System.Text.Encoding Detect(Stream stream)
        {
            return Detect(stream, false);
        }

        /// <summary>
        /// Reads file header and detects encoding.
        /// </summary>
        /// <param name="stream">File stream to read.</param>
        /// <param name="detectByContent">Specifies whether to detect encoding by content.</param>
        /// <returns>Detected file encoding.</returns>
        public System.Text.Encoding Detect(Stream stream, bool detectByContent)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            // An empty stream is rejected with an exception, while a stream that matches nothing
            // returns null.
            if (stream.Length == 0L)
                throw new InvalidOperationException(
                    string.Format("Cannot access empty stream, Length = [{0}]", stream.Length));

            // heuristics!
            System.Text.Encoding detectedEncoding = DetectByBOM(stream);
            if (detectedEncoding == null && detectByContent)
                // if there is no BOM then try to make an heuristic
                detectedEncoding = DetectByContent(stream);
            return detectedEncoding;
        }

        /// <summary>
        /// Compares the first length bytes. Content holds ReadByte results, so a -1 from a stream
        /// shorter than the preamble never equals a byte and the check fails.
        /// </summary>
        private static bool CheckSignature(byte[] preamble, int[] content, int length)
        {
            if (preamble.Length < length)
                return false;
            if (content.Length < length)
                return false;

            for (int counter = 0; counter < length; counter++)
            {
                if (preamble[counter] != content[counter])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Samples up to 64 bytes in four-byte units. In little-endian mode each unit needs a third
        /// byte of at most 16 and a zero fourth byte; in big-endian mode each unit needs a zero
        /// first byte followed by a byte of at most 16. For a 6-byte stream, the second unit reads
        /// past the end and gets -1 where a zero is required, so the test fails.
        /// </summary>
        private static bool DetectUTF32(Stream stream, bool isLittleEndian)
        {
            // move to start
            stream.Seek(0L, SeekOrigin.Begin);
            // calculate length
            int length = (int)Math.Min(64L, stream.Length);
            for (int counter = 0; counter < length; counter += 4)
            {
                if (isLittleEndian)
                {
                    stream.ReadByte();
                    stream.ReadByte();
                    int b = stream.ReadByte();
                    if (b > 16 || stream.ReadByte() != 0)
                        return false;
                }
                else
                {
                    if (stream.ReadByte() != 0 || stream.ReadByte() > 16)
                        return false;
                    stream.ReadByte();
                    stream.ReadByte();
                }
            }

            // yes, this is UTF32
            return true;
        }

        /// <summary>
        /// Each pass reads two bytes and the loop runs length times, so up to twice length bytes
        /// are read. Bytes past the end read as -1 and match neither pattern. chars[1] counts pairs
        /// of 32 then 0, and chars[0] counts pairs of 0 then 32.
        /// </summary>
        private static bool DetectUTF16(Stream stream, bool isLittleEndian)
        {
            // move to start
            stream.Seek(0L, SeekOrigin.Begin);
            // calculate length
            int length = (int)Math.Min(1024L, stream.Length);
            int step = 0;

            // read content
            int[] buf = new int[2];
            int[] chars = new int[2];
            while (step < length)
            {
                buf[0] = stream.ReadByte();
                buf[1] = stream.ReadByte();

                DetectUTF16(buf, ref chars[1], ref chars[0]);

                step++;
            }

            // calculate if UTF16/32 detected
            bool isUnicodeBigEndian = isLittleEndian && CalculateUTF32(chars) == 0 && CalculateUTF16(chars) == 1;
            bool isUnicodeLittleEndian = !isLittleEndian && CalculateUTF32(chars) == 1 && CalculateUTF16(chars) == 0;

            return isUnicodeBigEndian || isUnicodeLittleEndian;
        }

        /// <summary>
        /// Returns the index of the single zero entry, or -1 when there is none or more than one.
        /// </summary>
        private static int CalculateUTF16(int[] chars)
        {
            int idx = -1;
            for (int counter = 0; counter < chars.Length; counter++)
            {
                if (chars[counter] == 0)
                {
                    if (idx == -1)
                        idx = counter;
                    else
                        return -1;
                }
            }
            return idx;
        }

        /// <summary>
        /// Returns the index of the single positive entry, or -1 when there is none or more than
        /// one.
        /// </summary>
        private static int CalculateUTF32(int[] chars)
        {
            int idx = -1;
            for (int counter = 0; counter < chars.Length; counter++)
            {
                if (chars[counter] > 0)
                {
                    if (idx == -1)
                        idx = counter;
                    else
                        return -1;
                }
            }
            return idx;
        }

        private static void DetectUTF16(int[] buf, ref int one, ref int two)
        {
            if (buf[0] == 32 && buf[1] == 0)
                one = one + 1;
            if (buf[0] == 0 && buf[1] == 32)
                two = two + 1;
        }

        /// <summary>
        /// Walks up to 1024 bytes as UTF-8 sequences. Each lead byte gives the number of
        /// continuation bytes that follow, and each of those must lie in 0x80–0xBF. A sequence that
        /// crosses the limit is still read whole, and a -1 at the end of the stream fails either
        /// test. Example: C3 A9 gives a count of 1, A9 passes, and position moves by 2.
        /// </summary>
        private static bool DetectUTF8(Stream stream)
        {
            // move to start
            stream.Seek(0L, SeekOrigin.Begin);
            // i don't know what to do with UTF16 here...
            int length = (int)Math.Min(1024L, stream.Length);

            int position = 0;
            while (position < length)
            {
                int count = DetectUTF8(stream.ReadByte());
                if (count == -1)
                    return false;
                for (int idx = 0; idx < count; idx++)
                {
                    int value = stream.ReadByte();
                    if (value < 0x80 || value > 0xBF)
                        return false;
                }
                position += count + 1;
            }

            // pass through, this means that UTF-8 detected
            return true;
        }

        /// <summary>
        /// Maps a lead byte to its continuation count: up to 0x7F gives none, 0xC2–0xDF one,
        /// 0xE0–0xEF two, and 0xF0 up to 244 three. An end-of-stream -1 or any byte above 244 gives
        /// -1.
        /// </summary>
        private static int DetectUTF8(int value)
        {
            if (value < 0 ||
                value > 244)
                return -1;
            if (value <= 0x7F)
                return 0;
            // Continuation bytes 0x80–0xBF and the overlong leads 0xC0 and 0xC1 cannot start a
            // sequence.
            if (value < 0xC2)
                return -1;
            if (value <= 0xDF)
                return 1;
            if (value <= 0xEF)
                return 2;
            return 3;
        }

        /// <summary>
        /// Accepts the stream when none of its first 1024 bytes is zero; text that contains a zero
        /// byte falls through to a null result.
        /// </summary>
        private static bool DetectANSI(Stream stream)
        {
            // move to start
            stream.Seek(0L, SeekOrigin.Begin);
            int length = (int)Math.Min(1024L, stream.Length);

            for (int counter = 0; counter < length; counter++)
            {
                int value = stream.ReadByte();
                if (value == 0)
                    return false;
            }

            // pass through
            return true;
        }

        private static bool IsUTF7(int[] signature)
        {
            // "+/v8-" is UTF7 encoding signature
            bool matching1 =
                signature[0] == '+' &&
                signature[1] == '/' &&
                signature[2] == 'v';
            // The fourth character must be '8', '9', '+' or '/'; the '-' form with '8' already
            // falls under this.
            bool matching2 =
                signature[3] == '8' ||
                signature[3] == '9' ||
                signature[3] == '+' ||
                signature[3] == '/';
            bool matching3 =
                signature[3] == '8' &&
                signature[4] == '-';
            // Positions past the end of a short stream hold -1, which matches no character.
            return (matching1 && matching2) || (matching1 && matching3);
        }

        private System.Text.Encoding DetectByBOM(int[] signature)
        {
            foreach (System.Text.Encoding encoding in this.supportedUnicodeEncodings)
            {
                byte[] preamble = encoding.GetPreamble();
                if (CheckSignature(preamble, signature, preamble.Length))
                {
                    // we are found the encoding
                    return encoding;
                }
            }
            // it seems like it is not an unicode file
            return null;
        }

        /// <summary>
        /// Reads exactly maxPrefetchBytes values from the start, with -1 for any position past the
        /// end. UTF-7 is considered only when no preamble matched.
        /// </summary>
        private System.Text.Encoding DetectByBOM(Stream stream)
        {
            // read signature
            stream.Seek(0L, SeekOrigin.Begin);
            int[] signature = new int[this.maxPrefetchBytes];
            int counter;
            for (counter = 0; counter < signature.Length; counter++)
                signature[counter] = stream.ReadByte();

            System.Text.Encoding detectedEncoding = DetectByBOM(signature);
            if (detectedEncoding == null && IsUTF7(signature))
                detectedEncoding = System.Text.Encoding.UTF7;
            return detectedEncoding;
        }

        private System.Text.Encoding DetectByContent(Stream stream)
        {
            System.Text.Encoding detectedEncoding;
            // The order decides overlaps. UTF-32 goes before UTF-16 because UTF-32 text also
            // produces zero-containing pairs that the UTF-16 test counts; for example, 32 0 0 0
            // yields a (32,0) pair. UTF-8 goes before ANSI, so bytes all below 0x80 with no zeros
            // come back as UTF-8 rather than the ANSI default.
            if (DetectUTF32(stream, true))
                detectedEncoding = System.Text.Encoding.UTF32;
            else if (DetectUTF32(stream, false))
                detectedEncoding = new UTF32Encoding(true, true);
            else if (DetectUTF16(stream, false))
                detectedEncoding = System.Text.Encoding.Unicode;
            else if (DetectUTF16(stream, true))
                detectedEncoding = System.Text.Encoding.BigEndianUnicode;
            else if (DetectUTF8(stream))
                detectedEncoding = System.Text.Encoding.UTF8;
            else if (DetectANSI(stream))
                detectedEncoding = this.DefaultAnsiEncoding;
            else
                detectedEncoding = null;
            return detectedEncoding;
        }
    }
}
