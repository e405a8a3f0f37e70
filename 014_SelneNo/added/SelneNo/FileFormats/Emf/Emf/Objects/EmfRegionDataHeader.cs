namespace SelneNo.FileFormats.Emf.Emf.Objects
{
    /// <summary>
    /// The header of EMF region data: its size, type, rectangle count, data size and bounds.
    /// </summary>
    public class EmfRegionDataHeader : MetaObject
    {
        private int size;
        private int type;
        private int countRects;
        private int rgnSize;
        private Rectangle bounds;

        public int Size
        {
            get { return this.size; }
            set { this.size = value; }
        }

        public int Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public int CountRects
        {
            get { return this.countRects; }
            set { this.countRects = value; }
        }

        public int RgnSize
        {
            get { return this.rgnSize; }
            set { this.rgnSize = value; }
        }

        public Rectangle Bounds
        {
            get { return this.bounds; }
            set { this.bounds = value; }
        }
    }
}
