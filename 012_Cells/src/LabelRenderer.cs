/*
 * Resolves a marker referenced from an element attribute and draws a shape's path into it. Render
 * reads the reference named by GetLookupKey and looks the marker up through the renderer's style
 * applier. It then gathers the size, stroke, orientation and snap settings and hands the converted
 * path points to the subclass's ApplyPath and DrawPath. Each drawing group is finally passed to
 * options.wea. Render returns without drawing when the attribute is missing, is not a fragment
 * reference, or names no known marker.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal abstract class LabelRenderer
{
	protected abstract void DrawPath(PointF[] points, float offsetX, float offsetY, List<Matrix> transforms, float markerWidth, float markerHeight, float orient, bool autoOrient, float scale);

	protected abstract string GetLookupKey();

	/// <summary>
	/// Hook for subclasses that need more groups; it may append to groups and transforms, which
	/// DrawPath and the final options loop then use.
	/// </summary>
	protected virtual void ApplyPath(DrawingGroup group, PointF[] points, ref List<DrawingGroup> groups, ref List<Matrix> transforms)
	{
	}

	internal void Render(ElementNode6 element, ShapeElement4 shape, DrawingGroup target, SizeF size, ref RectangleF bounds, SvgRenderer2 renderer, ExpressionEvaluator evaluator, RenderOptions4 options)
	{
		object obj = element.GetAttributes()[GetLookupKey()];
		if (obj == null)
		{
			return;
		}
		string key = (string)obj;
		if (!renderer.IsFragmentReference(key))
		{
			return;
		}
		string key2 = renderer.ExtractReferenceId(key);
		if (!renderer.GetStyleApplier().bhqd().ContainsKey(key2))
		{
			return;
		}
		ElementNode6 marker = (ElementNode6)renderer.GetStyleApplier().bhqd()[key2];
		// Marker width and height default to 3, and stroke width defaults to 1, when their
		// attributes are absent.
		float markerWidth = 3f;
		if (marker.GetAttributes().ContainsKey(StringPool.Lookup(-188054011)))
		{
			markerWidth = evaluator.bakr(marker.GetAttributes()[StringPool.Lookup(-188054011)].ToString().Trim(), StringPool.Lookup(-188054011), marker);
		}
		float markerHeight = 3f;
		if (marker.GetAttributes().ContainsKey(StringPool.Lookup(-188053993)))
		{
			markerHeight = evaluator.bakr(marker.GetAttributes()[StringPool.Lookup(-188053993)].ToString().Trim(), StringPool.Lookup(-188053993), marker);
		}
		float strokeWidth = 1f;
		if (element.GetAttributes().ContainsKey(StringPool.Lookup(-187826178)))
		{
			strokeWidth = evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-187826178)].ToString().Trim(), StringPool.Lookup(-187970998), element);
		}
		float orient = 0f;
		bool autoOrient = false;
		if (marker.GetAttributes().ContainsKey(StringPool.Lookup(-188053792)))
		{
			string text = (string)marker.GetAttributes()[StringPool.Lookup(-188053792)];
			// A non-numeric orient leaves orient at 0 and sets autoOrient only when the trimmed
			// text matches one pooled string.
			if (!NumberParser2.byes(text, out orient))
			{
				autoOrient = text.Trim() == StringPool.Lookup(-187885819);
			}
		}
		SnapMode snapMode = SnapMode.Default;
		if (marker.GetAttributes().ContainsKey(StringPool.Lookup(-188053769)))
		{
			KindConverter.ParseKind((string)marker.GetAttributes()[StringPool.Lookup(-188053769)], out snapMode);
		}
		List<DrawingGroup> groups = new List<DrawingGroup>();
		List<Matrix> transforms = new List<Matrix>();
		// The first group carries an identity matrix and is attached to target before any path is
		// drawn, so transforms starts with its transform.
		DrawingGroup group = new DrawingGroup();
		group.SetTransform(new Matrix());
		groups.Add(group);
		transforms.Add(group.GetTransform());
		target.aroh(group);
		if (shape.aroh() > 0)
		{
			// The bitmap is sized from the marker size truncated to integers and serves as the
			// Graphics that ContainerShape builds the path against; the bitmap and the Graphics
			// are disposed once the points are used.
			Bitmap bitmap = new Bitmap((int)markerWidth, (int)markerHeight);
			Graphics graphics = Graphics.FromImage(bitmap);
			graphics.Clear(Color.Transparent);
			graphics.PageUnit = GraphicsUnit.Pixel;
			ContainerShape container = new ContainerShape(new FontFallbackResolver());
			container.BeginWithGraphics(shape, graphics);
			// A path with one point or none is skipped, so DrawPath is not called for it.
			if (container.GetPath().PathPoints.Length > 1)
			{
				PointF[] pathPoints = container.GetPath().PathPoints;
				for (int i = 0; i < pathPoints.Length; i++)
				{
					pathPoints[i].X = (float)UnitConverter2.bqzx(pathPoints[i].X, UnitConverter3.msv());
					pathPoints[i].Y = (float)UnitConverter2.bqzx(pathPoints[i].Y, UnitConverter3.msv());
				}
				ApplyPath(target, pathPoints, ref groups, ref transforms);
				float refX = 0f;
				float refY = 0f;
				if (marker.GetAttributes().ContainsKey(StringPool.Lookup(-188053823)))
				{
					refX = renderer.GetLengthResolver().bakr(marker.GetAttributes()[StringPool.Lookup(-188053823)].ToString(), StringPool.Lookup(-187886137), marker);
				}
				if (marker.GetAttributes().ContainsKey(StringPool.Lookup(-188053814)))
				{
					refY = renderer.GetLengthResolver().bakr(marker.GetAttributes()[StringPool.Lookup(-188053814)].ToString(), StringPool.Lookup(-187830158), marker);
				}
				// Any snap mode other than Default draws at scale 1; Default scales by the stroke
				// width, for example 2 for a stroke width of 2.
				float scale = ((snapMode != SnapMode.Default) ? 1f : strokeWidth);
				DrawPath(pathPoints, 0f - refX, 0f - refY, transforms, markerWidth, markerHeight, orient, autoOrient, scale);
			}
			graphics.Dispose();
			bitmap.Dispose();
		}
		if (options == null)
		{
			return;
		}
		int count = groups.Count;
		for (int j = 0; j < count; j++)
		{
			options.wea(marker, groups[j], Size.Empty, ref size, ref bounds, options);
		}
	}
}
