/*
 * Renders a shape's 3D contour off screen and returns it as a PNG EmbeddedImage centred on the
 * shape. It works through stateful fen calls: blend, depth and stencil tests, matrix modes and
 * clears. Callers set the position, painter and context before Render, which uses painter and
 * context without null checks. Render sets up the scene and matrices, then draws surfaces and
 * edges, using a stencil pass for complex contours. It then reads the framebuffer back into a
 * bitmap.
 */
using System;

internal sealed class ShapeRenderer6 {
	/// <summary>
	/// Clears to white with zero alpha, so pixels that nothing covers read back with alpha 0.
	/// </summary>
	private readonly float[] clearColor = new float[] { 1f, 1f, 1f, 0f };

	private System.Drawing.PointF center;

	private float angleX;

	private float angleY;

	private float angleZ;

	private int imageSize;

	/// <summary>
	/// InitializeSize sets this together with imageSize; CaptureImage divides the centre by it to
	/// get the scale.
	/// </summary>
	private int scaleDivisor;

	private readonly LazyMap<object> geometryObjects;

	private exp painter;

	private pjo context;

	private float depth;

	private readonly ZenbeMex.Drawing.ShapeType shapeType;

	private readonly naz surfaceKind;

	internal ShapeRenderer6(LazyMap<object> geometryObjects, ZenbeMex.Drawing.ShapeType shapeType, naz surfaceKind) {
		this.geometryObjects = geometryObjects;
		this.shapeType = shapeType;
		this.surfaceKind = surfaceKind;
	}

	internal void SetPosition(System.Drawing.PointF center, float axonometricAngleX, float axonometricAngleY,
		float axonometricAngleZ, float axonometricDepth) {
		this.center = center;
		angleX = axonometricAngleX;
		angleY = axonometricAngleY;
		angleZ = axonometricAngleZ;
		depth = axonometricDepth;
	}

	internal void SetPainter(exp parameters) {
		painter = parameters;
	}

	internal void SetContext(pjo settings) {
		context = settings;
	}

	/// <summary>
	/// The steps run in this order: projection, then model-view, then rotation, then translation.
	/// Changing the order changes the resulting transform.
	/// </summary>
	internal EmbeddedImage Render(ilk projection, ilk modelView, ShapeContext contour) {
		EnsureGlyphFont();
		SetupScene();
		LoadProjection(projection);
		LoadModelView(modelView);
		ApplyRotation();
		fen.benv();
		ApplyTranslation();
		context.djjx();
		// Only the first segment of biwt decides whether the stencil path is taken.
		if (HasComplexContour(contour.biwt()[0])) {
			DrawWithStencil(contour);
		}
		else {
			DrawSurfaces(contour);
		}
		context.djjy();
		painter.bcnf();
		DrawEdges(contour);
		fen.bent();
		fen.benm();
		fen.benl();
		return CaptureImage();
	}

	private void DrawEdges(ShapeContext contour) {
		if (contour.bixa()) {
			DrawEdgeSegments(contour.biwu());
			// biwv edges are drawn only while contour.dbqj() is below 45.
			if (contour.dbqj() < 45) {
				DrawEdgeSegments(contour.biwv());
			}
		}
		DrawEdgeSegments(contour.biwt());
	}

	private void DrawEdgeSegments(FormulaNode[] segments) {
		for (int i = 0; i < segments.Length; i++) {
			FormulaNode segment = segments[i];
			// This uses cklb() + 1, so the first and last edge segments get 1000 more than the
			// matching sides in DrawSides.
			float segmentDepth = GetDepth(segment.cklb() + 1, i, segments.Length);
			// Segments whose cklc() is null draw no edges.
			if (segment.cklc() != null) {
				foreach (FormulaList points in segment.dbql()) {
					exp.bcnf(segment.cklc(), segment.ckkz(), points, segmentDepth);
				}
			}
		}
	}

	private void DrawSurfaces(ShapeContext contour) {
		if (contour.bixa()) {
			DrawSides(contour.biwu(), contour.bixd());
			DrawFaces(contour.biwv());
		}
		DrawInnerFaces(contour);
		DrawSides(contour.biwt(), contour.bixc());
	}

