using System.Runtime.InteropServices;
using GalnoRas.Watermark.Contents.Image;

namespace GalnoRas.Watermark.Search
{
	/// <summary>
	/// Represents a wrapper for a shape that provides its data to a possible watermark.
	/// </summary>
	[ComVisible(false)]
	public abstract class ShapeSearchAdapter
	{
		private readonly int? pageNumber;

		/// <summary>
		/// Returns the number of the page where a watermark is found.
		/// May return null.
		/// </summary>
		/// <returns>The number of page where a watermark is found</returns>
		internal virtual int? GetPageNumber()
		{
			return this.pageNumber;
		}

		/// <summary>
		/// The defaults describe a shape with no image, no formatted text and no text; derived
		/// adapters override what their shape has.
		/// </summary>
		internal virtual WatermarkableImage GetWatermarkableImage()
		{
			return null;
		}

		internal virtual FormattedTextFragmentCollection GetFormattedFragments()
		{
			return null;
		}

		internal virtual string GetText()
		{
			return null;
		}

		/// <summary>
		/// Setting text or image data throws unless a derived adapter overrides it, so shapes
		/// without support reject edits.
		/// </summary>
		internal virtual void SetText(string text)
		{
			ArgumentGuard2.ThrowTextNotSettable();
		}

		internal virtual void SetData(byte[] watermarkBuffer)
		{
			ArgumentGuard2.ThrowImageNotSettable();
		}
	}
}
