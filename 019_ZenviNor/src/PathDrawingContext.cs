/*
 * Builds vector paths from drawing commands and hands them to a node tree, either filled or
 * stroked. Nothing draws until ResetState runs, because it creates the path group, its first
 * geometry and the text log that the commands rely on. Move, line, arc and curve calls extend the
 * current geometry from the tracked current point, while start and offset calls open a new
 * geometry only when the current one already has segments. AppendPathTo and AppendTransformedPath
 * attach the path, wrapped in a node with a copy of the transform when one is set, and then call
 * ResetState so the next path starts empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

internal sealed class PathDrawingContext
{
	internal Dictionary<string, TypedValue> GetNamedBrushes()
	{
		return this.namedBrushes;
	}

	private void SetNamedBrushes(Dictionary<string, TypedValue> value)
	{
		this.namedBrushes = value;
	}

	internal FloatRect GetBounds()
	{
		return this.bounds;
	}

	internal IDocumentPart GetRenderer()
	{
		return this.renderer;
	}

	internal ShapeGroup GetPath()
	{
		return this.path;
	}

	internal ShapeGroup GetClipPath()
	{
		return this.clipPath;
	}

	internal Vector3D2 GetCurrentPoint()
	{
		return this.currentPoint;
	}

	/// <summary>
	/// Returns the shared transform that SetDashTransform builds, not the dash array.
	/// </summary>
	internal Transform2 GetDashPattern()
	{
		return this.transform;
	}

	internal float GetMiterLimit()
	{
		return this.miterLimit;
	}

	internal float[] GetDashArray()
	{
		return this.dashArray;
	}

	internal float GetDashPhase()
	{
		return this.dashPhase;
	}

	internal float GetLineWidth()
	{
		return this.lineWidth;
	}

	/// <summary>
	/// Codes 0 and 1 stand for Flat and Round, and Square or any other cap falls to 2, so
	/// SetLineCapCode(2) followed by GetLineCapCode() gives 2 back.
	/// </summary>
	internal int GetLineCapCode()
	{
		switch (this.lineCap)
		{
		default:
			return 2;
		case LineCap3.Flat:
			return 0;
		case LineCap3.Round:
			return 1;
		}
	}

	/// <summary>
	/// Miter, and any style other than Round or Bevel, maps to 0, matching the codes
	/// SetLineJoinCode accepts.
	/// </summary>
	internal int GetLineJoinCode()
	{
		switch (this.lineJoin)
		{
		default:
			return 0;
		case LineJoinStyle.Round:
			return 1;
		case LineJoinStyle.Bevel:
			return 2;
		}
	}

	/// <summary>
	/// Fills the path. It takes the fill from the renderer's body, passes fillMode to SetClip and
	/// closes the current geometry before attaching. It returns with no change when target or path
	/// is null, which covers every call made before the first ResetState.
	/// </summary>
	internal void AppendPathTo(VisitableNode2 target, PolygonFillMode fillMode)
	{
		if (target == null || this.path == null)
		{
			return;
		}
		this.path.SetFill(this.GetRenderer().GetBody());
		this.path.SetClip(fillMode);
		if (this.currentGeometry != null)
		{
			this.currentGeometry.SetClosed(true);
		}
		// Without a transform the path goes straight under target; otherwise a new node holding a
		// clone of the transform carries it, so that node does not hold the context's own
		// transform object.
		if (this.transform == null)
		{
			target.AddChild(this.path);
		}
		else
		{
			var node = new VisitableNode2();
			node.SetCurrent(this.transform.Clone());
			node.AddChild(this.path);
			target.AddChild(node);
		}
		// ResetState replaces the path, geometry and log but keeps the transform, stroke settings,
		// clip, renderer and brushes, so these carry over to the next path.
		this.ResetState();
	}

	internal void ClearStack()
	{
		this.stack.Clear();
	}

	/// <summary>
	/// This is the stroke counterpart of AppendPathTo. It sets a pen built from the current stroke
	/// settings and does not close the current geometry, so open polylines stay open.
	/// </summary>
	internal void AppendTransformedPath(VisitableNode2 target)
	{
		if (target == null)
		{
			return;
		}
		if (this.path == null)
		{
			return;
		}
		this.path.SetStroke(this.CreatePen());
		if (this.transform == null)
		{
			target.AddChild(this.path);
		}
		else
		{
			var node = new VisitableNode2();
			node.SetCurrent(this.transform.Clone());
			node.AddChild(this.path);
			target.AddChild(node);
		}
		this.ResetState();
	}

	internal void SetBounds(double left, double top, double right, double bottom)
	{
		if (this.path == null)
		{
			return;
		}
		// Rejects inverted edges. The rectangle keeps left and top and stores width and height, so
		// 10, 20, 50, 80 gives x 10, y 20, width 40 and height 60.
		if (left > right || top > bottom)
		{
			throw new Exception("Invalid image bounds");
		}
		this.bounds = new FloatRect((float)left, (float)top, (float)(right - left), (float)(bottom - top));
		if (this.log != null)
		{
			this.log.AppendLine(string.Format("clipBoundary:{0},{1},{2},{3}", new object[]
			{
				left.ToString(CultureInfo.InvariantCulture),
				top.ToString(CultureInfo.InvariantCulture),
				right.ToString(CultureInfo.InvariantCulture),
				bottom.ToString(CultureInfo.InvariantCulture)
			}));
		}
	}

	/// <summary>
	/// Despite the name, this adds a line segment from the previous current point to point and
	/// makes point current; StartPathAt is the call that moves without drawing.
	/// </summary>
	internal void MoveTo(Vector3D2 point)
	{
		if (this.currentGeometry == null || point == null)
		{
			return;
		}
		Vector3D2 from = this.currentPoint;
		this.currentPoint = point;
		Vector3D2 to = this.currentPoint;
		this.currentGeometry.AddLine(from, to);
		if (this.log != null)
		{
			this.log.AppendLine(string.Format("moveTo:{0},{1}", new object[]
			{
				point.GetX().ToString(CultureInfo.InvariantCulture),
				point.GetY().ToString(CultureInfo.InvariantCulture)
			}));
		}
	}

	/// <summary>
	/// This is the relative form of MoveTo: the end is the current point plus offset, so a current
	/// point of (2, 3) with offset (1, -1) adds a line to (3, 2).
	/// </summary>
	internal void LineBy(Vector3D2 offset)
	{
		if (this.currentGeometry == null || offset == null)
		{
			return;
		}
		Vector3D2 from = this.currentPoint;
		this.currentPoint += offset;
		Vector3D2 to = this.currentPoint;
		this.currentGeometry.AddLine(from, to);
		if (this.log != null)
		{
			this.log.AppendLine(string.Format("moveBy:{0},{1}", new object[]
			{
				offset.GetX().ToString(CultureInfo.InvariantCulture),
				offset.GetY().ToString(CultureInfo.InvariantCulture)
			}));
		}
	}

	/// <summary>
	/// Sets the current point without drawing. It relies on currentGeometry, which ResetState
	/// creates along with path. A new geometry is opened only when the current one already has
	/// segments, so repeated starts reuse one empty geometry instead of piling up empty ones.
	/// </summary>
	internal void StartPathAt(Vector3D2 point)
	{
		if (this.GetPath() == null)
		{
			return;
		}
		this.currentPoint = point;
		if (this.currentGeometry.ChildCount() > 0)
		{
			this.currentGeometry = new PathGeometry3();
			this.GetPath().AddChild(this.currentGeometry);
		}
		if (this.log != null && point != null)
		{
			this.log.AppendLine(string.Format("start:{0},{1}", point.GetX().ToString(CultureInfo.InvariantCulture), point.GetY().ToString(CultureInfo.InvariantCulture)));
		}
	}

	/// <summary>
	/// Keys that TypedValue.TryGetString cannot turn into a string are skipped. A name seen again
	/// overwrites the earlier brush, so the last value wins. The dictionary is created on first
	/// use.
	/// </summary>
	internal void AddNamedBrushes(Dictionary<TypedValue, TypedValue> brushes)
	{
		if (brushes == null)
		{
			return;
		}
		if (this.GetNamedBrushes() == null)
		{
			this.SetNamedBrushes(new Dictionary<string, TypedValue>());
		}
		foreach (var key in brushes.Keys)
		{
			string name;
			if (!TypedValue.TryGetString(key, out name))
			{
				continue;
			}
			this.GetNamedBrushes()[name] = brushes[key];
		}
	}

	/// <summary>
	/// This is the relative counterpart of StartPathAt: it moves the current point by offset
	/// without drawing and, unlike StartPathAt, needs an existing current point.
	/// </summary>
	internal void OffsetPathBy(Vector3D2 offset)
	{
		if (this.currentPoint == null || offset == null || this.GetPath() == null)
		{
			return;
		}
		this.currentPoint += offset;
		if (this.currentGeometry.ChildCount() > 0)
		{
			this.currentGeometry = new PathGeometry3();
			this.GetPath().AddChild(this.currentGeometry);
		}
		if (this.log != null)
		{
			this.log.AppendLine(string.Format("m:{0},{1}", offset.GetX().ToString(CultureInfo.InvariantCulture), offset.GetY().ToString(CultureInfo.InvariantCulture)));
		}
	}

	/// <summary>
	/// This is the only place that creates path and log, so it must run before any drawing command
	/// has effect. Clearing currentPoint means the next path needs StartPathAt before relative
	/// moves, tangent arcs or curves.
	/// </summary>
	internal void ResetState()
	{
		this.path = this.CreateShapeGroup();
		this.currentGeometry = new PathGeometry3();
		this.GetPath().AddChild(this.currentGeometry);
		this.log = new StringBuilder();
		this.currentPoint = null;
		this.bounds = FloatRect.Empty;
	}

	internal void SaveClipPath()
	{
		if (this.GetPath() == null)
		{
			return;
		}
		this.clipPath = this.path.Clone();
	}

	internal void ClearClipPath()
	{
		this.clipPath = null;
	}

	/// <summary>
	/// When there is no clip yet, the clip becomes a clone of the path. Otherwise the bounding
	/// boxes of the clip and the path are measured and intersected, and the clip is replaced by
	/// that rectangle, so it keeps only its extent and not its shape.
	/// </summary>
	internal void UpdateClipBounds(bool value)
	{
		if (this.path == null)
		{
			return;
		}
		if (this.clipPath == null)
		{
			this.clipPath = this.path.Clone();
			return;
		}
		// Min and max start at the opposite extremes so that Recalculate can narrow them to the
		// box. For example, a clip box of (0,0)-(10,10) and a path box of (5,5)-(20,20) intersect
		// to x 5, y 5, width 5 and height 5.
		var min = new Vector3D2(double.MaxValue, double.MaxValue);
		var max = new Vector3D2(double.MinValue, double.MinValue);
		this.clipPath.Recalculate(ref min, ref max, null, false);
		var clipRect = new FloatRect((float)min.GetX(), (float)min.GetY(), (float)(max.GetX() - min.GetX()), (float)(max.GetY() - min.GetY()));
		min = new Vector3D2(double.MaxValue, double.MaxValue);
		max = new Vector3D2(double.MinValue, double.MinValue);
		this.path.Recalculate(ref min, ref max, null, false);
		var pathRect = new FloatRect((float)min.GetX(), (float)min.GetY(), (float)(max.GetX() - min.GetX()), (float)(max.GetY() - min.GetY()));
		clipRect.Intersect(pathRect);
		this.clipPath = ShapeGroup.FromBounds(clipRect);
	}

	internal void SetClipBounds(FloatRect rect)
	{
		// When no clip exists, the result is an empty rectangle clip and rect is not used;
		// otherwise the clip's box is intersected with rect.
		if (this.clipPath == null)
		{
			this.clipPath = ShapeGroup.FromBounds(FloatRect.Empty);
			return;
		}
		var min = new Vector3D2(double.MaxValue, double.MaxValue);
		var max = new Vector3D2(double.MinValue, double.MinValue);
		this.clipPath.Recalculate(ref min, ref max, null, false);
		var clipRect = new FloatRect((float)min.GetX(), (float)min.GetY(), (float)(max.GetX() - min.GetX()), (float)(max.GetY() - min.GetY()));
		clipRect.Intersect(rect);
		this.clipPath = ShapeGroup.FromBounds(clipRect);
	}

	internal void SetLineWidth(double width)
	{
		this.lineWidth = (float)width;
	}

	internal void SetDashPattern(double phase, float[] array)
	{
		this.dashPhase = (float)phase;
		this.dashArray = array;
	}

	internal void SetMiterLimit(double limit)
	{
		// Limits below 1 are ignored and the previous value, 10 by default, stays.
		if (limit < 1.0)
		{
			return;
		}
		this.miterLimit = (float)limit;
	}

	internal void SetLineCapCode(int code)
	{
		// Only codes 0 to 2 change the cap; any other code leaves the previous cap.
		switch (code)
		{
		default:
			return;
		case 0:
			this.lineCap = LineCap3.Flat;
			return;
		case 1:
			this.lineCap = LineCap3.Round;
			return;
		case 2:
			this.lineCap = LineCap3.Square;
			return;
		}
	}

	internal void SetLineJoinCode(int code)
	{
		// As with caps, only codes 0 to 2 change the join and any other code is ignored.
		switch (code)
		{
		default:
			return;
		case 0:
			this.lineJoin = LineJoinStyle.Miter;
			return;
		case 1:
			this.lineJoin = LineJoinStyle.Round;
			return;
		case 2:
			this.lineJoin = LineJoinStyle.Bevel;
			return;
		}
	}

	internal void ClosePath()
	{
		if (this.currentGeometry == null)
		{
			return;
		}
		// The current point returns to the point FindFirstShape takes from the current geometry,
		// and the geometry is then marked closed.
		this.currentPoint = ShapeExtensions2.FindFirstShape((ContainerElement)this.currentGeometry);
		this.currentGeometry.SetClosed(true);
		if (this.log != null)
		{
			this.log.AppendLine("ClosePath");
		}
	}

	internal void AddArc(Vector3D2 center, double startRadius, double startAngle, double endAngle)
	{
		// Missing centers and radii below double.Epsilon are ignored. The arc sits in the square
		// of side 2r around the center.
		if (this.currentGeometry == null || center == null || startRadius < double.Epsilon)
		{
			return;
		}
		// Forces a positive sweep: a start of 350 and an end of 10 becomes an end of 370 and a
		// sweep of 20, and equal angles give a full 360 sweep.
		if (endAngle <= startAngle)
		{
			endAngle += 360.0;
		}
		var arc = new EllipseArcConverter(new FloatRect((float)(center.GetX() - startRadius), (float)(center.GetY() - startRadius), (float)(2.0 * startRadius), (float)(2.0 * startRadius)), startAngle, endAngle - startAngle);
		var arcStart = arc.StartPoint();
		var arcEnd = arc.EndPoint();
		// When there is a current point, a line first joins it to the arc start, and the arc end
		// then becomes current. The log records the adjusted end angle.
		if (this.currentPoint != null)
		{
			var from = this.currentPoint;
			this.currentPoint = arcStart;
			var to = this.currentPoint;
			this.currentGeometry.AddLine(from, to);
		}
		this.currentGeometry.AddCurves(arc);
		this.currentPoint = arcEnd;
		if (this.log != null)
		{
			this.log.AppendLine(string.Format("ArcTo:{0},{1},{2},{3},{4}", new object[]
			{
				center.GetX().ToString(CultureInfo.InvariantCulture),
				center.GetY().ToString(CultureInfo.InvariantCulture),
				startRadius.ToString(CultureInfo.InvariantCulture),
				startAngle.ToString(CultureInfo.InvariantCulture),
				endAngle.ToString(CultureInfo.InvariantCulture)
			}));
		}
	}

	internal void AddArcReverse(Vector3D2 center, double startRadius, double startAngle, double endAngle)
	{
		if (this.currentGeometry == null || center == null || startRadius < double.Epsilon)
		{
			return;
		}
		// Forces a sweep of zero or below: a start of 10 and an end of 350 becomes an end of -10
		// and a sweep of -20. Unlike AddArc, equal angles give a sweep of 0.
		if (endAngle > startAngle)
		{
			endAngle -= 360.0;
		}
		var arc = new EllipseArcConverter(new FloatRect((float)(center.GetX() - startRadius), (float)(center.GetY() - startRadius), (float)(2.0 * startRadius), (float)(2.0 * startRadius)), startAngle, endAngle - startAngle);
		var arcStart = arc.StartPoint();
		var arcEnd = arc.EndPoint();
		if (this.currentPoint != null)
		{
			var from = this.currentPoint;
			this.currentPoint = arcStart;
			var to = this.currentPoint;
			this.currentGeometry.AddLine(from, to);
		}
		this.currentGeometry.AddCurves(arc);
		this.currentPoint = arcEnd;
		if (this.log != null)
		{
			this.log.AppendLine(string.Format("ArcTo_:{0},{1},{2},{3},{4}", new object[]
			{
				center.GetX().ToString(CultureInfo.InvariantCulture),
				center.GetY().ToString(CultureInfo.InvariantCulture),
				startRadius.ToString(CultureInfo.InvariantCulture),
				startAngle.ToString(CultureInfo.InvariantCulture),
				endAngle.ToString(CultureInfo.InvariantCulture)
			}));
		}
	}

	/// <summary>
	/// Rounds the corner at throughPoint between the current point and endPoint with a fillet of
	/// the given radius. The joining line is added only when the current point is not already the
	/// arc start.
	/// </summary>
	internal void AddTangentArc(Vector3D2 throughPoint, Vector3D2 endPoint, double radius)
	{
		if (this.currentGeometry == null)
		{
			throw new Exception("Draw object is null");
		}
		if (this.currentPoint == null)
		{
			throw new Exception("CurrentPoint is null, set start point before this call");
		}
		var arc = this.CreateTangentArc(throughPoint, endPoint, radius);
		var arcStart = arc.StartPoint();
		var arcEnd = arc.EndPoint();
		if (!this.currentPoint.Equals(arcStart))
		{
			var from = this.currentPoint;
			this.currentPoint = arcStart;
			var to = this.currentPoint;
			this.currentGeometry.AddLine(from, to);
		}
		this.currentGeometry.AddCurves(arc);
		this.currentPoint = arcEnd;
		if (this.log != null)
		{
			this.log.AppendLine(string.Format("ArcTo__:{0},{1},{2},{3},{4}", new object[]
			{
				throughPoint.GetX().ToString(CultureInfo.InvariantCulture),
				throughPoint.GetY().ToString(CultureInfo.InvariantCulture),
				endPoint.GetX().ToString(CultureInfo.InvariantCulture),
				endPoint.GetY().ToString(CultureInfo.InvariantCulture),
				radius.ToString(CultureInfo.InvariantCulture)
			}));
		}
	}

	/// <summary>
	/// Draws the same thing as AddTangentArc but without logging, and returns the arc so the caller
	/// can read its start and end.
	/// </summary>
	internal EllipseArcConverter AddTangentArcShape(Vector3D2 throughPoint, Vector3D2 endPoint, double radius)
	{
		if (this.currentGeometry == null)
		{
			throw new Exception("Draw object is null");
		}
		if (this.currentPoint == null)
		{
			throw new Exception("CurrentPoint is null, set start point before this call");
		}
		var arc = this.CreateTangentArc(throughPoint, endPoint, radius);
		var arcStart = arc.StartPoint();
		var arcEnd = arc.EndPoint();
		if (!this.currentPoint.Equals(arcStart))
		{
			var from = this.currentPoint;
			this.currentPoint = arcStart;
			var to = this.currentPoint;
			this.currentGeometry.AddLine(from, to);
		}
		this.currentGeometry.AddCurves(arc);
		this.currentPoint = arcEnd;
		return arc;
	}

	/// <summary>
	/// Adds an absolute cubic curve: the segment starts at the current point and endPoint becomes
	/// current. Unlike the move and line calls, it throws instead of returning when state or
	/// arguments are missing.
	/// </summary>
	internal void AddBezier(Vector3D2 controlPoint1, Vector3D2 controlPoint2, Vector3D2 endPoint)
	{
		if (this.currentGeometry == null)
		{
			throw new Exception("Draw object is null");
		}
		if (this.currentPoint == null)
		{
			throw new Exception("CurrentPoint is null, set start point before this call");
		}
		if (controlPoint1 == null)
		{
			throw new ArgumentNullException("controlPoint1");
		}
		if (controlPoint2 == null)
		{
			throw new ArgumentNullException("controlPoint2");
		}
		if (endPoint == null)
		{
			throw new ArgumentNullException("endPoint");
		}
		this.currentGeometry.AddChild(new BezierSegment(this.currentPoint, controlPoint1, controlPoint2, endPoint));
		this.currentPoint = endPoint;
		if (this.log != null)
		{
			this.log.AppendLine(string.Format("curveTo:{0},{1},{2},{3},{4},{5}", new object[]
			{
				controlPoint1.GetX().ToString(CultureInfo.InvariantCulture),
				controlPoint1.GetY().ToString(CultureInfo.InvariantCulture),
				controlPoint2.GetX().ToString(CultureInfo.InvariantCulture),
				controlPoint2.GetY().ToString(CultureInfo.InvariantCulture),
				endPoint.GetX().ToString(CultureInfo.InvariantCulture),
				endPoint.GetY().ToString(CultureInfo.InvariantCulture)
			}));
		}
	}

	/// <summary>
	/// All three points are offsets from the same starting current point, not chained: from (10,
	/// 10), the offsets (1, 0), (2, 1) and (3, 3) give (11, 10), (12, 11) and (13, 13).
	/// </summary>
	internal void AddRelativeBezier(Vector3D2 controlPoint1, Vector3D2 controlPoint2, Vector3D2 endPoint)
	{
		if (this.currentGeometry == null)
		{
			throw new Exception("Draw object is null");
		}
		if (this.currentPoint == null)
		{
			throw new Exception("CurrentPoint is null, set start point before this call");
		}
		if (controlPoint1 == null)
		{
			throw new ArgumentNullException("controlPoint1");
		}
		if (controlPoint2 == null)
		{
			throw new ArgumentNullException("controlPoint2");
		}
		if (endPoint == null)
		{
			throw new ArgumentNullException("endPoint");
		}
		this.currentGeometry.AddChild(new BezierSegment(this.currentPoint, this.currentPoint + controlPoint1, this.currentPoint + controlPoint2, this.currentPoint + endPoint));
		this.currentPoint += endPoint;
		if (this.log != null)
		{
			this.log.AppendLine(string.Format("curveBy:{0},{1},{2},{3},{4},{5}", new object[]
			{
				controlPoint1.GetX().ToString(CultureInfo.InvariantCulture),
				controlPoint1.GetY().ToString(CultureInfo.InvariantCulture),
				controlPoint2.GetX().ToString(CultureInfo.InvariantCulture),
				controlPoint2.GetY().ToString(CultureInfo.InvariantCulture),
				endPoint.GetX().ToString(CultureInfo.InvariantCulture),
				endPoint.GetY().ToString(CultureInfo.InvariantCulture)
			}));
		}
	}

	/// <summary>
	/// Returns the command log, or null before the first ResetState. The header is inserted into
	/// the log itself, so each call with true adds one more header line.
	/// </summary>
	internal string GetPathData(bool withHeader)
	{
		var sb = this.log;
		if (sb == null)
		{
			return null;
		}
		if (withHeader)
		{
			this.log.Insert(0, new StringBuilder().AppendLine("Start Polyline:").ToString());
		}
		return this.log.ToString();
	}

	internal void SetRenderer(string name, TypedValue[] array)
	{
		// Each of the four names selects one renderer type and any other name throws; the default
		// renderer is the same type that "Path" selects.
		if (!(name == "Rectangle"))
		{
			if (!(name == "Image"))
			{
				if (!(name == "Path"))
				{
					if (!(name == "Ellipse"))
					{
						throw new Exception("Draw object is null " + name);
					}
					this.renderer = new CmykColor4();
				}
				else
				{
					this.renderer = new OpacityValue();
				}
			}
			else
			{
				this.renderer = new RgbRatioColor();
			}
		}
		else
		{
			this.renderer = new BarycentricWeights();
		}
	}

	/// <summary>
	/// Only six-value arrays count. The first one sets the transform and later ones are multiplied
	/// into it, so transforms build up; nothing in this class clears it, not even ResetState.
	/// </summary>
	internal void SetDashTransform(double[] array)
	{
		if (array == null || array.Length != 6)
		{
			return;
		}
		if (this.transform == null)
		{
			this.transform = ShapeExtensions2.ToMatrix(array);
			return;
		}
		this.transform.Multiply(ShapeExtensions2.ToMatrix(array));
	}

	private EllipseArcConverter CreateTangentArc(Vector3D2 throughPoint, Vector3D2 endPoint, double radius)
	{
		if (throughPoint == null)
		{
			throw new ArgumentNullException("throughPoint");
		}
		if (endPoint == null)
		{
			throw new ArgumentNullException("endPoint");
		}
		if (this.currentPoint == null)
		{
			throw new Exception("CurrentPoint is null, set start point before this call");
		}
		// Theta is the corner angle at throughPoint between the two legs. cosAngle comes from the
		// dot product of the leg vectors divided by their lengths, and the half-angle identities
		// give the cosine and sine of theta/2.
		double startDistance = Vector3D2.Magnitude(throughPoint - this.currentPoint);
		var endDistance = Vector3D2.Magnitude(throughPoint - endPoint);
		var cosAngle = Vector3D2.Dot(throughPoint - this.currentPoint, throughPoint - endPoint) / startDistance / endDistance;
		var cosHalf = Math.Sqrt((1.0 + cosAngle) / 2.0);
		var sinHalf = Math.Sqrt((1.0 - cosAngle) / 2.0);
		// The tangent points lie along each leg at r times cot(theta/2) from the corner, and the
		// center lies on the bisector through their midpoint at r / sin(theta/2).
		var tangentDistance = radius * cosHalf / sinHalf;
		var tangent1 = throughPoint + (this.currentPoint - throughPoint) * tangentDistance / startDistance;
		var tangent2 = throughPoint + (endPoint - throughPoint) * tangentDistance / endDistance;
		var middle = (tangent1 + tangent2) / 2.0;
		var centerDistance = radius / sinHalf;
		var center = throughPoint + (middle - throughPoint) * centerDistance / Vector3D2.Magnitude(throughPoint - middle);
		// Converts radians to degrees and then into the range 0 to 360. For a right angle, a
		// current point of (0,0), corner (10,0), end (10,10) and radius 2 give tangent points
		// (8,0) and (10,2), center (8,2) and angles 270 and 0, so the raw sweep of -270 becomes
		// 90.
		var startAngle = Math.Atan2(tangent1.GetY() - center.GetY(), tangent1.GetX() - center.GetX()) * 57.29577951308232;
		var endAngle = Math.Atan2(tangent2.GetY() - center.GetY(), tangent2.GetX() - center.GetX()) * 57.29577951308232;
		startAngle = ((startAngle < 0.0) ? (360.0 + startAngle) : startAngle);
		endAngle = ((endAngle < 0.0) ? (360.0 + endAngle) : endAngle);
		// The fillet always takes the short way round, so the sweep is kept within -180 to 180.
		var sweep = endAngle - startAngle;
		if (sweep > 180.0)
		{
			sweep -= 360.0;
		}
		else if (sweep < -180.0)
		{
			sweep += 360.0;
		}
		return new EllipseArcConverter(new FloatRect((float)(center.GetX() - radius), (float)(center.GetY() - radius), (float)(2.0 * radius), (float)(2.0 * radius)), startAngle, sweep);
	}

	private ShapeGroup CreateShapeGroup()
	{
		return new ShapeGroup();
	}

	private PenSettings CreatePen()
	{
		// The one cap setting serves as both the start and the end cap. A null or empty dash array
		// gives a solid line; otherwise the array becomes the dash pattern.
		var pen = new PenSettings(this.GetRenderer().GetColor(), this.lineWidth, this.lineCap, this.lineCap, this.lineJoin);
		if (this.dashArray == null || this.dashArray.Length == 0)
		{
			pen.SetDashStyle(LineDashStyle.Solid);
		}
		else
		{
			pen.SetDashPattern(this.dashArray);
		}
		return pen;
	}

	private readonly Stack<ShapeGroup> stack = new Stack<ShapeGroup>();

	/// <summary>
	/// This is null after ResetState until StartPathAt sets it, and AddTangentArc and the Bezier
	/// calls throw while it is null.
	/// </summary>
	private Vector3D2 currentPoint;

	private FloatRect bounds;

	private ShapeGroup clipPath;

	private ShapeGroup path;

	/// <summary>
	/// The geometry that drawing commands extend; it is always a child of path, whether ResetState
	/// created it or a start call did.
	/// </summary>
	private PathGeometry3 currentGeometry;

	private Transform2 transform;

	/// <summary>
	/// Only ResetState creates the log, and every logging step checks it for null, so nothing is
	/// recorded before the first reset.
	/// </summary>
	private StringBuilder log;

	private LineJoinStyle lineJoin;

	private float dashPhase;

	private Dictionary<string, TypedValue> namedBrushes;

	private float lineWidth = 1f;

	private LineCap3 lineCap = LineCap3.Square;

	private float miterLimit = 10f;

	/// <summary>
	/// Starts empty, which CreatePen treats as a solid line.
	/// </summary>
	private float[] dashArray = Array.Empty<float>();

	private IDocumentPart renderer = new OpacityValue();
}
