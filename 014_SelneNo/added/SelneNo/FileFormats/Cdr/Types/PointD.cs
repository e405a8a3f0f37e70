namespace SelneNo.FileFormats.Cdr.Types
{
    /// <summary>
    /// A point with double coordinates: X and Y.
    /// </summary>
    public struct PointD
    {
        private double x;
        private double y;

        public PointD(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public double X
        {
            get { return this.x; }
            set { this.x = value; }
        }

        public double Y
        {
            get { return this.y; }
            set { this.y = value; }
        }
    }
}
