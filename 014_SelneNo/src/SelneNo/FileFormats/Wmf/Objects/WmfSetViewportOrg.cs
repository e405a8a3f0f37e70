namespace SelneNo.FileFormats.Wmf.Objects
{
	/// <summary>
	/// Defines the stream class to WMF viewport origin class.
	/// </summary>
	public class WmfSetViewportOrg : WmfPointObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WmfSetViewportOrg"/> class.
		/// </summary>
		public WmfSetViewportOrg()
		{
        }
	}
}
