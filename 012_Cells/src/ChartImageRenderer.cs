/*
 * Renders one page into a bitmap sized from the paper dimensions times the scale factors, cleared
 * to white. The writer draws the page onto it and commits, and the pixel size is reported back
 * through size.
 */
using System;
using System.Drawing;
using System.IO;
using Aspose.Cells.GridDesktop;

internal sealed class ChartImageRenderer
{
	internal static void Render(PageRenderer3 page, Stream stream, RecordWriter4 writer, RenderOptions5 options, int[] size)
	{
		// Each side is rounded up and one pixel is added. For example, a width of 100 at scale 1.5
		// gives 150 + 1 = 151 pixels.
		using (Bitmap bitmap = ImageUtilities.CreateBitmapWithFormat((int)Math.Ceiling((double)page.PaperWidth * options.GetScaleX()) + 1, (int)Math.Ceiling((double)page.PaperHeight * options.GetScaleY()) + 1, options.GetPixelFormat()))
		{
			// size must hold at least two elements; it receives the width and then the height.
			size[0] = bitmap.Size.Width;
			size[1] = bitmap.Size.Height;
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.PageUnit = GraphicsUnit.Pixel;
				graphics.Clear(Color.White);
				writer.WriteTo(page, graphics);
				page.State.Range = page.Range;
				writer.Commit();
			}
		}
	}
}
