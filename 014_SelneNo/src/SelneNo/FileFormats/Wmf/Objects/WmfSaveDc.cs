namespace SelneNo.FileFormats.Wmf.Objects
{
	/// <summary>
	/// Saves the current state of the playback device context by copying data describing selected objects and graphic 
	/// modes (such as the bounding rectangle and viewport extents).
	/// </summary>
	public class WmfSaveDc : WmfObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WmfSaveDc"/> class.
		/// </summary>
		public WmfSaveDc()
		{
		}
	}

}
