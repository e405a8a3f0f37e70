/*
 * Builds one TCy description from a list of typed sections. Parse walks the sections in list order
 * and dispatches each by its kind code from B() to a reader that decodes the section through the
 * gCy returned by n(). If decoding throws FileCorruptedException, Parse logs the kind and
 * ApplyDefault stores a default object for that kind, so one bad section does not stop the rest.
 * Each reader consumes fields strictly in sequence, so the order of reads fixes the layout it
 * expects.
 */
namespace ZenbeMex.OpenType.Eot
{
    using System.Collections.Generic;

    /// <summary>
    /// Reads typed sections into a structured description. A section that fails to read
    /// is logged and replaced with a default entry.
    /// </summary>
    internal static class SectionDescriptionReader
    {
        internal static TCy Parse(List<kCy> sections, GCy log)
        {
            var description = new TCy();
            foreach (kCy section in sections)
            {
                // Only FileCorruptedException is caught; any other exception leaves Parse and no
                // description is returned.
                try
                {
                    ApplyBody(description, section);
                }
                catch (ZenbeMex.FileCorruptedException)
                {
                    log.v(string.Format(YFP.O(-746544044), section.B()));
                    // Kinds 17 and 22 and any unlisted kind add nothing here, so a failed kind-17
                    // section leaves g as it was.
                    ApplyDefault(description, section.B());
                }
            }

            return description;
        }

        private static void ApplyBody(TCy description, kCy section)
        {
            // Kind 22 and unlisted kinds are ignored; kind 17 replaces g instead of appending, so
            // the last kind-17 section wins.
            switch (section.B())
            {
                case 17: description.g(ReadGlyphIndices(section)); break;
                case 19: description.e().Add(ReadHeader(section)); break;
                case 21: description.N().Add(ReadOffsetTable(section)); break;
                case 25: description.Y().Add(ReadOs2Table(section)); break;
                case 20: description.M().Add(ReadMapTable(section)); break;
                case 18: description.T().Add(ReadDirectoryEntry(section)); break;
                case 26: description.K().Add(ReadKerningPair(section)); break;
                case 23: description.I().Add(ReadCharacterMatrix(section)); break;
                case 24: description.V().Add(ReadMonotypeTable(section)); break;
                case 22: break;
            }
        }

        private static void ApplyDefault(TCy description, int kind)
        {
            switch (kind)
            {
                // Only the NCy and zCy defaults preset a field (B = 1000, u = 160).
                case 19: description.e().Add(new XCy()); break;
                case 21: description.N().Add(new NCy() { B = 1000 }); break;
                case 25: description.Y().Add(new zCy() { u = 160 }); break;
                case 20: description.M().Add(new mCy()); break;
                case 18: description.T().Add(new BCy()); break;
                case 26: description.K().Add(new qCy()); break;
                case 23: description.I().Add(new fCy()); break;
                case 24: description.V().Add(new uCy()); break;
                case 22: break;
            }
        }

        private static int[] ReadGlyphIndices(kCy section)
        {
            // Integer division drops trailing bytes: a 10-byte payload gives 2 indices.
            // BitConverter reads in the platform's byte order.
            var indices = new int[section.m().Length / 4];
            for (int i = 0; i < indices.Length; i++)
                indices[i] = System.BitConverter.ToInt32(section.m(), i * 4);
            return indices;
        }

        private static XCy ReadHeader(kCy section)
        {
            gCy reader = section.n();
            var header = new XCy();
            header.d = reader.O();
            header.v = reader.N();

            // Each flag bit in d gates an optional field, and the B check must also pass. Example:
            // d = 0xA0 runs the 0x80 and 0x20 blocks and skips the 0x40 block.
            if ((header.d & 0x80) != 0 && reader.B(3))
            {
                // This value is discarded; only the following N() is kept as c.
                reader.O();
                header.c = reader.N();
            }

            if ((header.d & 0x40) != 0 && reader.B(10))
            {
                reader.b(10);
            }

            if ((header.d & 0x20) != 0 && reader.B(2))
            {
                header.t = reader.N();
            }

            return header;
        }

        private static NCy ReadOffsetTable(kCy section)
        {
            gCy reader = section.n();
            var table = new NCy();
            // Each seven-element array is filled completely before the next, not interleaved; the
            // sbyte casts make a byte of 200 become -56.
            for (int i = 0; i < 7; i++) table.d[i] = reader.u();
            for (int i = 0; i < 7; i++) table.v[i] = reader.O();
            for (int i = 0; i < 7; i++) table.c[i] = (sbyte)reader.O();
            for (int i = 0; i < 7; i++) table.t[i] = reader.O();
            for (int i = 0; i < 7; i++) table.n[i] = (sbyte)reader.O();
            table.B = reader.n();
            table.b = reader.e();
            reader.b(2);
            table.m = reader.e();
            table.O = reader.e();
            table.u = reader.e();
            table.g = reader.e();
            return table;
        }

