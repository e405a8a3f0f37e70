namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfExcludeClipRect object.
    /// </summary>
    public class WmfExcludeClipRect : WmfRectangle
    {
        /// <summary>
        ///Initializes a new instance of the <see cref="WmfExcludeClipRect"/> class.
        /// </summary>
        public WmfExcludeClipRect()
        {
        }
    }
}
