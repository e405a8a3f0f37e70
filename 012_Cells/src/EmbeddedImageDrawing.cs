/*
 * Draws an embedded image as an inline glyph of a fixed size. It can show the whole image scaled
 * to that size, or only a source rectangle of it, clipped and scaled so that rectangle fills the
 * size.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class EmbeddedImageDrawing : TextLayoutBase2
{
	private MemoryStream imageStream;

	private RectangleF sourceRect;

	private SizeF drawSize;

	public EmbeddedImageDrawing(MemoryStream stream, RectangleF source, SizeF size)
	{
		sourceRect = source;
		Width = size.Width;
		Height = size.Height;
		// Baseline equals Height, so the image sits wholly above the text baseline. For the same
		// reason, DrawGlyph subtracts the height from the origin's Y.
		Baseline = Height;
		imageStream = stream;
		drawSize = size;
	}

	[ToggleAttribute(true)]
	public override void DrawGlyph(DrawingGroup group, PointF origin)
	{
		PointF location = new PointF(origin.X, origin.Y - drawSize.Height);
		// An empty source rectangle means no cropping, so the whole image is stretched to
		// drawSize.
		if (sourceRect.IsEmpty)
		{
			ImageElement itemToAdd = ImageElement.Create(location, drawSize, (Stream)imageStream);
			group.Add(itemToAdd);
			return;
		}
		using Image image = System.Drawing.Image.FromStream(imageStream);
		// The image is placed at its natural size in points at the current DPI, so sourceRect is
		// measured in those point units.
		float con = (float)UnitConverter2.PixelsToPoints(image.Width, DpiHelper.GetDpi());
		float new_ver = (float)UnitConverter2.PixelsToPoints(image.Height, DpiHelper.GetDpi());
		ImageElement imageElement = ImageElement.Create(new PointF(0f, 0f), new SizeF(con, new_ver), (Stream)imageStream);
		DrawingGroup outerGroup = new DrawingGroup();
		outerGroup.SetTransform(new Matrix(1f, 0f, 0f, 1f, location.X, location.Y));
		DrawingGroup clipGroup = new DrawingGroup();
		clipGroup.SetClip(ShapeElement4.CreateFromRectangle(sourceRect));
		Matrix matrix = new Matrix();
		// Matrix methods prepend by default, so points are translated first and then scaled. For
		// example, source 10,20 with size 50x40 and drawSize 100x80 maps (10,20) to (0,0) and
		// (60,60) to (100,80).
		matrix.Scale(drawSize.Width / sourceRect.Width, drawSize.Height / sourceRect.Height);
		matrix.Translate(0f - sourceRect.X, 0f - sourceRect.Y);
		clipGroup.SetTransform(matrix);
		clipGroup.Add(imageElement);
		outerGroup.Add(clipGroup);
		group.Add(outerGroup);
	}
}
