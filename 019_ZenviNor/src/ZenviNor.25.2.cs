/*
 * Two classes live here. ShortValueHolder reads and writes a 16-bit value at a position in a
 * BitBuffer. ShapeDrawer turns pen-style drawing commands (polylines, arcs, circles, curves,
 * Bézier runs, rectangles and text) into shapes on a current DrawingGroup layer. It tracks the pen
 * in unscaled units and converts to layer space with zoom times unit. In deferred mode, primitives
 * collect in pendingEntities. FlushEntities groups them into composite paths in pendingShapes,
 * CommitShapes wraps those in one ItemGroup, and FinishShape places it. StartFigure and style
 * changes control which layer is current.
 */
using System;
using System.Collections.Generic;

internal sealed class ShortValueHolder : oo
{
	public ShortValueHolder(BitBuffer buffer, long offset, SectionOptions options) : base(buffer, offset, options)
	{
	}

	public override short tli()
	{
		// The reader starts at bvdi(); after the read its position is stored back into bvdg, and
		// tlg receives the value before it is returned.
		afk reader = new afk(this.bvdf, this.bvdi());
		short val = reader.wip();
		this.bvdg = reader.bvdi();
		this.tlg(val);
		return val;
	}

	public override void tli(short value)
	{
		// Unlike the getter, writing does not move the stored position.
		afk writer = new afk(this.chjk());
		writer.bxqk(value);
	}
}

internal class ShapeDrawer : ShapeSource<DrawingGroup, Shape>
{
	/// <summary>
	/// Supplies page geometry that StartFigure uses to derive the origin and fit size.
	/// </summary>
	private jat scaleProvider;
	/// <summary>
	/// Output of FlushEntities, which CommitShapes collapses into a single ItemGroup that
	/// FinishShape consumes.
	/// </summary>
	private System.Collections.Generic.List<PathItem> pendingShapes;

	public ShapeDrawer(PageSource page) : base(page)
	{
		InitPendingShapes();
		this.scaleProvider = new ebs(page, this);
		this.labelTool = new bzo(this);
	}

