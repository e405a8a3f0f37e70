using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Options
{
	/// <summary>
	/// Represents the options for <see cref="IRasterizableDocument.Rasterize(System.IO.Stream, RasterizationOptions)"/> method.
	/// </summary>
	[ComVisible(false)]
	public enum AdvancedRasterizationOptions
	{
		/// <summary>
		/// Default filters to rasterize document.
		/// </summary>
		None = 0x0,

		/// <summary>
		/// Apply tilt filter to page images.
		/// </summary>
		Tilt = 0x1,

		/// <summary>
		/// Apply noise filter to page images.
		/// </summary>
		Noise = 0x2,

		/// <summary>
		/// Apply border filter to page images.
		/// </summary>
		Border = 0x4,

		/// <summary>
		/// Apply grayscale filter to page images.
		/// </summary>
		Grayscale = 0x8,
	}
}
