using System.Drawing;
using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Redactions
{
	/// <summary>
	/// Redaction filter based on a rectangle on a page.
	/// </summary>
	[ComVisible(false)]
	public class PageAreaFilter : RedactionFilter
	{
		/// <summary>
		/// Creates a new instance of a page area filter.
		/// </summary>
		/// <param name="topLeft">Top-left coordinate of the filter rectangle.</param>
		/// <param name="size">Size of the filter rectangle.</param>
		public PageAreaFilter(Point topLeft, Size size)
		{
			Rectangle = new Rectangle(topLeft, size);
		}

		/// <summary>
		/// Filter rectangle.
		/// </summary>
		public Rectangle Rectangle { get; private set; }

		internal bool IntersectsArea(Rectangle rectangle)
		{
			// System.Drawing counts rectangles that only touch at an edge as not intersecting. A
			// filter with zero width or height intersects nothing.
			return Rectangle.IntersectsWith(rectangle);
		}
	}
}
