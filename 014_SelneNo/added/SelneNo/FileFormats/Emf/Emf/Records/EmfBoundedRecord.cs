namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    /// <summary>
    /// An EMF drawing record that carries the bounds of what it draws.
    /// </summary>
    public abstract class EmfBoundedRecord : EmfDrawingRecordType
    {
        private Rectangle bounds;

        protected EmfBoundedRecord(EmfRecord source)
            : base(source)
        {
        }

        protected EmfBoundedRecord(EmfRecordType type)
            : base(type)
        {
        }

        public Rectangle Bounds
        {
            get { return this.bounds; }
            set { this.bounds = value; }
        }
    }
}
