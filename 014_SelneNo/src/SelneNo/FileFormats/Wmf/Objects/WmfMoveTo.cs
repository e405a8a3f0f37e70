namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfMoveTo object.
    /// </summary>
    public class WmfMoveTo : WmfPointObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WmfMoveTo"/> class.
        /// </summary>
        public WmfMoveTo()
        { 
        }
    }
}
