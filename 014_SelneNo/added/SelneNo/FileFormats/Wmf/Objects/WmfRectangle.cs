namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// The WMF rectangle record: the rectangle it draws; ellipse and clip-exclusion records share its layout.
    /// </summary>
    public class WmfRectangle : WmfObject
    {
        private Rectangle fRectangle;

        public Rectangle Rectangle
        {
            get { return this.fRectangle; }
            set { this.fRectangle = value; }
        }
    }
}
