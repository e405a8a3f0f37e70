namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Writes a character string at the specified location, using the currently selected font. 
    /// </summary>
    public class WmfTextOut : WmfExtTextOut
    {
        /// <summary>
		/// Initializes a new instance of the <see cref="WmfTextOut"/> class.
		/// </summary>
		public WmfTextOut()
		{			
		}
	}
}
