/*
 * Turns a path geometry description into a cached shape group, reading its fill rule and transform
 * lazily. BuildGeometry prefers the Figures string; the PathFigure array is read only when that
 * string is empty. A string that fails validation leaves the shapes null. Clip mode and transform
 * are reapplied on every call.
 */
using System;
using ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO;

internal sealed class PathGeometryAdapter2 : TreeNode8
{
	private FillRule? fillRule;

	private Transform2 transform;

	private ShapeGroup shapes;

	private PathGeometry geometry;

	internal PathGeometryAdapter2(PathGeometry pathGeometry, TreeNode8 parent)
		: base(parent)
	{
		if (pathGeometry == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923398041));
		}
		geometry = pathGeometry;
	}

	internal ShapeGroup BuildGeometry()
	{
		// A null result is not cached, so a failed build is tried again on the next call.
		if (shapes == null)
		{
			if (!string.IsNullOrEmpty(geometry.Figures))
			{
				TextSetter setter = new TextSetter();
				if (setter.IsValidName(geometry.Figures))
				{
					shapes = setter.BuildHandler();
				}
			}
			else if (geometry.PathFigure != null && geometry.PathFigure.Length != 0)
			{
				PathFigure[] pathFigures = geometry.PathFigure;
				// Figures whose segments come back null are skipped. The group is created only
				// once a first usable figure appears.
				foreach (PathFigure pathFigure in pathFigures)
				{
					PathGeometry3 segments = new PathFigureAdapter(pathFigure, this).GetSegments();
					if (segments != null)
					{
						if (shapes == null)
						{
							shapes = new ShapeGroup();
						}
						shapes.AddChild(segments);
					}
				}
			}
		}
		if (shapes != null)
		{
			// EvenOdd maps to Alternate filling and NonZero maps to Winding. Any other value
			// leaves the clip mode unchanged.
			switch (GetFillRule())
			{
			case FillRule.EvenOdd:
				shapes.SetClip(PolygonFillMode.Alternate);
				break;
			case FillRule.NonZero:
				shapes.SetClip(PolygonFillMode.Winding);
				break;
			}
			shapes.SetCurrent(GetTransform());
		}
		return shapes;
	}

	internal FillRule GetFillRule()
	{
		if (!fillRule.HasValue)
		{
			fillRule = geometry.FillRule;
		}
		return fillRule.Value;
	}

	internal Transform2 GetTransform()
	{
		// As with the figures, a set but invalid Transform string yields null without falling back
		// to PathGeometryTransform.
		if (transform == null)
		{
			if (!string.IsNullOrEmpty(geometry.Transform))
			{
				TransformStringParser parser = new TransformStringParser();
				if (parser.IsValidName(geometry.Transform))
				{
					transform = parser.GetTransform();
				}
			}
			else if (geometry.PathGeometryTransform != null)
			{
				GlyphsTransformConverter converter = new GlyphsTransformConverter(geometry.PathGeometryTransform, this);
				transform = converter.GetMatrix();
			}
		}
		return transform;
	}
}
