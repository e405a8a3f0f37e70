namespace SelneNo.FileFormats.Emf.Emf.Objects
{
    /// <summary>
    /// A vertex of a gradient fill: its position and its 16-bit colour values, as the EMF TriVertex object gives them.
    /// </summary>
    public class EmfTriVertex : MetaObject
    {
        private int x;
        private int y;
        private short red;
        private short green;
        private short blue;
        private short alpha;

        public int X
        {
            get { return this.x; }
            set { this.x = value; }
        }

        public int Y
        {
            get { return this.y; }
            set { this.y = value; }
        }

        public short Red
        {
            get { return this.red; }
            set { this.red = value; }
        }

        public short Green
        {
            get { return this.green; }
            set { this.green = value; }
        }

        public short Blue
        {
            get { return this.blue; }
            set { this.blue = value; }
        }

        public short Alpha
        {
            get { return this.alpha; }
            set { this.alpha = value; }
        }
    }
}
