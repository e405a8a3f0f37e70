/*
 * Turns a raster canvas into a scene-graph tree, built by RenderFrame. The root node's transform
 * maps canvas bounds to the output size and position from the settings. The tree may also hold a
 * solid background rectangle, whose presence depends on the fill mode and background colour. The
 * canvas is encoded as PNG and attached as a bitmap texture. The root is attached under the
 * tolerance object, whose scale and offset values also size the background and the unit scaling.
 */
using System;
using System.IO;
using ZenviNor;

internal sealed class FrameRenderer3 : ShapeCodecBase
{
	private ToleranceValue tolerance;

	private RasterCanvas canvas;

	private ArgbColor3 backgroundColor = ArgbColor3.White;

	private FillMode fillMode;

	public FrameRenderer3(RasterCanvas canvas, FillMode fillMode)
	{
		this.canvas = canvas ?? throw new ArgumentNullException(ResourceStrings2.GetString(-923693445));
		this.fillMode = fillMode;
	}

	private void RenderFrame(RenderSettings11 settings)
	{
		float width = canvas.GetDpiX();
		float height = canvas.GetDpiY();
		Color background = settings.GetBackground();
		backgroundColor = new ArgbColor3(background.ToArgb());

		VisitableNode2 root = new VisitableNode2();
		RectangleF bounds = new RectangleF(0f, 0f, width, height);
		// Example: a settings width of 800 over a bounds width of 200 gives scaleX 4.
		float scaleX = settings.GetWidth() / bounds.Width;
		float scaleY = settings.GetHeight() / bounds.Height;
		root.SetCurrent(new Transform2(scaleX, 0d, 0d, scaleY, 0d, 0d));
		// Both translations are prepended, so they act in unscaled units before the scale is
		// applied.
		root.GetCurrent().Translate(-bounds.X, -bounds.Y, MatrixOrder.Prepend);
		// The position is divided by the scale so that it lands back on its settings value after
		// scaling. Example: PosX 40 with scaleX 4 translates by 10, which scales back to 40.
		root.GetCurrent().Translate(settings.GetPosX() / scaleX, settings.GetPosY() / scaleY, MatrixOrder.Prepend);
		// Ratio of the exact scale to its rounded value. Example: 10.4 over 10 gives 1.04.
		float unitScaleX = tolerance.GetScale() / tolerance.GetRoundedScale();
		float unitScaleY = tolerance.GetOffset() / tolerance.GetRoundedOffset();
		root.GetCurrent().Scale(unitScaleX, unitScaleY);
		tolerance.AddChild(root);

		// && binds tighter than ||. The rectangle is therefore drawn for SkipWhite only when the
		// colour is not white, and for SkipEmpty only when the colour is not empty.
		if (fillMode == FillMode.SkipWhite && backgroundColor != ArgbColor3.White || fillMode == FillMode.SkipEmpty && !backgroundColor.IsEmpty())
		{
			VisitableNode2 backgroundNode = new VisitableNode2();
			ShapeGroup group = new ShapeGroup();
			Brush3 brush = new SolidFill(backgroundColor);
			group.SetBrush(brush);
			PathGeometry3 path = new PathGeometry3();
			backgroundNode.SetCurrent(new Transform2());
			// The rectangle runs from the origin to (scale, offset) in the root's space, under an
			// identity transform.
			Vector3D2[] points = new Vector3D2[]
			{
				new Vector3D2(0d, 0d),
				new Vector3D2(0d, tolerance.GetOffset()),
				new Vector3D2(tolerance.GetScale(), tolerance.GetOffset()),
				new Vector3D2(tolerance.GetScale(), 0d)
			};
			path.AddPolyline(points);
			group.AddChild(path);
			backgroundNode.AddChild(group);
			// The background node is added before the texture, so it comes earlier in the root's
			// child list.
			root.AddChild(backgroundNode);
		}

		IntRectangle area = new IntRectangle(0, 0, canvas.GetDpiX(), canvas.GetDpiY());
		AddRasterImage(root, root.GetCurrent(), area, canvas);
	}

	private void AddRasterImage(ContainerElement container, Transform2 transform, IntRectangle area, RasterCanvas image)
	{
		byte[] buffer;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			PngOptions options = new PngOptions();
			image.SetAutoSaved(false);
			image.Save5(memoryStream, options);
			// ToArray copies the encoded PNG bytes out, so the buffer stays usable after the
			// stream is disposed.
			buffer = memoryStream.ToArray();
		}
		// The texture sits at the area's top-left corner and takes the area's width and height.
		// Here that is the origin, sized by the canvas values used above.
		BitmapTexture texture = new BitmapTexture(new Vector3D2(area.GetLeft(), area.GetTop()), new FloatPoint(area.GetWidth(), area.GetHeight()), buffer);
		container.AddChild(texture);
	}
}
