using System.Drawing;
using System.Runtime.InteropServices;
using GalnoRas.Redaction.Redactions;

namespace GalnoRas.Redaction.Integration
{
	/// <summary>
	/// Provides methods to change direct instances of image format.
	/// </summary>
	[ComVisible(false)]
	public interface IImageFormatInstance
	{
		/// <summary>
		/// Changes area which is defined by <see cref="Point"/> and options.
		/// </summary>
		/// <param name="topLeft">The top left corner of the location rectangle where changes are applied.</param>
		/// <param name="options">The options holds width, height and replacement color.</param>
		RedactionResult EditArea(Point topLeft, RegionReplacementOptions options);
	}
}
