using System.Drawing;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfIntersectClipRect object.
    /// </summary>
    public class WmfIntersectClipRect : WmfObject
    {
        /// <summary>
        /// Rectangle field
        /// </summary>
        private Rectangle rectangle;

        /// <summary>
        /// Initializes a new instance of the <see cref="WmfIntersectClipRect"/> class.
        /// </summary>
        public WmfIntersectClipRect()
        {
        }

        /// <summary>
        /// Gets or sets rectangle
        /// </summary>
        /// <value>Rectangle</value>
        public Rectangle Rectangle
        {
            // This holds a System.Drawing rectangle stored as given; an empty or inverted
            // rectangle is not rejected.
            get { return this.rectangle; }
            set { this.rectangle = value; }
        }
    }
}
