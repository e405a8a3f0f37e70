/*
 * Reads a fixed-layout binary record: page record, section header, a 32-bit length, packed flags,
 * a 16-bit flags word, a pair record, a 3x3 matrix and a 3D point, followed by child records. Two
 * labels are then looked up among those children by key. Read returns the filled copy, which
 * callers must keep.
 */
namespace ZenviNor.ImageFormats.Tiff
{
    internal struct TableRecord2 : IAbfkProvider, RecordBase6
    {
        private FlaggedRecord page;

        private SectionHeader header;

        public uint length;

        public PackedFlags15 panelInfo;

        public ushort flags;

        public PairRecord2 pair;

        public Matrix3x3 fontInfo;

        public Point3D4 position;

        public string firstLabel;

        public string secondLabel;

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

        public TableRecord2 Read(System.IO.BinaryReader reader)
        {
            SetPage(default(FlaggedRecord).ReadFrom(reader));
            SetAbfk(default(SectionHeader).Read(reader));
            length = reader.ReadUInt32();
            panelInfo = default(PackedFlags15).ReadFrom(reader);
            flags = reader.ReadUInt16();
            pair = default(PairRecord2).Read(reader);
            fontInfo = default(Matrix3x3).ReadMatrix(reader);
            position = default(Point3D4).ReadFrom(reader);
            // Children must be read before the two label lookups, which search only this array.
            // The preceding reads must keep exactly this order to match the stream layout.
            children = RecordReader7.ReadRecords(reader, GetPage(), false);
            firstLabel = RecordReader7.FindValue(children, NameKey2.MakerNoteIFD);
            secondLabel = RecordReader7.FindValue(children, NameKey2.MakerNoteIFDUintValue);
            return this;
        }
    }
}