	private void InitPendingShapes()
	{
		this.pendingShapes = new System.Collections.Generic.List<PathItem>();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void ssp(bool value)
	{
		base.ssp(value);
		// Rebuilds the layer only once one exists, so shapes added after the change go into a
		// fresh layer.
		if (this.currentLayer != null)
		{
			this.RemoveEmptyLayer();
			this.CreateLayer();
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override jat ScaleProvider()
	{
		return scaleProvider;
	}

	public override void AddFilledPolyline(bool filled, float[] points)
	{
		base.AddFilledPolyline(filled, points);
		// The filled flag only reaches the base; the shape itself is built by AddPolyline.
		this.AddPolyline(points);
	}

	public override void AddPolyline(float[] points)
	{
		base.AddPolyline(points);
		// Empty or null input leaves the pen where it is and draws nothing.
		if (points == null || points.Length == 0)
		{
			return;
		}
		points = this.suc(points);
		float[] coords;
		// When continuing a deferred path, the previous segment already ends at the pen, so the
		// pen is not prepended. Example: relative input, pen (10,5), points [2,3,4,0] gives coords
		// [12,8,16,8] and the pen ends at (16,8).
		if (this.deferDrawing && this.continuePath)
		{
			coords = new float[points.Length];
			if (this.relativeCoordinates)
			{
				int i;
				for (i = 0; i < points.Length; i += 2)
				{
					coords[i] = this.penPosition.X + points[i];
					coords[i + 1] = this.penPosition.Y + points[i + 1];
					this.penPosition.X = coords[i];
					this.penPosition.Y = coords[i + 1];
				}
			}
			else
			{
				System.Array.Copy(points, 0, coords, 0, points.Length);
				this.penPosition.X = points[points.Length - 2];
				this.penPosition.Y = points[points.Length - 1];
			}
			// Continuation applies to a single call only.
			this.continuePath = false;
		}
		else
		{
			// Starting a new piece puts the pen first. Example: absolute input, pen (10,5), points
			// [20,5] gives coords [10,5,20,5] and the pen ends at (20,5).
			coords = new float[points.Length + 2];
			coords[0] = this.penPosition.X;
			coords[1] = this.penPosition.Y;
			if (this.relativeCoordinates)
			{
				int i;
				for (i = 0; i < points.Length; i += 2)
				{
					coords[i + 2] = this.penPosition.X + points[i];
					coords[i + 2 + 1] = this.penPosition.Y + points[i + 1];
					this.penPosition.X = coords[i + 2];
					this.penPosition.Y = coords[i + 2 + 1];
				}
			}
			else
			{
				System.Array.Copy(points, 0, coords, 2, points.Length);
				this.penPosition.X = points[points.Length - 2];
				this.penPosition.Y = points[points.Length - 1];
			}
		}
		RenderContext context;
		if (this.fillEnabled)
		{
			CurveShape curve = new CurveShape(coords);
			// Deferred curves wait for FlushEntities; otherwise they are styled and added to the
			// current layer at once.
			if (this.deferDrawing)
			{
				this.pendingEntities.Add(curve);
			}
			else
			{
				this.ApplyLayerSettings(curve, false, pck.None);
				this.currentLayer.Duplicate().Add(curve);
			}
		}
		// Comparing against space skips blanks and control characters.
		if (this.labelEnabled && this.labelChar > ' ')
		{
			string text = this.labelChar.ToString();
			context = this.frontSettings;
			if (!this.useFrontSettings)
			{
				context = this.backSettings;
			}
			context = context.zyo();
			this.ssv(context);
			int i;
			// Labels are placed at the resolved absolute coords, not at the raw input points. The
			// values are scaled by zoom times unit into layer space.
			for (i = 0; i < points.Length; i += 2)
			{
				// The start index skips the prepended pen point when there is one (offset 2 in the
				// new-piece branch, 0 when continuing). Only the first label returned for each
				// point is kept.
				LabelItem label = this.labelTool.wms(text, coords[coords.Length - points.Length + i] * this.zoomX * this.unitX, coords[coords.Length - points.Length + i + 1] * this.zoomY * this.unitY, context)[0];
				this.currentLayer.GetChildren().Add(label);
			}
		}
	}

	public override void AddText(string text)
	{
		RenderContext context = this.frontSettings;
		if (!this.useFrontSettings)
		{
			context = this.backSettings;
		}
		System.Collections.Generic.IList<LabelItem> labels;
		// Converts the pen to layer units. Example: pen X 10, zoomX 2, unitX 0.5 gives x = 10.
		// UpdatePenPosition performs the inverse.
		float x = this.penPosition.X * this.zoomX * this.unitX;
		float y = this.penPosition.Y * this.zoomY * this.unitY;
		context = context.zyo();
		this.ssv(context);
		labels = this.labelTool.wms(text, x, y, context);
		// The pen is synced from the label tool only when some label was produced.
		if (labels.Count > 0)
		{
			foreach (LabelItem label in labels)
			{
				this.currentLayer.GetChildren().Add(label);
			}
			this.UpdatePenPosition();
		}
	}

	public override void AddPoint(float x, float y)
	{
		// A point at exactly (0,0) is ignored.
		if (x == 0.0f && y == 0f)
		{
			return;
		}
		this.AddText(null);
		this.labelTool.wms(x, y);
		this.UpdatePenPosition();
	}

	public override void ClearLabels()
	{
		// An AddText(null) is emitted only while the label tool's point is empty; the pen is
		// synced from the tool afterwards in either case.
		if (this.labelTool.acht().IsEmpty)
		{
			this.AddText(null);
		}
		this.labelTool.acht();
		this.UpdatePenPosition();
	}

	public override void ApplyStyle(RenderContext context, bool front)
	{
		base.ApplyStyle(context, front);
		// The label tool is restyled only while its point is non-empty, using front or back
		// settings as requested.
		if (!this.labelTool.acht().IsEmpty)
		{
			if (front)
			{
				this.labelTool.wms(this.frontSettings);
				return;
			}
			this.labelTool.wms(this.backSettings);
		}
	}

	public override void BeginLabel()
	{
		base.BeginLabel();
		if (!this.labelTool.acht().IsEmpty)
		{
			this.labelTool.wms(this.frontSettings);
		}
	}

	public override void EndLabel()
	{
		base.EndLabel();
		if (!this.labelTool.acht().IsEmpty)
		{
			this.labelTool.wms(this.backSettings);
		}
	}

	public override void StartFigure(int mode)
	{
		base.StartFigure(mode);
		// Mode 0 or an empty pen restarts drawing from (0,0).
		if (mode == 0 || this.penPosition.IsEmpty)
		{
			this.penPosition = new System.Drawing.PointF(0f, 0f);
		}
		if (this.originPoint.IsEmpty)
		{
			// The origin is derived once from the scale provider and kept while it is non-empty.
			this.originPoint = new System.Drawing.PointF(this.ScaleProvider().acdi().ahwc(), this.ScaleProvider().acdi().ahwd() + this.ScaleProvider().acdi().ahwe());
		}
		// A value of -1 tells the code to derive the fit size from the page, less the origin.
		if (this.fitWidth == -1f)
		{
			this.ssi(GeometryMath.ccuu(this.ScaleProvider().acdi()) - this.originPoint.X);
		}
		if (this.fitHeight == -1f)
		{
			this.ssj(this.ScaleProvider().acdi().ahwb().rzo() - this.originPoint.Y - this.ScaleProvider().acdi().ahwg());
		}
		this.stq();
		// Each figure starts with exactly one fresh layer.
		this.layerList.Clear();
		this.CreateLayer();
	}

	public override System.Collections.Generic.IList<DrawingGroup> GetShapes()
	{
		// Drops a trailing layer that received nothing before the list is returned.
		RemoveEmptyLayer();
		return base.GetShapes();
	}

	public override void ResetShapes()
	{
		base.ResetShapes();
		this.pendingShapes.Clear();
	}

	public override void FlushEntities()
	{
		base.FlushEntities();
		if (this.pendingEntities.Count < 1)
		{
			return;
		}
		CompositePath path = new CompositePath();
		foreach (ShapeElement entity in this.pendingEntities)
		{
			// Path segments accumulate into one composite path. A SeparatorItem closes that path
			// with aptt() and is then added on its own. Example: [seg, seg, circle, seg] becomes
			// [path(2 segments), circle, path(1 segment)]. Entities of any other type are not
			// carried over.
			if (entity is PathSegment)
			{
				path.aptv().Add((PathSegment) entity);
			}
			else if (entity is SeparatorItem)
			{
				if (path.aptv().Count > 0)
				{
					path.aptt();
					this.pendingShapes.Add(path);
					path = new CompositePath();
				}
				this.pendingShapes.Add((SeparatorItem) entity);
			}
		}
		if (path.aptv().Count > 0)
		{
			path.aptt();
			this.pendingShapes.Add(path);
		}
		// Cleared so the same entities are not grouped again on the next flush.
		this.pendingEntities.Clear();
	}

	public override void CommitShapes()
	{
		base.CommitShapes();
		FlushEntities();
		// Everything pending is replaced by a single ItemGroup. If nothing was pending, the list
		// stays empty.
		ItemGroup group = new ItemGroup();
		foreach (PathItem item in this.pendingShapes)
		{
			group.aolq().Add(item);
		}
		this.pendingShapes.Clear();
		if (group.aolq().Count > 0)
		{
			this.pendingShapes.Add(group);
		}
	}

	public override void AddCharacter(char character)
	{
		base.AddCharacter(character);
		this.labelTool.acht(5);
	}

	public override void AddLineBreak()
	{
		base.AddLineBreak();
		this.labelTool.acht(1);
	}

	public override void FinishShape(bool filled, pck mode)
	{
		if (this.pendingShapes.Count < 1)
		{
			return;
		}
		// Assumes CommitShapes ran first, so element 0 is the ItemGroup; other contents would make
		// the cast throw.
		ItemGroup group = (ItemGroup) this.pendingShapes[0];
		this.ApplyLayerSettings(group, filled, mode);
		this.currentLayer.Duplicate().Add(group);
	}

	public override void AddRectangle(float x, float y, bool relative, bool filled)
	{
		base.AddRectangle(x, y, relative, filled);
		// Any deferred path is committed before the rectangle, so earlier pending shapes are not
		// mixed with it.
		if (this.deferDrawing)
		{
			this.CommitShapes();
		}
		RoundedRectShape rect;
		if (relative)
		{
			// The corner is normalised so width and height are non-negative. Example: pen (10,10)
			// with relative (-4,6) gives left 6, top 10, size 4×6. The pen does not move.
			float left = System.Math.Min(this.penPosition.X, this.penPosition.X + x);
			float top = System.Math.Min(this.penPosition.Y, this.penPosition.Y + y);
			rect = new RoundedRectShape(left, top, System.Math.Abs(x), System.Math.Abs(y));
		}
		else
		{
			// Example: pen (10,10) with absolute (4,16) gives left 4, top 10, width 6, height 6.
			float left = System.Math.Min(this.penPosition.X, x);
			float top = System.Math.Min(this.penPosition.Y, y);
			float width = System.Math.Abs(x - this.penPosition.X);
			float height = System.Math.Abs(y - this.penPosition.Y);
			rect = new RoundedRectShape(left, top, width, height);
		}
		this.ApplyLayerSettings(rect, filled, pck.None);
		this.currentLayer.Duplicate().Add(rect);
	}

	public override void AddArc(float radius, float startAngle, float sweepAngle, bool filled)
	{
		base.AddArc(radius, startAngle, sweepAngle, filled);
		if (this.deferDrawing)
		{
			this.CommitShapes();
		}
		// Only angles of 360 or more are reduced; negative start angles pass through unchanged.
		if (startAngle >= 360f)
		{
			startAngle %= 360f;
		}
		float startX = this.penPosition.X + GeometryMath.axhd(startAngle, radius);
		float startY = this.penPosition.Y + GeometryMath.axhb(startAngle, radius);
		// The start point is computed before the flip, so a negative radius only turns the arc
		// half a turn.
		if (radius < 0f)
		{
			startAngle += 180f;
		}
		// The sweep becomes an end angle. Example: start 30, sweep 90 gives 120.
		sweepAngle += startAngle;
		ArcShape arc = new ArcShape(this.penPosition.X, this.penPosition.Y, System.Math.Abs(radius), startAngle, sweepAngle);
		// The path runs from the pen to the arc start, along the arc, and back to the pen, forming
		// a wedge. The pen itself stays put.
		CompositePath path = new CompositePath();
		float[] startLine = new float[4];
		startLine[0] = this.penPosition.X;
		startLine[1] = this.penPosition.Y;
		startLine[2] = startX;
		startLine[3] = startY;
		CurveShape line = new CurveShape(startLine);
		path.aptv().Add(line);
		path.aptv().Add(arc);
		float[] arcEnd = arc.aggj();
		float[] endLine = new float[4];
		endLine[0] = arcEnd[0];
		endLine[1] = arcEnd[1];
		endLine[2] = this.penPosition.X;
		endLine[3] = this.penPosition.Y;
		line = new CurveShape(endLine);
		path.aptv().Add(line);
		this.ApplyLayerSettings(path, filled, pck.None);
		this.currentLayer.Duplicate().Add(path);
	}

	public override void AddCircle(float radius, float tolerance)
	{
		base.AddCircle(radius, tolerance);
		// The circle is centred on the pen. In deferred mode it also serves as the path break that
		// FlushEntities splits on.
		SeparatorItem circle = new SeparatorItem(this.penPosition.X, this.penPosition.Y, radius);
		if (this.deferDrawing)
		{
			this.pendingEntities.Add(circle);
			return;
		}
		this.ApplyLayerSettings(circle, false, pck.None);
		this.currentLayer.Duplicate().Add(circle);
	}

	public override void AddEllipticArc(float x, float y, float sweepAngle, float tolerance, bool relative)
	{
		base.AddEllipticArc(x, y, sweepAngle, tolerance, relative);
		float radius;
		ArcShape arc;
		System.Drawing.PointF center;
		if (relative)
		{
			// Relative input treats (x,y) as the offset from the pen to the centre, with the
			// radius taken from that offset.
			radius = GeometryMath.axgz(x, y);
			center = new System.Drawing.PointF(this.penPosition.X + x, this.penPosition.Y + y);
			float offset = sud(center, this.penPosition);
			float startAngle = System.Math.Abs(GeometryMath.axgw(center.X, center.Y, this.penPosition.X, this.penPosition.Y));
			startAngle += offset;
			sweepAngle += startAngle;
			arc = new ArcShape(center.X, center.Y, radius, startAngle, sweepAngle);
		}
		else
		{
			radius = GeometryMath.ccux(x, this.penPosition.X, y, this.penPosition.Y);
			center = new System.Drawing.PointF(x, y);
			float offset = sud(center, this.penPosition);
			float startAngle = System.Math.Abs(GeometryMath.axgw(center.X, center.Y, this.penPosition.X, this.penPosition.Y));
			startAngle += offset;
			sweepAngle += startAngle;
			arc = new ArcShape(center.X, center.Y, radius, startAngle, sweepAngle);
		}
		// Whichever branch ran, the pen then moves to the point on the circle at the end angle.
		if (this.deferDrawing)
		{
			this.pendingEntities.Add(arc);
		}
		else
		{
			this.ApplyLayerSettings(arc, false, pck.None);
			this.currentLayer.Duplicate().Add(arc);
		}
		this.penPosition.X = center.X + GeometryMath.axhd(sweepAngle, radius);
		this.penPosition.Y = center.Y + GeometryMath.axhb(sweepAngle, radius);
	}

	public override void AddCurve(float x1, float y1, float x2, float y2, float tolerance, bool relative)
	{
		base.AddCurve(x1, y1, x2, y2, tolerance, relative);
		if (relative)
		{
			x1 = this.penPosition.X + x1;
			y1 = this.penPosition.Y + y1;
			// In relative mode, both points are offsets from the pen.
			x2 = this.penPosition.X + x2;
			y2 = this.penPosition.Y + y2;
		}
		// These are the slopes of the chords pen→(x1,y1) and (x1,y1)→(x2,y2). The centre is where
		// their perpendicular bisectors meet. Example: pen (0,0), (1,1), (2,0) gives slopes 1 and
		// -1, centre (1,0) and radius 1.
		float slope1 = (y1 - this.penPosition.Y) / (x1 - this.penPosition.X);
		float slope2 = (y2 - y1) / (x2 - x1);
		float centerX = (slope1 * slope2 * (this.penPosition.Y - y2) + slope2 * (this.penPosition.X + x1) - slope1 * (x1 + x2)) / (2f * (slope2 - slope1));
		float centerY = -(1f / slope2) * (centerX - (x1 + x2) / 2f) + (y1 + y2) / 2f;
		float startAngle = GeometryMath.axgw(centerX, centerY, this.penPosition.X, this.penPosition.Y);
		float endAngle = GeometryMath.axgw(centerX, centerY, x2, y2);
		float radius = GeometryMath.ccux(centerX, this.penPosition.X, centerY, this.penPosition.Y);
		ArcShape arc = new ArcShape(centerX, centerY, radius, startAngle, endAngle);
		// The pen always ends at the curve's last point, whether or not drawing is deferred.
		this.penPosition.X = x2;
		this.penPosition.Y = y2;
		if (this.deferDrawing)
		{
			this.pendingEntities.Add(arc);
			return;
		}
		this.ApplyLayerSettings(arc, false, pck.None);
		this.currentLayer.Duplicate().Add(arc);
	}

	public override void AddBezierSegments(float[] points, bool relative)
	{
		base.AddBezierSegments(points, relative);
		if (points.Length < 6)
		{
			return;
		}
		points = this.suc(points);
		// Each group of 6 values is one cubic segment: two control points and an end point, with
		// the pen prefixed as the start. Leftover values are ignored. Example: 13 values give 2
		// segments.
		int count = points.Length / 6;
		for (int i = 0; i < count; i++)
		{
			float[] coords = new float[8];
			coords[0] = this.penPosition.X;
			coords[1] = this.penPosition.Y;
			if (relative)
			{
				// In relative mode, all three points are offsets from the pen as it stood at the
				// start of that segment.
				for (int j = 0; j < 6; j += 2)
				{
					coords[j + 2] = this.penPosition.X + points[i * 6 + j];
					coords[j + 2 + 1] = this.penPosition.Y + points[i * 6 + j + 1];
				}
				this.penPosition.X = coords[6];
				this.penPosition.Y = coords[7];
			}
			else
			{
				System.Array.Copy(points, i * 6, coords, 2, 6);
				this.penPosition.X = points[i * 6 + 4];
				this.penPosition.Y = points[i * 6 + 5];
			}
			iuj segment = new iuj(coords);
			if (this.deferDrawing)
			{
				this.pendingEntities.Add(segment);
				if (this.continuePath)
				{
					this.continuePath = false;
				}
			}
			else
			{
				this.ApplyLayerSettings(segment, false, pck.None);
				this.currentLayer.Duplicate().Add(segment);
			}
		}
	}

	public override void AddPathFromPolyline(float[] points, bool relative)
	{
		base.AddPathFromPolyline(points, relative);
		// Draws the path prepared by the base call, if any, through AddPolyline.
		if (this.pendingPath != null)
		{
			AddPolyline(this.pendingPath);
		}
	}

	public override void RefreshPolyline(float[] points)
	{
		base.RefreshPolyline(points);
		// After the change, the current layer is dropped if it is empty and a new layer picks up
		// the current settings.
		RemoveEmptyLayer();
		CreateLayer();
	}

	public override void AddStyleRef(hyx style)
	{
		base.AddStyleRef(style);
		RemoveEmptyLayer();
		CreateLayer();
	}

	public override void RefreshStyleRef(hyx style)
	{
		base.RefreshStyleRef(style);
		RemoveEmptyLayer();
		CreateLayer();
	}

	public override void RotateShape(int angle)
	{
		// Repeating the current angle skips rebuilding the bounds.
		if (this.rotation == angle)
		{
			return;
		}
		base.RotateShape(angle);
		// Corner coordinates are normalised to min and max through axhi before they are arranged
		// for the angle. Angles other than 90, 180 and 270 keep the unrotated box.
		float left = GeometryMath.axhi(System.Math.Min(this.cornerStart.X, this.cornerEnd.X));
		float top = GeometryMath.axhi(System.Math.Min(this.cornerStart.Y, this.cornerEnd.Y));
		float right = GeometryMath.axhi(System.Math.Max(this.cornerStart.X, this.cornerEnd.X));
		float bottom = GeometryMath.axhi(System.Math.Max(this.cornerStart.Y, this.cornerEnd.Y));
		float[] bounds;
		switch (angle)
		{
		case 90:
			bounds = new float[4];
			bounds[0] = right;
			bounds[1] = top;
			bounds[2] = -bottom;
			bounds[3] = right;
			break;
		case 180:
			bounds = new float[4];
			bounds[0] = right;
			bounds[1] = bottom;
			bounds[2] = -right;
			bounds[3] = -bottom;
			break;
		case 270:
			bounds = new float[4];
			bounds[0] = left;
			bounds[1] = bottom;
			bounds[2] = bottom;
			bounds[3] = -right;
			break;
		default:
			bounds = new float[4];
			bounds[0] = left;
			bounds[1] = top;
			bounds[2] = right;
			bounds[3] = bottom;
			break;
		}
		AddPathFromPolyline(bounds, false);
	}

	public virtual void CreateLayer()
	{
		// The new layer uses the fit size and origin, with cornerStart as translation and rotation
		// taken from the current state.
		DrawingGroup layer = new DrawingGroup(this.fitWidth, this.fitHeight);
		layer.SetOffsetX(this.originPoint.X);
		layer.SetOffsetY(this.originPoint.Y);
		layer.amuw(this.sqi.Y);
		layer.amuv(this.sqi.X);
		layer.GetMatrix().aozn(this.cornerStart.X);
		layer.GetMatrix().aozo(this.cornerStart.Y);
		layer.GetMatrix().aozp((float) this.rotation);
		// A non-empty sqe shifts translation only for negative components. Example: sqe.X -5,
		// zoomX 2, unitX 1 adds 10. Without sqe, a negative corner is clamped to 0.
		if (!this.sqe.IsEmpty)
		{
			if (this.sqe.X < 0f)
			{
				layer.GetMatrix().aozn(layer.GetMatrix().aozn() - (float) this.sqe.X * this.zoomX * this.unitX);
			}
			if (this.sqe.Y < 0f)
			{
				layer.GetMatrix().aozo(layer.GetMatrix().aozo() - (float) this.sqe.Y * this.zoomY * this.unitY);
			}
		}
		else
		{
			if (this.cornerStart.X < 0f)
			{
				layer.GetMatrix().aozn(0f);
			}
			if (this.cornerStart.Y < 0f)
			{
				layer.GetMatrix().aozo(0f);
			}
		}
		// A non-empty sqk becomes a clip rectangle carried in the layer's style.
		if (!this.sqk.IsEmpty)
		{
			RoundedRectShape clip = new RoundedRectShape((float) this.sqk.X, (float) this.sqk.Y, (float) this.sqk.Width, (float) this.sqk.Height);
			Style style = new Style();
			style.wys().Add(clip);
			layer.SetStyle(style);
		}
		// The scale is zoom times unit, which matches the conversion used for labels and the pen.
		layer.GetMatrix().aozq(this.zoomX * this.unitX);
		layer.GetMatrix().aozr(this.zoomY * this.unitY);
		this.layerList.Add(layer);
		this.currentLayer = layer;
	}

	protected void RemoveEmptyLayer()
	{
		DrawingGroup layer = this.currentLayer;
		if (layer != null)
		{
			// A layer is removed only when both its Duplicate() list and its children are null or
			// empty. currentLayer still points to it, and callers create a new layer right after.
			if (layer.Duplicate() == null || layer.Duplicate().Count == 0)
			{
				if (layer.GetChildren() == null || layer.GetChildren().Count == 0)
				{
					this.layerList.Remove(layer);
				}
			}
		}
	}

	public virtual void ApplyLayerSettings(Shape shape, bool filled, pck mode)
	{
		// The width from sqo is divided by zoomX and |unitX| so it is not scaled twice by the
		// layer matrix. Example: 4 with zoom 2 and unit 1 gives 2.
		shape.ysa().aozm(this.sqo.amjq(this.sqo.amjq()) / this.zoomX / System.Math.Abs(this.unitX));
		shape.ysa().aozm(this.sqx.bqgy());
		shape.ysa().aozm(this.sqx.bqgy());
		shape.ysa().aozm((int) this.sqx.bqgy());
		if (this.sqv != null)
		{
			// The dash pattern is scaled by zoomX times |unitX|.
			float[] dashes = this.sqv.bjpe(this.ScaleProvider(), this.zoomX * System.Math.Abs(this.unitX));
			this.sqv.bjpe();
			shape.ysa().aozm(dashes);
		}
		if (filled)
		{
			shape.ysa().aozm(true);
			shape.ysa().aozn(false);
			this.sqq.afjq(this.sqo.amjq(this.sqo.amjq()));
			qnm brush = this.sqq.afjq();
			shape.ysa().aozn(brush);
			shape.ysa().aozm(StringLookup.bfvu(-883398889));
			// The Alternate fill mode replaces the lookup value set just above.
			if (mode.Equals(pck.Alternate))
			{
				shape.ysa().aozm(StringLookup.bfvu(-883193149));
			}
		}
		else
		{
			shape.ysa().aozm(this.ssw());
		}
	}

	public virtual void UpdatePenPosition()
	{
		// Inverse of the scaling in AddText. Example: label X 10, zoomX 2, unitX 0.5 gives pen X
		// 10.
		this.penPosition.X = this.labelTool.acht().X / this.zoomX / this.unitX;
		this.penPosition.Y = this.labelTool.acht().Y / this.zoomY / this.unitY;
	}
}
