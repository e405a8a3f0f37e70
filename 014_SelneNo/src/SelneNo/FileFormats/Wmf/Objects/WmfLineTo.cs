namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfLineTo object.
    /// </summary>
    public class WmfLineTo : WmfPointObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WmfLineTo"/> class.
        /// </summary>
        public WmfLineTo()
        { 
        }
    }
}
