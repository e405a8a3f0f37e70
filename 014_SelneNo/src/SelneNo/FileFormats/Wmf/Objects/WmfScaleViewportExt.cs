namespace SelneNo.FileFormats.Wmf.Objects
{
	/// <summary>
	/// Defines the stream class to WMF viewport extent class.
	/// </summary>
	public class WmfScaleViewportExt : WmfScaleWindowExt
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="WmfScaleViewportExt"/> class.
        /// </summary>
        public WmfScaleViewportExt()
		{
        }
	}
}
