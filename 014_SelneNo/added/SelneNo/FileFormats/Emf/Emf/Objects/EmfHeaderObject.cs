namespace SelneNo.FileFormats.Emf.Emf.Objects
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    /// <summary>
    /// The header of an EMF file: its bounds and frame, signature, version, sizes and counts, and the reference device.
    /// </summary>
    public class EmfHeaderObject : MetaObject
    {
        private Rectangle bounds;
        private Rectangle frame;
        private EmfFormatSignature recordSignature;
        private int version;
        private int bytes;
        private int records;
        private short handles;
        private short reserved;
        private int nDescription;
        private int offDescription;
        private int nPalEntries;
        private Size device;
        private Size millimeters;

        public Rectangle Bounds
        {
            get { return this.bounds; }
            set { this.bounds = value; }
        }

        public Rectangle Frame
        {
            get { return this.frame; }
            set { this.frame = value; }
        }

        public EmfFormatSignature RecordSignature
        {
            get { return this.recordSignature; }
            set { this.recordSignature = value; }
        }

        public int Version
        {
            get { return this.version; }
            set { this.version = value; }
        }

        public int Bytes
        {
            get { return this.bytes; }
            set { this.bytes = value; }
        }

        public int Records
        {
            get { return this.records; }
            set { this.records = value; }
        }

        public short Handles
        {
            get { return this.handles; }
            set { this.handles = value; }
        }

        public short Reserved
        {
            get { return this.reserved; }
            set { this.reserved = value; }
        }

        public int NDesription
        {
            get { return this.nDescription; }
            set { this.nDescription = value; }
        }

        public int OffDescription
        {
            get { return this.offDescription; }
            set { this.offDescription = value; }
        }

        public int NPalEntries
        {
            get { return this.nPalEntries; }
            set { this.nPalEntries = value; }
        }

        public Size Device
        {
            get { return this.device; }
            set { this.device = value; }
        }

        public Size Millimeters
        {
            get { return this.millimeters; }
            set { this.millimeters = value; }
        }
    }
}
