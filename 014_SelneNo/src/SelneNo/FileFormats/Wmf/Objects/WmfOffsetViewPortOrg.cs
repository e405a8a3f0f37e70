namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Represents WmfOffsetViewPortOrg object.
    /// </summary>
    public class WmfOffsetViewPortOrg : WmfPointObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WmfOffsetViewPortOrg"/> class.
        /// </summary>
        public WmfOffsetViewPortOrg()
        {
        }
    }
}
