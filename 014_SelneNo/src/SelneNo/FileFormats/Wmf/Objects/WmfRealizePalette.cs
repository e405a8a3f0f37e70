namespace SelneNo.FileFormats.Wmf.Objects
{
	/// <summary>
	/// Realizes the logical palette by modifying the system palette table according to the current logical palette.
	/// </summary>
	public class WmfRealizePalette : WmfObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WmfRealizePalette"/> class.
		/// </summary>
		public WmfRealizePalette()
		{
        }
	}
}
