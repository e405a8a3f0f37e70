namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfOffsetClipRgn object.
    /// </summary>
    public class WmfOffsetClipRgn : WmfPointObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WmfOffsetClipRgn"/> class. 
        /// </summary>
        public WmfOffsetClipRgn()
        {
        }
    }
}
