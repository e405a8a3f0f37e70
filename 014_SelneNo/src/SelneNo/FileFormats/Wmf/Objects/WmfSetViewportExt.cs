namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Sets the x-extent and y-extent of the viewport for a playback device context.
    /// </summary>
    public class WmfSetViewportExt : WmfPointObject
    {
        /// <summary>
		/// Initializes a new instance of the <see cref="WmfSetViewportExt"/> class.
		/// </summary>
		public WmfSetViewportExt()
		{
        }

		
	}
	
}
