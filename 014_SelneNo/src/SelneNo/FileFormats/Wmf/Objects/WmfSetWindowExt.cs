namespace SelneNo.FileFormats.Wmf.Objects
{
	/// <summary>
	/// Defines the stream class to WMF window extent class.
	/// </summary>
	public class WmfSetWindowExt : WmfPointObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WmfSetWindowExt"/> class.
		/// </summary>
		public WmfSetWindowExt()
		{
        }
	}
}
