namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfEof object.
    /// </summary>
    public class WmfEof : WmfObject
    {
        /// <summary>
        ///Initializes a new instance of the <see cref="WmfEof"/> class.
        /// </summary>
        public WmfEof()
        {
        }
    }
}
