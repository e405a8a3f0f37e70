/*
 * Represents an image drawn on a PDF page, placed by mapping the unit square through the matrix in
 * effect when the image is drawn.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using DraneZo;

namespace GalnoRas.Watermark.Contents.Pdf
{
	[ComVisible(false)]
	public class PdfXImage : PdfXObject
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly ImageOperatorResolver imageResolver;

		internal PdfXImage(ImageOperatorResolver image, Matrix matrix, PdfPage page)
			: base(matrix, page)
		{
			imageResolver = image;
			// PDF images fill the unit square in image space; for example, a scale of 100 by 50
			// with offset 10, 20 gives a rectangle at 10, 20 that is 100 wide and 50 high.
			Rectangle val = matrix.Transform(new Rectangle(0.0, 0.0, 1.0, 1.0, true));
			SetSize(new DoublePoint(val.Width, val.Height));
			SetPosition(new DoublePoint2(val.LLX, val.LLY));
		}

		internal override XForm GetValsaVoForm()
		{
			return null;
		}

		internal override XForm GetContentXForm()
		{
			return null;
		}

		internal override ImageOperatorResolver CreateImageContext()
		{
			return imageResolver;
		}

		internal override void RemoveFromResources()
		{
			// The resource is deleted only while the resolver still finds the image.
			if (imageResolver.GetImage() != null)
			{
				imageResolver.GetImages().Delete(imageResolver.GetImageName());
			}
		}
	}
}
