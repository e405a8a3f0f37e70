/*
 * Drawing surface contract with a width and height, a settable pen, and drawing from bitmaps and
 * streams. It also covers clipping, overlays, flushing, segment and region drawing, compositing by
 * blend mode, position and rotation, effects and cloning.
 */
using System.Drawing;
using System.IO;

internal interface IGraphicsCanvas
{
	int GetWidth();

	int GetHeight();

	RectangleVisitor GetPen();

	void SetPen(RectangleVisitor value);

	void DrawBitmap(Bitmap fromBitmap);

	void DrawFromStream(Stream resourceStream);

	void ClipTo(Rectangle bounds);

	void DrawOverlay(Bitmap fromBitmap);

	void Flush();

	void DrawSegment(int index, double opacity, RectangleF bounds);

	void DrawRegion(float left, float top, float width, float height, int offsetX, float offsetY);

	/// <summary>
	/// The source is itself an IGraphicsCanvas, so canvases can be composited onto one another.
	/// </summary>
	void Composite(IGraphicsCanvas image, BlendMode3 blendMode, Point imageCoords, float rotationAngle);

	void ApplyEffect(TransformState3 cloneContext);

	IGraphicsCanvas Clone();
}