	private void DrawWithStencil(ShapeContext contour) {
		FormulaNode[] segments = contour.biwt();
		Light transformation = contour.bixc();
		// Pass one draws sides with the stencil test always passing and incrementing, so each
		// pixel counts the sides that cover it.
		fen.beni(ujj.StencilTest);
		fen.benl(0);
		fen.benh(qqb.ColorBufferBit | qqb.DepthBufferBit | qqb.StencilBufferBit);
		fen.benh(ma.Always, 0, 0);
		fen.benh(nkd.Keep, nkd.Incr, nkd.Incr);
		DrawSides(segments, transformation);
		fen.benh(ujj.StencilTest);
		// Colour and depth from pass one are cleared here but the stencil is kept, so pass one
		// leaves only the counts.
		fen.benh(qqb.ColorBufferBit | qqb.DepthBufferBit);
		if (contour.bixa()) {
			DrawFaces(contour.biwv());
		}
		DrawInnerFaces(contour);
		fen.beni(ujj.StencilTest);
		// With reference 1 and mask 1, the sides are redrawn only where the count from pass one is
		// odd.
		fen.benh(ma.Equal, 1, 1);
		fen.benh(nkd.Keep, nkd.Keep, nkd.Keep);
		DrawSides(segments, transformation);
		fen.benh(ujj.StencilTest);
	}

	private void DrawFaces(FormulaNode[] segments) {
		if (segments == null) {
			return;
		}
		// && binds tighter than ||, so Heart always uses smooth faces, and Ellipse does so only
		// when surfaceKind is not Plain.
		if (shapeType == ZenbeMex.Drawing.ShapeType.Heart || shapeType == ZenbeMex.Drawing.ShapeType.Ellipse && surfaceKind != naz.Plain) {
			DrawSmoothFaces(segments);
			return;
		}
		for (int i = 0; i < segments.Length; i++) {
			FormulaNode segment = segments[i];
			for (int j = 0; j < segment.dbqj(); j++) {
				painter.bcnf(segment.ckld(), segment.ckkz(), segment[j], 0f);
			}
		}
	}

	private void DrawSmoothFaces(FormulaNode[] segments) {
		// Neighbours wrap around. With 4 segments, index 0 gets neighbours 3 and 1, and index 3
		// gets 2 and 0.
		int last = segments.Length - 1;
		for (int i = 0; i < segments.Length; i++) {
			FormulaNode segment = segments[i];
			Light previous = null;
			Light next = null;
			if (i == 0) {
				previous = segments[last].ckkz();
				next = segments[i + 1].ckkz();
			}
			if (i == last) {
				previous = segments[i - 1].ckkz();
				next = segments[0].ckkz();
			}
			if (i != 0 && i != last) {
				previous = segments[i - 1].ckkz();
				next = segments[i + 1].ckkz();
			}
			for (int j = 0; j < segment.dbqj(); j++) {
				painter.bcnf(segment.ckld(), segment.ckkz(), segment[j], 0f, previous, next);
			}
		}
	}

	private void DrawSides(FormulaNode[] segments, Light transformation) {
		for (int i = 0; i < segments.Length; i++) {
			FormulaNode segment = segments[i];
			float axonometricDepth = GetDepth(segment.cklb(), i, segments.Length);
			foreach (FormulaList points in segment.dbql()) {
				painter.bcnf(segment.ckld(), transformation, points, axonometricDepth);
			}
		}
	}

	/// <summary>
	/// End segments, and every segment when depth is not positive, get width·1000. For example,
	/// width 2 gives 2000. Middle segments with depth 50 get 200 whatever their width.
	/// </summary>
	private float GetDepth(int width, int i, int n) {
		float result = width * 1000f;
		if (i > 0 && i < n - 1 && this.depth > 0f) {
			result = this.depth + 150f;
		}
		return result;
	}

	private void DrawInnerFaces(ShapeContext contour) {
		if (!contour.bixb()) {
			return;
		}
		if (surfaceKind == naz.Grid) {
			// The grid walk assumes 12 rows per block.
			DrawGridFaces(contour, 12);
			return;
		}
		DrawFaces(contour.biwx());
	}

	/// <summary>
	/// Each block holds row·count faces. Faces outside its first and last rows take neighbours
	/// count positions before and after, and edge rows get none. For example, with count 4, faces
	/// 4–43 use i−4 and i+4. Once i passes 44, start moves to 48 and end to 48 + 11·(next count).
	/// </summary>
	private void DrawGridFaces(ShapeContext contour, int row) {
		int index = 0;
		FormulaNode first = contour.biwt()[0];
		int count = first[index++].dbqj();
		int start = count;
		int end = row * count - count;
		FormulaNode[] faces = contour.biwx();
		for (int i = 0; i < faces.Length; i++) {
			FormulaNode face = faces[i];
			Light previous = null;
			Light next = null;
			if (i > end && index < first.dbqj()) {
				start = end + count;
				count = first[index].dbqj();
				end = start + row * count - count;
				index++;
			}
			if (i >= start && i < end) {
				previous = faces[i - count].ckkz();
				next = faces[i + count].ckkz();
			}
			for (int j = 0; j < face.dbqj(); j++) {
				painter.bcnf(face.ckld(), face.ckkz(), face[j], previous, next);
			}
		}
	}

