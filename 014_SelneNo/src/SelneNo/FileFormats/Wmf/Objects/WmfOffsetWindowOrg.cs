namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfOffsetWindowOrg object.
    /// </summary>
    public class WmfOffsetWindowOrg : WmfPointObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WmfOffsetWindowOrg"/> class.
        /// </summary>
        public WmfOffsetWindowOrg()
        {
        }
    }
}
