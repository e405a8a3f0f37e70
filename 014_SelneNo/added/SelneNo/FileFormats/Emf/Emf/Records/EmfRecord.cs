namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    /// <summary>
    /// An EMF record: its type and its size in bytes, the header every record starts with.
    /// </summary>
    public class EmfRecord : MetaObject
    {
        private EmfRecordType type;
        private int size;

        public EmfRecord()
        {
        }

        public EmfRecord(EmfRecordType type)
        {
            this.type = type;
        }

        /// <summary>
        /// Takes the header of a record read before its type was known.
        /// </summary>
        public EmfRecord(EmfRecord source)
        {
            this.type = source.Type;
            this.size = source.Size;
        }

        public EmfRecordType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public int Size
        {
            get { return this.size; }
            set { this.size = value; }
        }
    }
}