	private bool HasComplexContour(FormulaNode segment) {
		ZenbeMex.Drawing.ShapeType type = shapeType;
		// These four shape types never use the stencil path.
		if (type == ZenbeMex.Drawing.ShapeType.RoundRectangle || type == ZenbeMex.Drawing.ShapeType.Ellipse
			|| type == ZenbeMex.Drawing.ShapeType.SmileyFace || type == ZenbeMex.Drawing.ShapeType.CloudCallout) {
			return false;
		}
		// Returns true as soon as a later vector's first item matches segment[0] under bplv, or a
		// vector with more than two items fails bplv.
		for (int i = 0; i < segment.dbqj(); i++) {
			FormulaList vector = segment[i];
			bool closesOnStart = i > 0 && GeometryUtil.bplv(vector[0], segment[0]);
			if (closesOnStart || (!GeometryUtil.bplv(vector) && vector.dbqj() > 2)) {
				return true;
			}
		}
		return false;
	}

	private void EnsureGlyphFont() {
		InitializeSize();
		// The glyph-font object is built once per geometryObjects map. InitializeSize runs before
		// this check, so sizes stay current even when the cached object is reused.
		if (((esv)geometryObjects[StringTable.cgza(1247151395)]) != null) {
			return;
		}
		var format = new hci(mtq.Bits32, 16, 8);
		IDocumentNode node = new xjg(imageSize, imageSize, string.Empty, default(nca), format, MonitorInfo.aokp());
		var glyphFont = new lws(format, node.GetStyle(), true);
		glyphFont.zqn();
		geometryObjects[StringTable.cgza(1247151395)] = glyphFont;
	}

	private void InitializeSize() {
		if (IsHighResolutionScreen()) {
			imageSize = 1045;
			scaleDivisor = 325;
			return;
		}
		imageSize = 600;
		scaleDivisor = 187;
	}

	private static bool IsHighResolutionScreen() {
		try {
			// Any failure to read the screen falls back to the smaller size.
			System.Drawing.Rectangle bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
			return bounds.Height >= 1080;
		} catch (Exception) { }
		return false;
	}

	private void SetupScene() {
		fen.beni(ujj.Normalize);
		fen.beni(ujj.Blend);
		fen.benh(rgb.SrcAlpha, dfa.OneMinusSrcAlpha);
		fen.beni(ujj.DepthTest);
		context.djjw();
		fen.benj(clearColor[0], clearColor[1], clearColor[2], clearColor[3]);
		fen.benh(qqb.ColorBufferBit | qqb.DepthBufferBit);
	}

	private static void LoadProjection(ilk projection) {
		fen.benh(nnl.Projection);
		fen.beno();
		fen.beni(ref projection);
	}

	private static void LoadModelView(ilk modelView) {
		fen.benh(nnl.Modelview);
		fen.beno();
		fen.beni(ref modelView);
	}

	private void ApplyRotation() {
		// The rotations are applied around Z, then X, then Y. They do not commute, so reordering
		// them changes the view.
		fen.benn(angleZ, 0f, 0f, 1f);
		fen.benn(angleX, 1f, 0f, 0f);
		fen.benn(angleY, 0f, 1f, 0f);
	}

	private void ApplyTranslation() {
		// The centre is rounded up before it is negated.
		fen.benn(-(float)Math.Ceiling(center.X), -(float)Math.Ceiling(center.Y), -depth);
	}

	private EmbeddedImage CaptureImage() {
		if (lws.cruh() == null) {
			throw new ArgumentException(StringTable.cgza(1247151375));
		}
		// The cast applies before the division, so this is integer division. For a centre of (400,
		// 300) with divisor 187, scale is 2 and width is 1200. A centre below the divisor gives
		// scale 1, the captured image size.
		int scale = Math.Max(1, (int)Math.Max(center.X, center.Y) / scaleDivisor);
		var bitmap = new Bitmap(imageSize, imageSize);
		byte[] data;
		int width;
		int height;
		try {
			PixelAccessor pixels = bitmap.efjp();
			// Reads the rendered RGBA pixels into the bitmap's buffer, which ctcs() then releases.
			fen.bfhd<byte>(0, 0, bitmap.bhul(), bitmap.bhum(), grt.Rgba, dhj.UnsignedByte, pixels.ctcu());
			pixels.ctcs();
			width = bitmap.bhul() * scale;
			height = bitmap.bhum() * scale;
			using (var memoryStream = new System.IO.MemoryStream()) {
				bitmap.efjc(memoryStream, CompressionMethod.Png);
				data = memoryStream.ToArray();
			}
		} finally {
			if (bitmap != null) {
				((IDisposable)bitmap).Dispose();
			}
		}
		// The square image is centred on center. For the (400, 300) example, 1200 by 1200 gives a
		// top-left of (−200, −300).
		return new EmbeddedImage(
			new System.Drawing.PointF(center.X - width / 2f, center.Y - height / 2f),
			new System.Drawing.SizeF(width, height), data);
	}
}
