/*
 * Wraps a string read from a WHIP stream. ReadString peeks at the first non-whitespace character
 * to choose one of three encodings: a braced UTF-16 block with a length prefix, a quoted run of
 * four-digit hex code units, or a plain token. It stores the result in AsciiString. The
 * constructor and the setter only store a value.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ZenviNor.FileFormats.Dwf.Whip.Objects
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The WHIP String object.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{AsciiString}")]
    [ComVisible(false)]
    public class DwfString
    {
        private string _asciiString;

        /// <summary>
        /// Initializes a new instance of the <see cref="DwfString"/> class.
        /// </summary>
        /// <param name="initValue">Initial value of the wrapped string.</param>
        public DwfString(string initValue)
        {
            this.AsciiString = initValue;
        }

        /// <summary>
        /// Gets or sets the Ascii representation of string.
        /// </summary>
        /// <value>
        /// The string object stored in this wrapper converted to Ascii.
        /// </value>
        public string AsciiString
        {
            get
            {
                return this._asciiString;
            }

            set
            {
                this._asciiString = value;
            }
        }

        internal void ReadString(IWhipDataReader reader)
        {
            reader.SkipWhitespace();
            // Reads one byte and hands it back with WriteBytes, so the chosen branch reads it
            // again as part of its own format.
            byte[] charByte = reader.ReadBytes(1);
            char ch1 = Convert.ToChar(charByte[0]);
            reader.WriteBytes(charByte);

            if (ch1.Equals('{'))
            {
                var rawData = new List<byte>();
                rawData.AddRange(reader.ReadBytes(1));
                byte[] tmp = reader.ReadBytes(4);
                rawData.AddRange(tmp);
                // The four bytes after '{' give the character count, and each character takes two
                // bytes. A count of 3 reads 6 bytes, which are decoded as UTF-16 little-endian.
                int len = ByteConverter3.ReadVariableInt(tmp, false);
                tmp = reader.ReadBytes(len * 2);
                rawData.AddRange(tmp);
                this.AsciiString = Encoding.Unicode.GetString(tmp);
                tmp = reader.ReadBytes(1);
                rawData.AddRange(tmp);
                // If no closing '}' follows, every byte read in this branch is pushed back and the
                // string is left empty.
                if (tmp.Length == 0 || Convert.ToChar(tmp[0]) != '}')
                {
                    reader.WriteBytes(rawData.ToArray());
                    this.AsciiString = string.Empty;
                }
            }
            else if (ch1.Equals('"'))
            {
                reader.ReadBytes(1);
                var raw = new List<char>();
                char c;
                while (true)
                {
                    c = (char)reader.ReadBytes(1)[0];
                    if (c == '"')
                    {
                        break;
                    }

                    raw.Add(c);
                }

                // Each group of four hex digits is one UTF-16 code unit, so "00410042" gives "AB".
                // A trailing group shorter than four digits is dropped by the integer division.
                var charCount = raw.Count / 4;
                char[] unparsed = raw.ToArray();
                ushort[] unicodeTab = new ushort[charCount];
                for (int j = 0; j < charCount; ++j)
                {
                    unicodeTab[j] = Convert.ToUInt16(new string(unparsed, 4 * j, 4), 16);
                }

                this.AsciiString = new string(Array.ConvertAll(unicodeTab, Convert.ToChar));
            }
            else
            {
                // Any other first character is read as a plain token, with 65536 passed as the
                // limit.
                this.AsciiString = reader.ReadString(65536, false);
            }
        }
    }
}
