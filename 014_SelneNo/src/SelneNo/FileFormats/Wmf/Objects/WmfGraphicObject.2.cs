using System;

namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfGraphicObject object.
    /// </summary>
    public class WmfGraphicObject : WmfObject
    {
        /// <summary>
        /// Index field
        /// </summary>
        private int index;

        /// <summary>
        /// Initializes a new instance of the <see cref="WmfGraphicObject"/> class.
        /// </summary>
        public WmfGraphicObject()
        {
        }

        /// <summary>
        /// Gets or sets index
        /// </summary>
        /// <value>Index</value>
        public int Index
        {
            // Region and brush records read this value live through their linked object, so
            // changing it changes what they report.
            get { return this.index; }
            set { this.index = value; }
        }
    }
}
