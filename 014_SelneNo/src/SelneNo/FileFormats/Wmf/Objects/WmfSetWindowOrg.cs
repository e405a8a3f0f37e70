namespace SelneNo.FileFormats.Wmf.Objects
{
	/// <summary>
	/// Defines the stream class to WMF window origin class.
	/// </summary>
	public class WmfSetWindowOrg : WmfPointObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WmfSetWindowOrg"/> class.
		/// </summary>
		public WmfSetWindowOrg()
		{
        }
	}
}
