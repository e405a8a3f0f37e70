/*
 * Turns DWF drawable items into shape groups: the item transforms its points, each is quantized to
 * the rasterization quality, and the result is drawn as one path with a zero-width pen in the
 * item's color or the draw color set in options. Subclasses override the protected Convert to
 * change how a bounded drawable becomes a node.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

internal class DrawableConverter : IDwfDrawableVisitor, IDrawableConverter
{
	public NodeBase5 VisitDrawable(DwfWhipDrawable item, DwfPageRenderer aiState)
	{
		// A direct cast throws for items that are not bounded drawables, so the null check only
		// catches a null item.
		BoundedDrawable2 drawable = (BoundedDrawable2)item;
		if (drawable == null)
		{
			return null;
		}
		return Convert(drawable, aiState);
	}

	/// <summary>
	/// Wraps the visited node in a one-element array, or returns an empty array when visiting
	/// yields null.
	/// </summary>
	public virtual IEnumerable<NodeBase5> Convert(DwfWhipDrawable item, DwfPageRenderer aiState)
	{
		NodeBase5 node = VisitDrawable(item, aiState);
		if (node != null)
		{
			return new NodeBase5[1] { node };
		}
		return Array.Empty<NodeBase5>();
	}

	protected virtual NodeBase5 Convert(BoundedDrawable2 image, DwfPageRenderer aiState)
	{
		// Paths built from the item's own points are left open.
		return BuildPrimitive(image, image.GetPoints(), aiState, false);
	}

	protected List<Vector3D2> BuildPoints(BoundedDrawable2 image, List<Point3D> pointsList, RasterizationQualityValue rasterizationQuality)
	{
		List<Vector3D2> result = new List<Vector3D2>();
		foreach (Point3D point in image.TransformPoints(pointsList))
		{
			result.Add(PointQuantizer2.Quantize(point, rasterizationQuality));
		}
		return result;
	}

	protected ShapeGroup BuildPrimitive(BoundedDrawable2 image, List<Point3D> pointsList, DwfPageRenderer aiState, bool isClosed)
	{
		return BuildPrimitive(image, pointsList, aiState, isClosed, false);
	}

	protected ShapeGroup BuildPrimitive(BoundedDrawable2 image, List<Point3D> pointsList, DwfPageRenderer aiState, bool isClosed, bool isAntialias)
	{
		// UseDrawColor mode replaces the item's color with the one from rasterization options.
		Color individualColor = ((aiState.GetRasterizationOptions().DrawType == CadDrawTypeMode.UseDrawColor) ? aiState.GetRasterizationOptions().DrawColor : image.Color);
		List<Vector3D2> rasterizedPaths = BuildPoints(image, pointsList, aiState.GetRasterizationQuality());
		ShapeGroup shapeGroup = CreateShapeGroup(rasterizedPaths, individualColor, isClosed, isAntialias);
		// Compact output also keeps the quantized points as a point layer, passing the same list
		// object that fed the path.
		if (aiState.GetOptions2() != null && aiState.GetOptions2().IsCompactOutput())
		{
			shapeGroup.Layers.Add(new PointLayer(rasterizedPaths));
		}
		return shapeGroup;
	}

	/// <summary>
	/// Same color choice as BuildPrimitive, packed into an ARGB integer.
	/// </summary>
	protected ArgbColor3 GetColorValue(BoundedDrawable2 image, DwfPageRenderer aiState)
	{
		Color color = ((aiState.GetRasterizationOptions().DrawType == CadDrawTypeMode.UseDrawColor) ? aiState.GetRasterizationOptions().DrawColor : image.Color);
		int intValue = color.ToArgb();
		return new ArgbColor3(intValue);
	}

	private ShapeGroup CreateShapeGroup(List<Vector3D2> rasterizedPaths, Color color, bool isClosed, bool isAntialias)
	{
		ShapeGroup obj = new ShapeGroup();
		// Every path gets a pen width of 0.
		obj.SetPen(new PenSettings(new ArgbColor3(color.ToArgb()), 0f));
		int index = obj.AddChild(PathGeometry3.FromPointsAndClosed(rasterizedPaths.ToArray(), isClosed));
		return obj;
	}
}
