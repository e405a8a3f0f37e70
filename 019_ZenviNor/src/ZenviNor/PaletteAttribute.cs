/*
 * Holds a table of packed int color values read through WhipReader and IWhipDataReader. The
 * constructor starts from 256 entries, either zeroed or copied from the built-in table, depending
 * on the version number it is given. ReadContent picks the text or binary encoding from the
 * reader's current token kind and hands off to ReadPaletteEntries. That method reads a count, then
 * the entries, then optionally checks the closing terminator, and it replaces the array with one
 * sized to the count. WriteContent passes this attribute to the header obtained from the data
 * reader.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using System;

namespace ZenviNor
{
    internal sealed class PaletteAttribute : DwfWhipAttribute
    {
        /// <summary>
        /// Version threshold: a constructor argument of 38 or more loads the built-in table, and
        /// anything lower, including negatives, keeps all 256 entries at 0. For example, 37 leaves
        /// zeros and 38 copies DefaultPalette.
        /// </summary>
        private static readonly int DefaultPaletteMinVersion = 38;
        /// <summary>
        /// Has 256 entries after construction, but ReadPaletteEntries replaces it with an array
        /// sized to the count read from the stream, so afterwards its length can be anything from 0
        /// to 65535.
        /// </summary>
        private int[] palette;
        public PaletteAttribute(int a)
        {
            // The array is allocated before the version check so that the early return still
            // leaves a 256-entry table rather than null.
            this.SetPalette(new int[256]);
            if (a < DefaultPaletteMinVersion)
            {
                return;
            }
            int[] b = this.DefaultPalette();
            // Copies element by element into the existing array instead of assigning b, relying on
            // both having exactly 256 entries; DefaultPalette builds a new array on every call.
            for (int c = 0; c < this.GetPalette().Length; c++) this.GetPalette()[c] = b[c];
        }
        internal int[] GetPalette()
        {
            return this.palette;
        }
        private void SetPalette(int[] a)
        {
            this.palette = a;
        }
        /// <summary>
        /// Reads the base attribute content and a length, then selects the encoding from the token
        /// kind: ExtendedAscii means text, ExtendedBinary means binary, and any other kind throws
        /// before ReadPaletteEntries runs. The terminator check is always requested here.
        /// </summary>
        internal override void ReadContent(WhipReader a, IWhipDataReader b)
        {
            base.ReadContent(a, b);
            b.ReadLength();
            bool e = false;
            switch (a.GetTokenKind())
            {
                case ObjectKind.ExtendedAscii:
                    e = false;
                    break;
                case ObjectKind.ExtendedBinary:
                    e = true;
                    break;
                default:
                    throw new Exception(ResourceStrings2.GetString(-923369019));
            }
            this.ReadPaletteEntries(a, b, e, true);
        }
        /// <summary>
        /// Builds a fresh 256-entry table on each call, every entry made from 255 as the first
        /// argument plus three components. Indices 0 to 9 are ten fixed entries. Indices 10 to 225
        /// form a 6x6x6 grid in which each component steps through 0, 51, 102, 153, 204 and 255,
        /// with the last component changing fastest. Indices 226 to 245 are a 20-step gray ramp
        /// from 0 to 255, and 246 to 255 are ten more fixed entries. A grid entry sits at 10 + 36i
        /// + 6j + k, so (51, 102, 153), with steps i=1, j=2, k=3, is index 61.
        /// </summary>
        internal int[] DefaultPalette()
        {
            global::System.Byte a = 255;
            int[] b = new int[256]
            {
                    Color.MakeArgb(a, 0, 0, 0), Color.MakeArgb(a, 128, 0, 0), Color.MakeArgb(a, 0, 128, 0), Color.MakeArgb(a, 128, 128, 0),
                    Color.MakeArgb(a, 0, 0, 128), Color.MakeArgb(a, 128, 0, 128), Color.MakeArgb(a, 0, 128, 128), Color.MakeArgb(a, 192, 192, 192),
                    Color.MakeArgb(a, 192, 220, 192), Color.MakeArgb(a, 166, 202, 240), Color.MakeArgb(a, 000, 000, 000), Color.MakeArgb(a, 000, 000, 051),
                    Color.MakeArgb(a, 000, 000, 102), Color.MakeArgb(a, 000, 000, 153), Color.MakeArgb(a, 000, 000, 204), Color.MakeArgb(a, 000, 000, 255),
                    Color.MakeArgb(a, 000, 051, 000), Color.MakeArgb(a, 000, 051, 051), Color.MakeArgb(a, 000, 051, 102), Color.MakeArgb(a, 000, 051, 153),
                    Color.MakeArgb(a, 000, 051, 204), Color.MakeArgb(a, 000, 051, 255), Color.MakeArgb(a, 000, 102, 000), Color.MakeArgb(a, 000, 102, 051),
                    Color.MakeArgb(a, 000, 102, 102), Color.MakeArgb(a, 000, 102, 153), Color.MakeArgb(a, 000, 102, 204), Color.MakeArgb(a, 000, 102, 255),
                    Color.MakeArgb(a, 000, 153, 000), Color.MakeArgb(a, 000, 153, 051), Color.MakeArgb(a, 000, 153, 102), Color.MakeArgb(a, 000, 153, 153),
                    Color.MakeArgb(a, 000, 153, 204), Color.MakeArgb(a, 000, 153, 255), Color.MakeArgb(a, 000, 204, 000), Color.MakeArgb(a, 000, 204, 051),
                    Color.MakeArgb(a, 000, 204, 102), Color.MakeArgb(a, 000, 204, 153), Color.MakeArgb(a, 000, 204, 204), Color.MakeArgb(a, 000, 204, 255),
                    Color.MakeArgb(a, 000, 255, 000), Color.MakeArgb(a, 000, 255, 051), Color.MakeArgb(a, 000, 255, 102), Color.MakeArgb(a, 000, 255, 153),
                    Color.MakeArgb(a, 000, 255, 204), Color.MakeArgb(a, 000, 255, 255), Color.MakeArgb(a, 051, 000, 000), Color.MakeArgb(a, 051, 000, 051),
                    Color.MakeArgb(a, 051, 000, 102), Color.MakeArgb(a, 051, 000, 153), Color.MakeArgb(a, 051, 000, 204), Color.MakeArgb(a, 051, 000, 255),
                    Color.MakeArgb(a, 051, 051, 000), Color.MakeArgb(a, 051, 051, 051), Color.MakeArgb(a, 051, 051, 102), Color.MakeArgb(a, 051, 051, 153),
                    Color.MakeArgb(a, 051, 051, 204), Color.MakeArgb(a, 051, 051, 255), Color.MakeArgb(a, 051, 102, 000), Color.MakeArgb(a, 051, 102, 051),
                    Color.MakeArgb(a, 051, 102, 102), Color.MakeArgb(a, 051, 102, 153), Color.MakeArgb(a, 051, 102, 204), Color.MakeArgb(a, 051, 102, 255),
                    Color.MakeArgb(a, 051, 153, 000), Color.MakeArgb(a, 051, 153, 051), Color.MakeArgb(a, 051, 153, 102), Color.MakeArgb(a, 051, 153, 153),
                    Color.MakeArgb(a, 051, 153, 204), Color.MakeArgb(a, 051, 153, 255), Color.MakeArgb(a, 051, 204, 000), Color.MakeArgb(a, 051, 204, 051),
                    Color.MakeArgb(a, 051, 204, 102), Color.MakeArgb(a, 051, 204, 153), Color.MakeArgb(a, 051, 204, 204), Color.MakeArgb(a, 051, 204, 255),
                    Color.MakeArgb(a, 051, 255, 000), Color.MakeArgb(a, 051, 255, 051), Color.MakeArgb(a, 051, 255, 102), Color.MakeArgb(a, 051, 255, 153),
                    Color.MakeArgb(a, 051, 255, 204), Color.MakeArgb(a, 051, 255, 255), Color.MakeArgb(a, 102, 000, 000), Color.MakeArgb(a, 102, 000, 051),
                    Color.MakeArgb(a, 102, 000, 102), Color.MakeArgb(a, 102, 000, 153), Color.MakeArgb(a, 102, 000, 204), Color.MakeArgb(a, 102, 000, 255),
                    Color.MakeArgb(a, 102, 051, 000), Color.MakeArgb(a, 102, 051, 051), Color.MakeArgb(a, 102, 051, 102), Color.MakeArgb(a, 102, 051, 153),
                    Color.MakeArgb(a, 102, 051, 204), Color.MakeArgb(a, 102, 051, 255), Color.MakeArgb(a, 102, 102, 000), Color.MakeArgb(a, 102, 102, 051),
                    Color.MakeArgb(a, 102, 102, 102), Color.MakeArgb(a, 102, 102, 153), Color.MakeArgb(a, 102, 102, 204), Color.MakeArgb(a, 102, 102, 255),
                    Color.MakeArgb(a, 102, 153, 000), Color.MakeArgb(a, 102, 153, 051), Color.MakeArgb(a, 102, 153, 102), Color.MakeArgb(a, 102, 153, 153),
                    Color.MakeArgb(a, 102, 153, 204), Color.MakeArgb(a, 102, 153, 255), Color.MakeArgb(a, 102, 204, 000), Color.MakeArgb(a, 102, 204, 051),
                    Color.MakeArgb(a, 102, 204, 102), Color.MakeArgb(a, 102, 204, 153), Color.MakeArgb(a, 102, 204, 204), Color.MakeArgb(a, 102, 204, 255),
                    Color.MakeArgb(a, 102, 255, 000), Color.MakeArgb(a, 102, 255, 051), Color.MakeArgb(a, 102, 255, 102), Color.MakeArgb(a, 102, 255, 153),
                    Color.MakeArgb(a, 102, 255, 204), Color.MakeArgb(a, 102, 255, 255), Color.MakeArgb(a, 153, 000, 000), Color.MakeArgb(a, 153, 000, 051),
                    Color.MakeArgb(a, 153, 000, 102), Color.MakeArgb(a, 153, 000, 153), Color.MakeArgb(a, 153, 000, 204), Color.MakeArgb(a, 153, 000, 255),
                    Color.MakeArgb(a, 153, 051, 000), Color.MakeArgb(a, 153, 051, 051), Color.MakeArgb(a, 153, 051, 102), Color.MakeArgb(a, 153, 051, 153),
                    Color.MakeArgb(a, 153, 051, 204), Color.MakeArgb(a, 153, 051, 255), Color.MakeArgb(a, 153, 102, 000), Color.MakeArgb(a, 153, 102, 051),
                    Color.MakeArgb(a, 153, 102, 102), Color.MakeArgb(a, 153, 102, 153), Color.MakeArgb(a, 153, 102, 204), Color.MakeArgb(a, 153, 102, 255),
                    Color.MakeArgb(a, 153, 153, 000), Color.MakeArgb(a, 153, 153, 051), Color.MakeArgb(a, 153, 153, 102), Color.MakeArgb(a, 153, 153, 153),
                    Color.MakeArgb(a, 153, 153, 204), Color.MakeArgb(a, 153, 153, 255), Color.MakeArgb(a, 153, 204, 000), Color.MakeArgb(a, 153, 204, 051),
                    Color.MakeArgb(a, 153, 204, 102), Color.MakeArgb(a, 153, 204, 153), Color.MakeArgb(a, 153, 204, 204), Color.MakeArgb(a, 153, 204, 255),
                    Color.MakeArgb(a, 153, 255, 000), Color.MakeArgb(a, 153, 255, 051), Color.MakeArgb(a, 153, 255, 102), Color.MakeArgb(a, 153, 255, 153),
                    Color.MakeArgb(a, 153, 255, 204), Color.MakeArgb(a, 153, 255, 255), Color.MakeArgb(a, 204, 000, 000), Color.MakeArgb(a, 204, 000, 051),
                    Color.MakeArgb(a, 204, 000, 102), Color.MakeArgb(a, 204, 000, 153), Color.MakeArgb(a, 204, 000, 204), Color.MakeArgb(a, 204, 000, 255),
                    Color.MakeArgb(a, 204, 051, 000), Color.MakeArgb(a, 204, 051, 051), Color.MakeArgb(a, 204, 051, 102), Color.MakeArgb(a, 204, 051, 153),
                    Color.MakeArgb(a, 204, 051, 204), Color.MakeArgb(a, 204, 051, 255), Color.MakeArgb(a, 204, 102, 000), Color.MakeArgb(a, 204, 102, 051),
                    Color.MakeArgb(a, 204, 102, 102), Color.MakeArgb(a, 204, 102, 153), Color.MakeArgb(a, 204, 102, 204), Color.MakeArgb(a, 204, 102, 255),
                    Color.MakeArgb(a, 204, 153, 000), Color.MakeArgb(a, 204, 153, 051), Color.MakeArgb(a, 204, 153, 102), Color.MakeArgb(a, 204, 153, 153),
                    Color.MakeArgb(a, 204, 153, 204), Color.MakeArgb(a, 204, 153, 255), Color.MakeArgb(a, 204, 204, 000), Color.MakeArgb(a, 204, 204, 051),
                    Color.MakeArgb(a, 204, 204, 102), Color.MakeArgb(a, 204, 204, 153), Color.MakeArgb(a, 204, 204, 204), Color.MakeArgb(a, 204, 204, 255),
                    Color.MakeArgb(a, 204, 255, 000), Color.MakeArgb(a, 204, 255, 051), Color.MakeArgb(a, 204, 255, 102), Color.MakeArgb(a, 204, 255, 153),
                    Color.MakeArgb(a, 204, 255, 204), Color.MakeArgb(a, 204, 255, 255), Color.MakeArgb(a, 255, 000, 000), Color.MakeArgb(a, 255, 000, 051),
                    Color.MakeArgb(a, 255, 000, 102), Color.MakeArgb(a, 255, 000, 153), Color.MakeArgb(a, 255, 000, 204), Color.MakeArgb(a, 255, 000, 255),
                    Color.MakeArgb(a, 255, 051, 000), Color.MakeArgb(a, 255, 051, 051), Color.MakeArgb(a, 255, 051, 102), Color.MakeArgb(a, 255, 051, 153),
                    Color.MakeArgb(a, 255, 051, 204), Color.MakeArgb(a, 255, 051, 255), Color.MakeArgb(a, 255, 102, 000), Color.MakeArgb(a, 255, 102, 051),
                    Color.MakeArgb(a, 255, 102, 102), Color.MakeArgb(a, 255, 102, 153), Color.MakeArgb(a, 255, 102, 204), Color.MakeArgb(a, 255, 102, 255),
                    Color.MakeArgb(a, 255, 153, 000), Color.MakeArgb(a, 255, 153, 051), Color.MakeArgb(a, 255, 153, 102), Color.MakeArgb(a, 255, 153, 153),
                    Color.MakeArgb(a, 255, 153, 204), Color.MakeArgb(a, 255, 153, 255), Color.MakeArgb(a, 255, 204, 000), Color.MakeArgb(a, 255, 204, 051),
                    Color.MakeArgb(a, 255, 204, 102), Color.MakeArgb(a, 255, 204, 153), Color.MakeArgb(a, 255, 204, 204), Color.MakeArgb(a, 255, 204, 255),
                    Color.MakeArgb(a, 255, 255, 000), Color.MakeArgb(a, 255, 255, 051), Color.MakeArgb(a, 255, 255, 102), Color.MakeArgb(a, 255, 255, 153),
                    Color.MakeArgb(a, 255, 255, 204), Color.MakeArgb(a, 255, 255, 255),
                    Color.MakeArgb(a, 000, 000, 000), Color.MakeArgb(a, 013, 013, 013), Color.MakeArgb(a, 026, 026, 026), Color.MakeArgb(a, 040, 040, 040),
                    Color.MakeArgb(a, 053, 053, 053), Color.MakeArgb(a, 067, 067, 067), Color.MakeArgb(a, 080, 080, 080), Color.MakeArgb(a, 093, 093, 093),
                    Color.MakeArgb(a, 107, 107, 107), Color.MakeArgb(a, 120, 120, 120), Color.MakeArgb(a, 134, 134, 134), Color.MakeArgb(a, 147, 147, 147),
                    Color.MakeArgb(a, 161, 161, 161), Color.MakeArgb(a, 174, 174, 174), Color.MakeArgb(a, 187, 187, 187), Color.MakeArgb(a, 201, 201, 201),
                    Color.MakeArgb(a, 214, 214, 214), Color.MakeArgb(a, 228, 228, 228), Color.MakeArgb(a, 241, 241, 241), Color.MakeArgb(a, 255, 255, 255),
                    Color.MakeArgb(a, 255, 251, 240), Color.MakeArgb(a, 160, 160, 164),
                    Color.MakeArgb(a, 128, 128, 128), Color.MakeArgb(a, 255, 0, 0),
                    Color.MakeArgb(a, 0, 255, 0), Color.MakeArgb(a, 255, 255, 0),
                    Color.MakeArgb(a, 0, 0, 255), Color.MakeArgb(a, 255, 0, 255),
                    Color.MakeArgb(a, 0, 255, 255), Color.MakeArgb(a, 255, 255, 255)
            };
            return b;
        }
        /// <summary>
        /// c selects the binary (true) or text (false) encoding, and d asks for the closing
        /// terminator to be checked. Any throw leaves IsMaterialized unset. If the throw comes
        /// after the count is read, SetPalette has already replaced the array.
        /// </summary>
        internal void ReadPaletteEntries(WhipReader a, IWhipDataReader b, bool c, bool d)
        {
            int i = 0;

            // Step 1: Determine color count from the file
            if (c)
            {
                // Binary form: the count is a single byte, where 0 means 256 colors
                global::System.Byte[] tagBuffer = b.ReadBytes(1);
                // In the binary form a count byte of 0 stands for 256, since a byte cannot hold
                // 256. Values 1 to 255 are taken as they are, so the binary count is always
                // between 1 and 256.
                if (tagBuffer[0] == 0)
                {
                    i = 256;
                }
                else
                {
                    i = tagBuffer[0];
                }
            }
            else
            {
                // Text form: the count is read as an integer
                i = b.ReadId();
                // The text count must fit in 0 to 65535. For example, 70000 or -1 throws, while 0
                // is accepted and produces an empty palette.
                if (i < 0 || i > 65535)
                {
                    throw new Exception(ResourceStrings2.GetString(-923366145)); // Invalid value
                }
            }

            b.ReadLength();

            // Step 2: Read color data
            this.SetPalette(new int[i]);

            // Binary entries are read one call per entry into the array just allocated, so a count
            // byte of 16 reads exactly 16 values through ReadIndex.
            if (c)
            {
                // Binary form: colors are read one by one
                for (int index = 0; index < i; index++)
                    GetPalette()[index] = b.ReadIndex();
            }
            else
            {
                // Text form: the whole color array is read at once
                this.SetPalette(b.ReadIntegers(i));
            }

            // Step 3: Validate terminator
            if (d)
            {
                // Only the binary form checks the terminator byte itself; the text form instead
                // calls WriteTo on the WhipReader with the data reader.
                if (c)
                {
                    // Reads exactly one byte and compares it as a character with '}', so any other
                    // byte value throws.
                    if (System.Convert.ToChar(b.ReadBytes(1)[0]) != '}')
                    {
                        throw new Exception(ResourceStrings2.GetString(-923366145)); // Expected '}' terminator
                    }
                }
                else
                {
                    a.WriteTo(b);
                }
            }

            // Reached only when every read, and the terminator check if it was requested,
            // succeeds, so a true flag means the array holds the count and entries from the
            // stream.
            this.IsMaterialized = true;
        }
        /// <summary>
        /// Runs the base write first, then passes this attribute to the header returned by
        /// GetHeader on the data reader.
        /// </summary>
        internal override void WriteContent(IWhipDataReader a, Matrix43 b)
        {
            base.WriteContent(a, b);
            a.GetHeader().SetPalette(this);
        }
    }
}