        private static zCy ReadOs2Table(kCy section)
        {
            gCy reader = section.n();
            var table = new zCy();
            table.d = reader.e();
            table.t = reader.n();
            table.n = reader.n();
            table.B = reader.n();
            table.b = reader.n();
            table.m = reader.n();
            // Read on every call; it reaches u only when reader.B(8) is false.
            int fallbackValue = reader.n();
            table.g = reader.u();
            table.e = reader.u();
            table.N = reader.u();
            reader.b(8);
            if (reader.B(4))
            {
                table.v = reader.e();
            }

            if (reader.B(8))
            {
                table.c = reader.e();
                // With the extra fields, O is the low five bits of c (0x45 gives 5); otherwise O
                // is the low two bits of d and u takes fallbackValue.
                table.O = (int)table.c & 31;
                table.u = (int)reader.e();
            }
            else
            {
                table.O = (int)table.d & 3;
                table.u = fallbackValue;
            }

            return table;
        }

        private static mCy ReadMapTable(kCy section)
        {
            gCy reader = section.n();
            var table = new mCy();
            table.d = reader.u();
            table.v = ReadSegment(reader);
            table.c = ReadSegment(reader);
            table.t = ReadSegment(reader);
            table.n = ReadSegment(reader);
            table.B = ReadSegment(reader);

            // The && chain short-circuits: the flag word is consumed only when B(4) is true, and
            // encodedSeg only when its low bit is set and B(12) holds.
            if (reader.B(4) && (reader.e() & 0x00000001) != 0 && reader.B(12))
            {
                uint encodedSeg = reader.e();
                reader.b(8);
                // uint.MaxValue leaves b and m at their defaults; otherwise the top byte is
                // dropped, so 0x12345678 stores 0x345678.
                if (encodedSeg != uint.MaxValue)
                {
                    table.b = encodedSeg & 0x00ffffff;
                    table.m = true;
                }
            }

            return table;
        }

        private static OCy ReadSegment(gCy reader)
        {
            // Initializer assignments run in written order, so d, v and c are read in that
            // sequence.
            return new OCy()
            {
                d = reader.O(),
                v = reader.O(),
                c = reader.e() & 0xFFFFFF,
            };
        }

        private static BCy ReadDirectoryEntry(kCy section)
        {
            gCy reader = section.n();
            ushort header = reader.u();
            var entry = new BCy();
            // Low four bits give d, bits 4 to 5 give v: header 0x0031 yields d = 1, v = 3.
            entry.d = header & 0x000f;
            entry.v = (header >> 4) & 0x3;

            if (entry.d == 0)
            {
                string a = reader.N();
                string b = reader.N();
                // Both strings are read to advance the reader; n takes the first if MN.t accepts
                // it, else the second.
                entry.n = MN.t(a) ? a : b;
            }
            else
            {
                entry.c = reader.u();
                if (entry.d == 1 && reader.B(2))
                {
                    entry.t = reader.N();
                }
            }

            return entry;
        }

        private static qCy ReadKerningPair(kCy section)
        {
            gCy reader = section.n();
            var pair = new qCy();
            pair.d = reader.N();
            pair.v = reader.N();
            // Only the low two bits are kept, so 7 becomes 3.
            pair.c = reader.O() & 0x3;
            pair.t = reader.O();
            reader.b(2);
            pair.n = reader.u();
            pair.B = reader.u();
            return pair;
        }

        private static void ReadCoverageCell(gCy reader, lCy cell)
        {
            cell.d = reader.e();
            cell.v = reader.g();
            cell.c = reader.g();
            var firstInBlock = reader.e();
            // In an unchecked context the int cast maps uint.MaxValue to -1 and larger values to
            // negatives.
            cell.t = (int)(firstInBlock == uint.MaxValue ? uint.MaxValue : firstInBlock);
        }

        private static fCy ReadCharacterMatrix(kCy section)
        {
            gCy reader = section.n();
            var table = new fCy();
            for (int i = 0; i < 7; i++)
            {
                var cmap = new QCy();
                ReadCoverageCell(reader, cmap.d);
                cmap.v = reader.N();
                table.d.Add(cmap);
            }

            // When reader.B(2) is false the shared count is 1, and Max lifts 0 or negative counts
            // to 1.
            int gdiCount = reader.B(2) ? reader.u() : 1;
            foreach (QCy entry in table.d)
            {
                entry.c = System.Math.Max(1, gdiCount);
            }

            // If B(28) holds, seven e() values replace the shared count per entry in order; a
            // value above int.MaxValue goes negative in the cast and is clamped to 1.
            if (reader.B(28))
            {
                foreach (QCy entry in table.d)
                {
                    entry.c = System.Math.Max(1, (int)reader.e());
                }
            }

            return table;
        }

        private static uCy ReadMonotypeTable(kCy section)
        {
            gCy reader = section.n();
            var table = new uCy();
            ReadCoverageCell(reader, table.d);
            // The ushort from u() is stored as a single char code unit.
            table.v = (char)reader.u();
            return table;
        }
    }
}
