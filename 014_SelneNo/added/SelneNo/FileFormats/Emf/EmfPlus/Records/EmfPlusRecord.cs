namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    using SelneNo.FileFormats.Emf.EmfPlus.Consts;

    /// <summary>
    /// An EMF+ record: the 12-byte header every record starts with (type, flags, total size, data size).
    /// </summary>
    public class EmfPlusRecord
    {
        private EmfPlusRecordType type;
        private short flags;
        private int size;
        private int dataSize;

        public EmfPlusRecord()
        {
        }

        /// <summary>
        /// Takes the header of a record read before its type was known.
        /// </summary>
        public EmfPlusRecord(EmfPlusRecord source)
        {
            this.type = source.Type;
            this.flags = source.Flags;
            this.size = source.Size;
            this.dataSize = source.DataSize;
        }

        public EmfPlusRecordType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public short Flags
        {
            get { return this.flags; }
            set { this.flags = value; }
        }

        public int Size
        {
            get { return this.size; }
            set { this.size = value; }
        }

        public int DataSize
        {
            get { return this.dataSize; }
            set { this.dataSize = value; }
        }
    }
}
