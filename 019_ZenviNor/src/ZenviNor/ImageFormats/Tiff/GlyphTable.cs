/*
 * Reads one binary record in stream order: a flagged page record, a section header, a 32-bit point
 * count and a reserved word, then that many points, then child records read under the page record.
 * Read fills the struct and returns the filled copy, so callers starting from default(GlyphTable)
 * must keep the returned value.
 */
namespace ZenviNor.ImageFormats.Tiff
{
    internal struct GlyphTable : IAbfkProvider, RecordBase6
    {
        private FlaggedRecord page;

        private SectionHeader header;

        public uint count;

        public uint reserved;

        public Point2D6[] points;

        public ColorTable2[] children;

        [System.Runtime.CompilerServices.SpecialName]
        public FlaggedRecord GetPage()
        {
            return page;
        }

        private void SetPage(FlaggedRecord value)
        {
            page = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public SectionHeader GetAbfk()
        {
            return header;
        }

        private void SetAbfk(SectionHeader value)
        {
            header = value;
        }

        public GlyphTable Read(System.IO.BinaryReader reader)
        {
            SetPage(default(FlaggedRecord).ReadFrom(reader));
            SetAbfk(default(SectionHeader).Read(reader));
            count = reader.ReadUInt32();
            reserved = reader.ReadUInt32();
            System.IO.Stream input = reader.BaseStream;
            // Rejects counts that cannot size an int-indexed array. On a seekable stream it also
            // rejects counts above the bytes left, treating each point as at least one byte. For
            // example, 1000 points with 10 bytes remaining throw before any allocation.
            if (count > int.MaxValue || (input.CanSeek && count > input.Length - input.Position))
            {
                throw new System.IO.EndOfStreamException();
            }
            points = new Point2D6[(int)count];
            for (int i = 0; i < count; i++)
            {
                points[i] = default(Point2D6).ReadFrom(reader);
            }
            children = RecordReader7.ReadRecords(reader, GetPage(), false);
            return this;
        }
    }
}
