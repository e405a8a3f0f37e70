/*
 * Turns drawing and text commands into a node tree. Each primitive (polyline, arc, pie, circle,
 * bezier) becomes path geometry, wrapped in a ShapeGroup, styled by AddFigure and appended to
 * Value. Value is the current figure node, and its transform maps user coordinates to page
 * coordinates. While InPath is set, primitives instead build up in PathSegments: Stroke splits
 * them into figures, Save gathers those into savedGroup, and DrawCurrentPath emits that group.
 * AnchorPt is the shared current point that every primitive reads and advances. Page, clip,
 * rotation and dash changes call RemoveFigure and then RebuildFigure, so later output lands under
 * a freshly computed transform.
 */
#pragma warning disable 1591
internal class ShapeDrawingTool : ImageEditorBase<VisitableNode2, NodeBase5> {
	/// <summary>
	/// Created in the constructor with this tool as its owner, and handed out by GetPathData.
	/// </summary>
	protected internal ForwardingNode forwardingNode;
	/// <summary>
	/// Group produced by Save and emitted by DrawCurrentPath; Save replaces it only when it found
	/// figures, so an empty Save keeps the previous group.
	/// </summary>
	protected internal ShapeGroup savedGroup;
	/// <summary>
	/// Compared against 1 in RebuildFigure and SetQualityLevel to pick the alternate scale and
	/// origin branches.
	/// </summary>
	int orientation;
	/// <summary>
	/// Closed figures that Stroke collects from PathSegments and Save drains into one group.
	/// </summary>
	protected internal System.Collections.Generic.IList<PathGeometry3> figures = new System.Collections.Generic.List<PathGeometry3>();
	public ShapeDrawingTool(IDocumentState state) : base(state) {
		forwardingNode = new ForwardingNode(state, this);
		TextEngine = new TextLayout(this);
	}
	/// <summary>
	/// Hands the same points to AddPolyline after the base call; the closed flag reaches only the
	/// base.
	/// </summary>
	public override void AddPolygon(bool closed, float[] points) {
		base.AddPolygon(closed, points);
		AddPolyline(points);
	}
	/// <summary>
	/// Builds one point sequence, then either queues it as a path segment or emits it as its own
	/// stroked figure. Afterwards AnchorPt sits on the last resolved point, so the next primitive
	/// continues from there.
	/// </summary>
	public override void AddPolyline(float[] points) {
		base.AddPolyline(points);
		if (points == null || points.Length == 0) {
			return;
		}
		
		// Coordinates are read in x,y pairs from here on, so the array used is the one EvenLength
		// returns.
		points = EvenLength(points);
		float[] coords = null;
		// The first segment of a path starts at its own first point, so no anchor is prepended.
		// Relative pairs accumulate: with anchor (10,10) and points [1,2,3,4], coords become
		// [11,12,14,16] and the anchor ends at (14,16).
		if (InPath && FirstSegment) {
			if (RelativeCoords) {
				coords = new float[points.Length];
				for (int i = 0; i < points.Length; i += 2) {
					coords[i] = AnchorPt.GetX() + points[i];
					coords[i + 1] = AnchorPt.GetY() + points[i + 1];
					AnchorPt.SetX(coords[i]);
					AnchorPt.SetY(coords[i + 1]);
				}
			}
			else {
				coords = new float[points.Length];
				System.Array.Copy(points, 0, coords, 0, points.Length);
				AnchorPt.SetX(points[points.Length - 2]);
				AnchorPt.SetY(points[points.Length - 1]);
			}
			FirstSegment = false;
		}
		else {
			// Any other segment is prefixed with the current anchor so it joins the previous
			// geometry. For example, anchor (5,5) with absolute points [7,8] gives coords
			// [5,5,7,8], and the anchor becomes (7,8).
			coords = new float[points.Length + 2];
			coords[0] = AnchorPt.GetX();
			coords[1] = AnchorPt.GetY();
			if (RelativeCoords) {
				for (int i = 0; i < points.Length; i += 2) {
					coords[i + 2] = AnchorPt.GetX() + points[i];
					coords[(i + 2) + 1] = AnchorPt.GetY() + points[i + 1];
					AnchorPt.SetX(coords[i + 2]);
					AnchorPt.SetY(coords[(i + 2) + 1]);
				}
			}
			else {
				System.Array.Copy(points, 0, coords, 2, points.Length);
				AnchorPt.SetX(points[points.Length - 2]);
				AnchorPt.SetY(points[points.Length - 1]);
			}
		}
		PointSequence3 sequence;
		PathGeometry3 path;
		ShapeGroup group;
		// Geometry is emitted only when DirtyFlag is set, but the anchor has already advanced
		// either way.
		if (DirtyFlag) {
			sequence = new PointSequence3(coords);
			if (InPath) {
				PathSegments.Add(sequence);
			}
			else {
				path = new PathGeometry3();
				path.AddChild(sequence);
				group = new ShapeGroup();
				group.AddChild(path);
				AddFigure(group, false, ClipFlag.None);
				Value.AddChild(group);
			}
		}
		// Marker glyphs are drawn only for characters above space. Each one is laid out at a raw
		// input pair from points, not at the resolved coords.
		if (DrawMarkers && MarkerChar > ' ') {
			string marker = MarkerChar.ToString();
			FontGlyph font = GetPrimaryPen();
			if (!SnapFlag) {
				font = GetSecondaryPen();
			}
			// The size is divided by ScaleY and UnitScaleY to cancel the vertical scale that
			// RebuildFigure puts into Value's transform. For example, size 12 with ScaleY 2 and
			// UnitScaleY 1.5 becomes 4.
			font = new FontGlyph(GetState().GetHeader().CreateStyle(font.FaceName(), font.Size() / ScaleY / UnitScaleY, (FontStyle3)font.Flags()));
			SaveState(font);
			for (int i = 0; i < points.Length; i += 2) {
				// Only the first laid-out run of each marker is added.
				System.Collections.Generic.IList<BrushBuilder> runs = TextEngine.LayoutText(marker, points[i], points[i + 1], font);
				{
					Value.AddChild(runs[0].CreateBrush(this));
				}
			}
		}
	}
	/// <summary>
	/// Lays text out at the current anchor in the pen selected by SnapFlag, enlarged by 5%. Runs
	/// that have glyphs are split into per-glyph shapes at the run's offset; other runs become a
	/// single shape. The anchor follows the text engine only when some run was produced.
	/// </summary>
	public override void AddText(string text) {
		FontGlyph font = GetPrimaryPen();
		if (!SnapFlag) {
			font = GetSecondaryPen();
		}
		float x = AnchorPt.GetX();
		float y = AnchorPt.GetY();
		font = new FontGlyph(GetState().GetHeader().CreateStyle(font.FaceName(), font.Size() * 1.05f / ScaleY / UnitScaleY, (FontStyle3)font.Flags()));
		SaveState(font);
		System.Collections.Generic.IList<BrushBuilder> runs = TextEngine.LayoutText(text, x, y, font);
		if (runs.Count > 0) {
			foreach (BrushBuilder run in runs) {
				if (run.HasGlyphs()) {
					foreach (BrushBuilder glyph in TextLayout.BuildGlyphRun(run, new Offset2D(run.OffsetX(), run.OffsetY()))) {
						Value.AddChild(glyph.CreateBrush(this));
					}
				}
				else {
					TextShape shape = run.CreateBrush(this);
					Value.AddChild(shape);
				}
			}
			UpdateCurrentPoint();
		}
	}
	/// <summary>
	/// A zero move is ignored. Otherwise AddText(null) runs before the text engine moves, and the
	/// anchor is then synced to the engine's new position.
	/// </summary>
	public override void MoveTo(float dx, float dy) {
		if (dx == 0 && dy == 0) {
			return;
		}
		AddText(null);
		TextEngine.MoveTo(dx, dy);
		UpdateCurrentPoint();
	}
	/// <summary>
	/// AddText(null) is called only when the text engine has no position yet, before the line
	/// advance.
	/// </summary>
	public override void NextLine() {
		if (TextEngine.GetPosition() == Offset2D.Empty) {
			AddText(null);
		}
		TextEngine.NextLine();
		UpdateCurrentPoint();
	}
	/// <summary>
	/// After the base stores the pen, an active text position is re-formatted. The engine gets the
	/// stored primary or secondary pen, not the argument, rescaled like in AddPolyline.
	/// </summary>
	public override void SetPen(FontGlyph pen, bool primary) {
		base.SetPen(pen, primary);
		if (TextEngine.GetPosition() != Offset2D.Empty) {
			FontGlyph font = GetPrimaryPen();
			if (!primary) {
				font = GetSecondaryPen();
			}
			pen = new FontGlyph(GetState().GetHeader().CreateStyle(font.FaceName(), font.Size() / ScaleY / UnitScaleY, (FontStyle3)font.Flags()));
			TextEngine.ApplyFormat(pen);
		}
	}
	/// <summary>
	/// Re-formats active text with the primary pen; BeginAltPath does the same with the secondary
	/// pen.
	/// </summary>
	public override void BeginPath() {
		base.BeginPath();
		if (TextEngine.GetPosition() != Offset2D.Empty) {
			FontGlyph font = new FontGlyph(GetState().GetHeader().CreateStyle(GetPrimaryPen().FaceName(), GetPrimaryPen().Size() / ScaleY / UnitScaleY, (FontStyle3)GetPrimaryPen().Flags()));
			TextEngine.ApplyFormat(font);
		}
	}
	public override void BeginAltPath() {
		base.BeginAltPath();
		if (TextEngine.GetPosition() != Offset2D.Empty) {
			FontGlyph font = new FontGlyph(GetState().GetHeader().CreateStyle(GetSecondaryPen().FaceName(), GetSecondaryPen().Size() / ScaleY / UnitScaleY, (FontStyle3)GetSecondaryPen().Flags()));
			TextEngine.ApplyFormat(font);
		}
	}
	/// <summary>
	/// Sets up the page: origin, content extents, view layout, and then the figure node and its
	/// transform. Relayout must run before the figure is rebuilt, because the rebuild reads
	/// BottomLeft, ScaleX and ScaleY.
	/// </summary>
	public override void InitPage(int mode) {
		base.InitPage(mode);
		if (mode == 0) {
			AnchorPt = new Offset2D(0f, 0f);
		}
		// An unset origin is taken from the context; a preset one marks HasOrigin, which
		// SetQualityLevel uses to pick its origin table.
		if (OriginPt == Offset2D.Empty) {
			OriginPt = new Offset2D(GetState().GetContext().GetOrigin().GetX(), GetState().GetContext().GetOrigin().GetY());
		}
		else {
			HasOrigin = true;
		}
		// -1 marks an extent not yet known.
		if (ContentW == -1) {
			SetRotation(LayoutMath.GetPrimaryExtent(GetState().GetContext()) - OriginPt.GetX());
		}
		if (ContentH == -1) {
			if (OriginPt == Offset2D.Empty) {
				SetScaleX(GetState().GetContext().GetPage().GetHeight() - OriginPt.GetY() - GetState().GetContext().GetPage().GetTopMargin());
			}
			else {
				SetScaleX(GetState().GetContext().GetPage().GetHeight() - OriginPt.GetY() - GetState().GetContext().GetPage().GetTopMargin());
			}
		}
		Relayout();
		// A nonzero page angle goes through SetQualityLevel, which replaces BottomLeft and
		// rebuilds the figure itself. Otherwise Keys is emptied so the new node is the only
		// registered figure.
		if (PageAngle != 0) {
			SetQualityLevel(PageAngle);
		}
		else {
			Keys.Clear();
			RebuildFigure();
		}
		switch (mode) {
			case 0:
				AnchorPt = new Offset2D(0f, 0f);
				break;
			// The cursor is in page space, so it is mapped back through the inverse of the new
			// figure transform. The result is user coordinates that the drawing calls can use.
			// This has to come after the rebuild above.
			default:
				AnchorPt = GetState().GetContext().GetCursor();
				AffineMatrix8 matrix = TransformHexConverter.ToMatrix(Value.GetCurrent());
				matrix.Invert();
				Offset2D[] cursor = new Offset2D[]{AnchorPt};
				matrix.TransformPoints(cursor);
				AnchorPt = cursor[0];
				break;
		}
	}
	/// <summary>
	/// An empty figure node is unregistered first, so callers do not get a node that holds nothing.
	/// </summary>
	public override System.Collections.Generic.IList<VisitableNode2> GetValueList() {
		RemoveFigure();
		return base.GetValueList();
	}
	/// <summary>
	/// Derives scales and view geometry from the content and view sizes. Each scale is adjusted by
	/// content/view at most once, guarded by its dirty flag. For example, ContentW 200, ViewW 100
	/// and ScaleX 1 give ScaleX 2.
	/// </summary>
	protected internal override void Relayout() {
		if (ViewW != -1 && !GetLayoutDirty()) {
			ScaleX *= ContentW / ViewW;
			SetLayoutDirty(true);
		}
		if (ViewH != -1 && !GetScaleDirty()) {
			ScaleY *= ContentH / ViewH;
			SetScaleDirty(true);
		}
		BottomLeft = new Offset2D(OriginPt.GetX(), OriginPt.GetY() + ContentH);
		TopRight = new Offset2D(OriginPt.GetX() + ContentW, OriginPt.GetY());
		// Layout modes below 2 default the view origin to the top-left; the others default it to
		// the bottom-left (0, ContentH) with the extent's y at 0.
		if (LayoutMode < 2) {
			if (ViewOrigin == Offset2D.Empty) {
				ViewOrigin = new Offset2D(0f, 0f);
			}
			if (ViewExtent == Offset2D.Empty) {
				ViewExtent = new Offset2D(ContentW, ContentH);
			}
			ViewBox = new FloatRect(0f, 0f, ContentW / ScaleX, ContentH / ScaleY);
		}
		else {
			if (ViewOrigin == Offset2D.Empty) {
				ViewOrigin = new Offset2D(0f, ContentH);
			}
			if (ViewExtent == Offset2D.Empty) {
				ViewExtent = new Offset2D(ContentW, 0f);
			}
			ViewBox = new FloatRect(0f, ContentH / ScaleY, ContentW / ScaleX, 0f);
		}
	}
	/// <summary>
	/// Builds a standalone node with rotation and translation but no scaling. Its origin also adds
	/// OriginPt, and it does not touch Value or Keys.
	/// </summary>
	protected internal VisitableNode2 CreateFigureGeometry() {
		float offsetX = ViewOrigin.GetX();
		float offsetY = ViewOrigin.GetY();
		// A negative crop edge pushes the offset by that amount in page units; for example, crop
		// left -5 with ScaleX 2 and UnitScaleX 1 adds 10. Without a crop, a negative view origin
		// is clamped to 0.
		if (CropRect != FloatRect.Empty) {
			if (CropRect.GetLeft() < 0f) {
				offsetX -= (float)CropRect.GetLeft() * ScaleX * UnitScaleX;
			}
			if (CropRect.GetTop() < 0f) {
				offsetY -= (float)CropRect.GetTop() * ScaleY * UnitScaleY;
			}
		}
		else {
			if (ViewOrigin.GetX() < 0f) {
				offsetX = 0f;
			}
			if (ViewOrigin.GetY() < 0f) {
				offsetY = 0f;
			}
		}
		VisitableNode2 node = new VisitableNode2();
		float originX = OriginPt.GetX() + BottomLeft.GetX() + offsetX;
		float originY = OriginPt.GetY() + BottomLeft.GetY() - offsetY;
		Transform2 transform = new Transform2();
		transform.Rotate(-PageAngle, new Vector3D2(RotationCenterX, RotationCenterY));
		Transform2 translation = new Transform2();
		translation.Translate(originX, originY);
		transform.Multiply(translation, MatrixOrder.Append);
		node.SetCurrent(transform);
		if (ClipRect != FloatRect.Empty) {
			ShapeGroup clip = ShapeGroup.FromBounds(new FloatRect((float)ClipRect.GetLeft(), (float)ClipRect.GetTop(), (float)ClipRect.GetWidth(), (float)ClipRect.GetHeight()));
			node.SetNestedEntity(clip);
		}
		return node;
	}
	/// <summary>
	/// Replaces Value with a fresh node and registers it in Keys. Its transform rotates by
	/// -PageAngle about the rotation centre, translates to BottomLeft plus the view offset, and
	/// applies the scale. CurrentTransform keeps a copy that PushClip reads.
	/// </summary>
	protected internal void RebuildFigure() {
		Value = new VisitableNode2();
		float offsetX = ViewOrigin.GetX();
		float offsetY = ViewOrigin.GetY();
		if (CropRect != FloatRect.Empty) {
			if (CropRect.GetLeft() < 0f) {
				offsetX -= (float)CropRect.GetLeft() * ScaleX * UnitScaleX;
			}
			if (CropRect.GetTop() < 0f) {
				offsetY -= (float)CropRect.GetTop() * ScaleY * UnitScaleY;
			}
		}
		else {
			if (ViewOrigin.GetX() < 0f) {
				offsetX = 0f;
			}
			if (ViewOrigin.GetY() < 0f) {
				offsetY = 0f;
			}
		}
		float originX = BottomLeft.GetX() + offsetX;
		float originY = BottomLeft.GetY() - offsetY;
		float scaleX;
		float scaleY;
		// With orientation 1 at angle 0, the cosine is 1, so x is mirrored (-ScaleX·UnitScaleX)
		// and y is not. At 180, the cosine is -1, so y is mirrored instead. Other cases mirror y
		// only, turning y-up user coordinates into y-down page coordinates.
		if (GetOrientation() == 1 && (GetQualityLevel() == 0 || GetQualityLevel() == 180)) {
			scaleX = (float)(System.Math.Cos(GetQualityLevel() * System.Math.PI / 180) * -ScaleX * UnitScaleX);
			scaleY = (float)(System.Math.Cos(GetQualityLevel() * System.Math.PI / 180) * ScaleY * UnitScaleY);
		}
		else {
			scaleX = ScaleX * UnitScaleX;
			scaleY = -ScaleY * UnitScaleY;
		}
		Transform2 transform = new Transform2();
		transform.Rotate(-PageAngle, new Vector3D2(RotationCenterX, RotationCenterY));
		Transform2 translation = new Transform2();
		translation.Translate(originX, originY);
		transform.Multiply(translation, MatrixOrder.Append);
		Transform2 scaling = new Transform2();
		scaling.Scale(scaleX, scaleY);
		transform.Multiply(scaling);
		Value.SetCurrent(transform);
		CurrentTransform = transform;
		if (ClipRect != FloatRect.Empty) {
			ShapeGroup clip = ShapeGroup.FromBounds(new FloatRect((float)ClipRect.GetLeft(), (float)ClipRect.GetTop(), (float)ClipRect.GetWidth(), (float)ClipRect.GetHeight()));
			Value.SetNestedEntity(clip);
		}
		Keys.Add(Value);
	}
	/// <summary>
	/// Value is unregistered only if nothing was drawn into it; a node with children stays in Keys
	/// as finished output.
	/// </summary>
	protected void RemoveFigure() {
		if (Value != null) {
			if (Value.ChildCount() == 0) {
				Keys.Remove(Value);
			}
		}
	}
	/// <summary>
	/// Maps the anchor through Value's transform into page coordinates.
	/// </summary>
	internal Offset2D GetEndPoint2() {
		Vector3D2[] points = new Vector3D2[]{new Vector3D2(AnchorPt.GetX(), AnchorPt.GetY())};
		Value.GetCurrent().TransformPoints(points);
		Offset2D end = points[0].ToPointF();
		return end;
	}
	public override void Reset() {
		base.Reset();
		figures.Clear();
		savedGroup = null;
	}
	/// <summary>
	/// Splits PathSegments into figures. Consecutive plain segments form one closed PathGeometry3,
	/// and a segment that is already a PathGeometry3 (from AddCircle) ends the pending run and is
	/// kept as its own figure. For example, [line, line, circle, bezier] gives three figures.
	/// PathSegments is empty afterwards.
	/// </summary>
	public override void Stroke() {
		base.Stroke();
		if (PathSegments.Count < 1) {
			return;
		}
		PathGeometry3 current = new PathGeometry3();
		foreach (NodeBase5 segment in PathSegments) {
			if (segment is PathGeometry3) {
				if (current.ChildCount() > 0) {
					current.SetClosed(true);
					figures.Add(current);
					current = new PathGeometry3();
				}
				figures.Add((PathGeometry3)segment);
			}
			else {
				current.AddChild(segment);
			}
		}
		if (current.ChildCount() > 0) {
			current.SetClosed(true);
			figures.Add(current);
		}
		PathSegments.Clear();
	}
	/// <summary>
	/// Stroke has to run first so the segments still queued become figures before they are grouped.
	/// </summary>
	public override void Save() {
		base.Save();
		Stroke();
		ShapeGroup group = new ShapeGroup();
		foreach (PathGeometry3 figure in figures) {
			group.AddChild(figure);
		}
		figures.Clear();
		if (group.ChildCount() > 0) {
			savedGroup = group;
		}
	}
	/// <summary>
	/// Puts the text engine into mode 5; Restore sets mode 1.
	/// </summary>
	public override void DrawChar(char character) {
		base.DrawChar(character);
		TextEngine.SetMode(5);
	}
	public override void Restore() {
		base.Restore();
		TextEngine.SetMode(1);
	}
	/// <summary>
	/// Emits the same savedGroup instance each time it is called; before any Save has found
	/// figures, nothing is drawn.
	/// </summary>
	public override void DrawCurrentPath(bool fill, ClipFlag clipMode) {
		if (savedGroup == null) {
			return;
		}
		AddFigure(savedGroup, fill, clipMode);
		Value.AddChild(savedGroup);
	}
	/// <summary>
	/// A pending path is saved first. The bounds are the rectangle spanned by the anchor and the
	/// target, normalised to positive size. For example, anchor (10,10) with relative (-4,6) gives
	/// left 6, top 10, size 4×6. The anchor does not move.
	/// </summary>
	public override void AddArc(float x, float y, bool relative, bool fill) {
		base.AddArc(x, y, relative, fill);
		if (InPath) {
			Save();
		}
		FloatRect bounds;
		if (relative) {
			float left = System.Math.Min(AnchorPt.GetX(), AnchorPt.GetX() + x);
			float top = System.Math.Min(AnchorPt.GetY(), AnchorPt.GetY() + y);
			bounds = new FloatRect(left, top, System.Math.Abs(x), System.Math.Abs(y));
		}
		else {
			float left = System.Math.Min(AnchorPt.GetX(), x);
			float top = System.Math.Min(AnchorPt.GetY(), y);
			float width = System.Math.Abs(x - AnchorPt.GetX());
			float height = System.Math.Abs(y - AnchorPt.GetY());
			bounds = new FloatRect(left, top, width, height);
		}
		ShapeGroup group = ShapeGroup.FromBounds(bounds);
		AddFigure(group, fill, ClipFlag.None);
		Value.AddChild(group);
	}
	/// <summary>
	/// Draws a closed pie slice centred on the anchor: a line from the centre to the start point,
	/// the arc, and a line back. The start point is computed before a negative radius adds 180° to
	/// the angle; the arc then uses the absolute radius.
	/// </summary>
	public override void AddBezier(float radius, float startAngle, float sweepAngle, bool fill) {
		base.AddBezier(radius, startAngle, sweepAngle, fill);
		if (InPath) {
			Save();
		}
		if (startAngle >= 360) {
			startAngle %= 360;
		}
		float endX = AnchorPt.GetX() + LayoutMath.ScaleByCosine(startAngle, radius);
		float endY = AnchorPt.GetY() + LayoutMath.ScaleBySine(startAngle, radius);
		if (radius < 0) {
			startAngle += 180;
		}
		radius = System.Math.Abs(radius);
		FloatRect bounds = new FloatRect(AnchorPt.GetX() - radius, AnchorPt.GetY() - radius, 2 * radius, 2 * radius);
		ShapeGroup group;
		PathGeometry3 path;
		group = new ShapeGroup();
		path = new PathGeometry3();
		group.AddChild(path);
		float[] arcEnd = new ArcGeometry(AnchorPt.GetX(), AnchorPt.GetY(), System.Math.Abs(radius), startAngle, startAngle + sweepAngle).GetEndPoint();
		EllipseArcConverter arc = new EllipseArcConverter(bounds, startAngle, sweepAngle);
		path.AddLine(new Vector3D2(AnchorPt.GetX(), AnchorPt.GetY()), new Vector3D2(endX, endY));
		path.AddCurves(arc);
		path.AddLine(new Vector3D2(arcEnd[0], arcEnd[1]), new Vector3D2(AnchorPt.GetX(), AnchorPt.GetY()));
		path.SetClosed(true);
		AddFigure(group, fill, ClipFlag.None);
		Value.AddChild(group);
	}
	/// <summary>
	/// A full circle in the square of side 2·radius around the anchor. Inside a path it is queued
	/// as a whole PathGeometry3, which Stroke keeps as its own figure.
	/// </summary>
	public override void AddCircle(float radius, float extra) {
		base.AddCircle(radius, extra);
		EllipseArcConverter circle = new EllipseArcConverter(new FloatRect(AnchorPt.GetX() - radius, AnchorPt.GetY() - radius, 2 * radius, 2 * radius));
		PathGeometry3 path = new PathGeometry3();
		path.AddCurves(circle);
		path.SetClosed(true);
		if (InPath) {
			PathSegments.Add(path);
		}
		else {
			ShapeGroup group = new ShapeGroup();
			group.AddChild(path);
			AddFigure(group, false, ClipFlag.None);
			Value.AddChild(group);
		}
	}
	/// <summary>
	/// Centre-and-sweep arc starting from the anchor. Relative input places the centre at
	/// anchor+(x,y); absolute input places it at (x,y). The radius is the centre-to-anchor
	/// distance. Inside a path the arc is queued as bezier segments. The anchor ends on the circle
	/// at startAngle+sweepAngle.
	/// </summary>
	public override void OnCropStart(float x, float y, float sweepAngle, float rotation, bool relative) {
		base.OnCropStart(x, y, sweepAngle, rotation, relative);
		float startAngle;
		float radius;
		Offset2D center;
		if (relative) {
			radius = LayoutMath.Hypotenuse(x, y);
			center = new Offset2D(AnchorPt.GetX() + x, AnchorPt.GetY() + y);
			float correction = GetAngle(center, AnchorPt);
			startAngle = System.Math.Abs(LayoutMath.AngleSpanBetween(center.GetX(), center.GetY(), AnchorPt.GetX(), AnchorPt.GetY()));
			startAngle += correction;
		}
		else {
			radius = LayoutMath.DistanceBetweenPoints(x, AnchorPt.GetX(), y, AnchorPt.GetY());
			center = new Offset2D(x, y);
			float correction = GetAngle(center, AnchorPt);
			startAngle = System.Math.Abs(LayoutMath.AngleSpanBetween(center.GetX(), center.GetY(), AnchorPt.GetX(), AnchorPt.GetY()));
			startAngle += correction;
		}
		float diameter = 2 * radius;
		EllipseArcConverter arc = new EllipseArcConverter(new FloatRect(center.GetX() - radius, center.GetY() - radius, diameter, diameter), startAngle, sweepAngle);
		if (InPath) {
			foreach (CubicCurve curve in arc.ToCurves()) {
				BezierSegment segment = new BezierSegment(curve);
				PathSegments.Add(segment);
			}
		}
		else {
			PathGeometry3 path = new PathGeometry3();
			path.AddCurves(arc);
			ShapeGroup group = new ShapeGroup();
			group.AddChild(path);
			AddFigure(group, false, ClipFlag.None);
			Value.AddChild(group);
		}
		AnchorPt.SetX(center.GetX() + LayoutMath.ScaleByCosine(startAngle + sweepAngle, radius));
		AnchorPt.SetY(center.GetY() + LayoutMath.ScaleBySine(startAngle + sweepAngle, radius));
	}
	/// <summary>
	/// Three-point arc from the anchor through (x1,y1) to (x2,y2). The centre is where the chord
	/// bisectors meet. For example, anchor (0,0), (1,1), (2,0) give slopes 1 and -1, centre (1,0)
	/// and radius 1. The radius argument reaches only the base.
	/// </summary>
	public override void OnCropStart(float x1, float y1, float x2, float y2, float radius, bool relative) {
		base.OnCropStart(x1, y1, x2, y2, radius, relative);
		if (relative) {
			x1 = AnchorPt.GetX() + x1;
			y1 = AnchorPt.GetY() + y1;
			x2 = AnchorPt.GetX() + x2;
			y2 = AnchorPt.GetY() + y2;
		}
		float centerX, slope2, centerY;
		float slope1 = (y1 - AnchorPt.GetY()) / (x1 - AnchorPt.GetX());
		slope2 = (y2 - y1) / (x2 - x1);
		centerX = (slope1 * slope2 * (AnchorPt.GetY() - y2) + slope2 * (AnchorPt.GetX() + x1) - slope1 * (x1 + x2)) / (2 * (slope2 - slope1));
		centerY = -(1f / slope2) * (centerX - (x1 + x2) / 2) + (y1 + y2) / 2;
		float sweep, arcRadius;
		float startAngle = LayoutMath.AngleSpanBetween(centerX, centerY, AnchorPt.GetX(), AnchorPt.GetY());
		sweep = LayoutMath.AngleSpanBetween(centerX, centerY, x2, y2);
		sweep -= startAngle;
		arcRadius = LayoutMath.DistanceBetweenPoints(centerX, AnchorPt.GetX(), centerY, AnchorPt.GetY());
		float diameter = 2 * arcRadius;
		EllipseArcConverter arc = new EllipseArcConverter(new FloatRect(centerX - arcRadius, centerY - arcRadius, diameter, diameter), startAngle, sweep);
		// The arc is already built, so moving the anchor to the end point here does not change it.
		AnchorPt.SetX(x2);
		AnchorPt.SetY(y2);
		PathGeometry3 path;
		if (InPath) {
			foreach (CubicCurve curve in arc.ToCurves()) {
				BezierSegment segment = new BezierSegment(curve);
				PathSegments.Add(segment);
			}
		}
		else {
			path = new PathGeometry3();
			path.AddCurves(arc);
			ShapeGroup group = new ShapeGroup();
			group.AddChild(path);
			AddFigure(group, false, ClipFlag.None);
			Value.AddChild(group);
		}
	}
	/// <summary>
	/// Every 6 values form one cubic: three control points after the anchor. Leftover values are
	/// dropped by integer division, so 13 values give 2 curves. Relative offsets are all measured
	/// from the anchor at the start of that curve, and the anchor then moves to its end point.
	/// </summary>
	public override void AddCurvePoints(float[] points, bool relative) {
		base.AddCurvePoints(points, relative);
		if (points.Length < 6) {
			return;
		}
		
		EvenLength(points);
		int count = points.Length / 6;
		BezierSegment segment;
		PathGeometry3 path;
		ShapeGroup group;
		for (int index = 0; index < count; index++) {
			Vector3D2[] controls = new Vector3D2[4];
			controls[0] = new Vector3D2(AnchorPt.GetX(), AnchorPt.GetY());
			if (relative) {
				for (int k = 0; k < 3; k++) {
					controls[k + 1] = new Vector3D2(AnchorPt.GetX() + points[index * 6 + k * 2], AnchorPt.GetY() + points[index * 6 + k * 2 + 1]);
				}
				AnchorPt.SetX((float)controls[3].GetX());
				AnchorPt.SetY((float)controls[3].GetY());
			}
			else {
				for (int k = 0; k < 3; k++) {
					controls[k + 1] = new Vector3D2(points[index * 6 + k * 2], points[index * 6 + k * 2 + 1]);
				}
				AnchorPt.SetX(points[index * 6 + 4]);
				AnchorPt.SetY(points[index * 6 + 5]);
			}
			segment = new BezierSegment(controls);
			if (InPath) {
				PathSegments.Add(segment);
				if (FirstSegment) {
					FirstSegment = false;
				}
			}
			else {
				path = new PathGeometry3();
				path.AddChild(segment);
				group = new ShapeGroup();
				group.AddChild(path);
				AddFigure(group, false, ClipFlag.None);
				Value.AddChild(group);
			}
		}
	}
	public override void AddClosedCurve(float[] points, bool closed) {
		base.AddClosedCurve(points, closed);
		// A pending clip is pushed as soon as the closed curve has been handled by the base.
		if (PendingClip != null) {
			PushClip(PendingClip);
		}
	}
	/// <summary>
	/// The dash change needs a new figure node so later strokes use it.
	/// </summary>
	public override void SetDashArray(float[] pattern) {
		base.SetDashArray(pattern);
		RemoveFigure();
		RebuildFigure();
	}
	/// <summary>
	/// The transform scale is recorded before the rebuild. Afterwards the anchor and its snapshot
	/// are multiplied by old/new scale so they keep their page position. For example, ScaleX going
	/// from 2 to 4 moves anchor x from 10 to 5. An anchor at (0,0) would not change, so it is
	/// skipped.
	/// </summary>
	public override void PushClip(FilterSettings clip) {
		float oldScaleX, scaleY;
		bool atOrigin;
		oldScaleX = (float)(CurrentTransform.GetScaleX());
		scaleY = (float)(CurrentTransform.GetScaleY());
		atOrigin = true;
		if (AnchorPt.GetX() != 0 || AnchorPt.GetY() != 0) {
			atOrigin = false;
		}
		base.PushClip(clip);
		RemoveFigure();
		RebuildFigure();
		if (!atOrigin) {
			float ratioX = (float)(oldScaleX / CurrentTransform.GetScaleX());
			scaleY = (float)(scaleY / CurrentTransform.GetScaleY());
			AnchorPt = new Offset2D(AnchorPt.GetX() * ratioX, AnchorPt.GetY() * scaleY);
			AnchorSnapshot = new Offset2D(AnchorSnapshot.GetX() * ratioX, AnchorSnapshot.GetY() * scaleY);
		}
	}
	public override void PopClip(FilterSettings clip) {
		base.PopClip(clip);
		RemoveFigure();
		RebuildFigure();
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override void SetFlipped(bool flipped) {
		base.SetFlipped(flipped);
		if (Value != null) {
			RemoveFigure();
			RebuildFigure();
		}
	}
	/// <summary>
	/// Picks the page point that becomes BottomLeft, the figure's translation, for a page rotation
	/// of 0, 90, 180 or 270. The choice depends on HasOrigin and, with an origin, on orientation.
	/// Any other angle leaves it at (0,0). The figure is then rebuilt with it.
	/// </summary>
	public override void SetQualityLevel(int angle) {
		base.SetQualityLevel(angle);
		float x = 0;
		float y = 0;
		if (HasOrigin) {
			switch (angle) {
				case 0:
					x = OriginPt.GetX();
					y = OriginPt.GetY() + ContentH;
					break;
				case 90:
					if (GetOrientation() == 1) {
						x = OriginPt.GetX() + ContentW;
						y = OriginPt.GetY() + ContentH;
					}
					else {
						x = -OriginPt.GetX() - PageMargin;
						y = GetState().GetContext().GetPage().GetWidth() + GetState().GetContext().GetPage().GetTopMargin();
					}
					break;
				case 180:
					if (GetOrientation() == 1) {
						x = OriginPt.GetX() + ContentW;
						y = OriginPt.GetY();
					}
					else {
						x = OriginPt.GetX() - GetState().GetContext().GetPage().GetTopMargin();
						y = GetState().GetContext().GetPage().GetHeight() + OriginPt.GetY();
					}
					break;
				case 270:
					if (GetOrientation() == 1) {
						x = OriginPt.GetX();
						y = OriginPt.GetY();
					}
					else {
						x = OriginPt.GetX() + PageMargin;
						y = GetState().GetContext().GetPage().GetHeight() + OriginPt.GetY() - PageMargin;
					}
					break;
			}
		}
		else {
			switch (angle) {
				case 0:
					x = GetState().GetContext().GetOffsetX();
					y = GetState().GetContext().GetOffsetY() + GetState().GetContext().GetBaseline() + ContentH;
					break;
				case 90:
					x = -GetState().GetContext().GetPage().GetLeftMargin() - PageMargin;
					y = GetState().GetContext().GetOffsetY() + GetState().GetContext().GetBaseline() + ContentH + PageMargin;
					break;
				case 180:
					x = -GetState().GetContext().GetPage().GetLeftMargin();
					y = GetState().GetContext().GetPage().GetTopMargin() + GetState().GetContext().GetPage().GetHeight();
					break;
				case 270:
					x = GetState().GetContext().GetPage().GetLeftMargin() + PageMargin;
					y = GetState().GetContext().GetPage().GetTopMargin() + GetState().GetContext().GetPage().GetHeight() - PageMargin;
					break;
			}
		}
		BottomLeft = new Offset2D(x, y);
		RemoveFigure();
		RebuildFigure();
	}
	public override void BeginFigure() {
		base.BeginFigure();
		RemoveFigure();
		RebuildFigure();
	}
	/// <summary>
	/// A fill takes the manager's current colour, scaled by the fill scales times
	/// GetScaleX2/GetScaleY2, and casts clipMode to the fill mode. Otherwise the group gets a
	/// stroke in the current stroke colour.
	/// </summary>
	protected internal void AddFigure(ShapeGroup group, bool fill, ClipFlag clipMode) {
		if (fill) {
			NotifyTool(FillState);
			FillState.SetColor(Manager.GetColor(Manager.GetCurrentIndex()));
			Color5 fillColor = FillState.GetColor();
			Color5 targetColor = (Color5)Manager.GetColor(Manager.GetCurrentIndex()).Clone();
			group.SetFill(BrushFactory.CreateBrushWithScale(fillColor, targetColor, GetFillScaleX() * GetScaleX2(), GetFillScaleY() * GetScaleY2()));
			group.SetClip((PolygonFillMode)clipMode);
		}
		else {
			group.SetStroke(CreateStroke(GetStrokeColor()));
		}
	}
	/// <summary>
	/// The width is divided by ScaleX and |UnitScaleX| so the figure transform restores the
	/// intended width. For example, width 4 with ScaleX 2 and UnitScaleX -1 gives 2. Both caps come
	/// from the line style's cap. Dash lengths are divided by the width, so a scaled pattern [6,3]
	/// with width 3 becomes [2,1].
	/// </summary>
	public PenSettings CreateStroke(Color5 color) {
		float width = Manager.GetLineWidth(Manager.GetCurrentIndex()) / ScaleX / System.Math.Abs(UnitScaleX);
		PenSettings pen = new PenSettings(BrushFactory.CreateBrush(color), width);
		pen.SetStartCap((LineCap3)CodeMapping2.GetFlag(LineStyle.GetCap()));
		pen.SetEndCap(pen.GetStartCap());
		pen.SetCustomEndCap((LineJoinStyle)OffsetTables.GetTertiaryOffset(LineStyle.GetJoin()));
		pen.SetMiterLimit(LineStyle.GetMiterLimit());
		if (DashStyle != null) {
			float[] dashes = LayoutMath.DivideArrayNonZero(DashStyle.GetScaledPattern(GetLineWidth(), ScaleX * System.Math.Abs(UnitScaleX)), width);
			DashStyle.Normalize();
			pen.SetDashPattern(dashes);
			pen.SetAlignment(DashStyle.GetOffset());
		}
		return pen;
	}
	/// <summary>
	/// Copies the text engine's position into AnchorPt so text and geometry share one current
	/// point.
	/// </summary>
	protected internal void UpdateCurrentPoint() {
		AnchorPt.SetX(TextEngine.GetPosition().GetX());
		AnchorPt.SetY(TextEngine.GetPosition().GetY());
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override ITextRenderer GetPathData() {
		return forwardingNode;
	}
	internal int GetOrientation() {
		return orientation;
	}
	internal void SetOrientation(int value) {
		orientation = value;
	}
}
