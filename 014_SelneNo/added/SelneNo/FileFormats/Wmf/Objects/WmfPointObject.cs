namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// A WMF object that carries one point (a position, an offset or an extent).
    /// </summary>
    public abstract class WmfPointObject : WmfObject
    {
        private Point point;

        public Point Point
        {
            get { return this.point; }
            set { this.point = value; }
        }
    }
}
