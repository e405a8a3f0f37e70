namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// The base class that defines the graphics drawing object that other
    /// WMF records reference. This class can be subclassed to provide readable
    /// access to the required fields in each REcord object.
    /// </summary>
    /// <remarks>Introduced in Windows 3.0.</remarks>
    public class WmfGraphicObject : WmfObject
    {
        private int fIndex;

        /// <summary>
        /// Region records read Index through their live reference, so changing it afterwards
        /// changes the index they report.
        /// </summary>
        public int Index
        {
            get { return this.fIndex;  }
            set { this.fIndex = value; }
        }
    }
}
