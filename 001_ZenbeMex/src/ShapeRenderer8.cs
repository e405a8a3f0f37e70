/*
 * Renders a shape's glyphs offscreen through the fixed-function state calls on
 * SharedResourceState, reads the frame back as a PNG and returns it with its placement. Callers
 * set the transform, canvas and transaction before Render, since Render uses all three. Render
 * creates or reuses an offscreen session kept in the shared cache, sets the matrices, and draws
 * faces either directly or through a stencil pass depending on IsComplex. It then draws outlines
 * and reads the pixels. Buffer size and the scale divisor both depend on whether the primary
 * screen is at least 1080 pixels high.
 */
using ZenbeMex.Drawing;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

#nullable disable
internal sealed class ShapeRenderer8
{
  private PointF position;
  private float rotationX;
  private float rotationY;
  private float rotationZ;
  /// <summary>
  /// Clears to white with zero alpha, so undrawn pixels stay transparent in the PNG.
  /// </summary>
  private readonly float[] clearColor = new float[4]
  {
    1f,
    1f,
    1f,
    0.0f
  };
  /// <summary>
  /// Both are set by UpdateSizes on every Render before they are used.
  /// </summary>
  private int bufferSize;
  private int scaleDivisor;
  /// <summary>
  /// Shared store; the offscreen session lives here under a fixed key, so it is created once per
  /// cache and reused by later renders.
  /// </summary>
  private readonly LookupTable2<object> cache;
  private TileRenderer canvas;
  private ITransaction transaction;
  /// <summary>
  /// Used twice: as the z translation in ApplyTranslation and as the interior-glyph depth in
  /// ComputeDepth.
  /// </summary>
  private float depth;
  private readonly ShapeType shapeType;
  private readonly OutlineLevel2 outlineLevel;

  internal ShapeRenderer8(LookupTable2<object> cache, ShapeType shapeType, OutlineLevel2 outlineLevel)
  {
    this.cache = cache;
    this.shapeType = shapeType;
    this.outlineLevel = outlineLevel;
  }

  internal void SetTransform(PointF position, float rotationX, float rotationY, float rotationZ, float depth)
  {
    this.position = position;
    this.rotationX = rotationX;
    this.rotationY = rotationY;
    this.rotationZ = rotationZ;
    this.depth = depth;
  }

  internal void SetCanvas(TileRenderer canvas) => this.canvas = canvas;

  internal void SetContext(ITransaction transaction) => this.transaction = transaction;

  /// <summary>
  /// Order matters: the session must exist before any state call, the matrices are set before
  /// drawing, and Flush and Finish complete drawing before CaptureResult reads pixels. Because the
  /// push follows the rotation, PopMatrix drops only the translation.
  /// </summary>
  internal Border3 Render(Matrix4x42 projection, Matrix4x42 modelView, CategorizedNodeList nodes)
  {
    this.EnsureSession();
    this.InitializeState();
    ShapeRenderer8.SetProjection(projection);
    ShapeRenderer8.SetModelView(modelView);
    this.ApplyRotation();
    SharedResourceState.PushMatrix();
    this.ApplyTranslation();
    this.transaction.Commit();
    // The first start glyph decides which path is taken, so nodes must hold at least one start
    // glyph.
    if (this.IsComplex(nodes.GetStartNodes()[0]))
      this.RenderWithStencil(nodes);
    else
      this.RenderFaces(nodes);
    // Rollback pairs with the Begin in InitializeState and the Commit above. Faces are drawn in
    // between; outlines are drawn after EndRender.
    this.transaction.Rollback();
    this.canvas.EndRender();
    this.RenderOutlines(nodes);
    SharedResourceState.PopMatrix();
    SharedResourceState.Flush();
    SharedResourceState.Finish();
    return this.CaptureResult();
  }

  /// <summary>
  /// End glyphs are drawn first, bookmark glyphs only while the total count is below 45, and start
  /// glyphs last.
  /// </summary>
  private void RenderOutlines(CategorizedNodeList nodes)
  {
    if (nodes.HasEndNodes())
    {
      this.RenderGeometries(nodes.GetEndNodes());
      if (nodes.GetCount() < 45)
        this.RenderGeometries(nodes.GetBookmarkNodes());
    }
    this.RenderGeometries(nodes.GetStartNodes());
  }

  private void RenderGeometries(Glyph2[] glyphs)
  {
    for (int index = 0; index < glyphs.Length; ++index)
    {
      Glyph2 glyph = glyphs[index];
      // Layer index plus one puts outlines one layer step (1000) beyond faces of the same layer,
      // except for interior glyphs when depth is positive.
      float z = this.ComputeDepth(glyph.GetLayerIndex() + 1, index, glyphs.Length);
      // Glyphs without geometry draw no outline.
      if (glyph.GetGeometry() != null)
      {
        foreach (Contour contour in glyph.GetContours())
          TileRenderer.DrawGeometry(glyph.GetGeometry(), glyph.GetBrush(), contour, z);
      }
    }
  }

  /// <summary>
  /// Each list is drawn with one brush, the first brush of its category, rather than each glyph's
  /// own brush.
  /// </summary>
  private void RenderFaces(CategorizedNodeList nodes)
  {
    if (nodes.HasEndNodes())
    {
      this.RenderWithBrush(nodes.GetEndNodes(), nodes.GetFirstEndValue());
      this.RenderSides(nodes.GetBookmarkNodes());
    }
    this.RenderTableNodes(nodes);
    this.RenderWithBrush(nodes.GetStartNodes(), nodes.GetFirstStartValue());
  }

  /// <summary>
  /// Start faces are drawn twice. The first pass counts their coverage in the stencil. After the
  /// sides and table nodes, a second pass draws them only where the count is exactly 1.
  /// </summary>
  private void RenderWithStencil(CategorizedNodeList nodes)
  {
    Glyph2[] startNodes = nodes.GetStartNodes();
    Brush2 brush = nodes.GetFirstStartValue();
    SharedResourceState.Enable(GlTarget.StencilTest);
    SharedResourceState.ClearStencil(0);
    SharedResourceState.Clear(GlClearMask.Color | GlClearMask.Depth | GlClearMask.Stencil);
    // The test always passes and both depth outcomes increment, so every fragment of every start
    // face adds one to that pixel's stencil count.
    SharedResourceState.StencilFunc(GlStencilFunction.Always, 0, 0);
    SharedResourceState.StencilOp(GlStencilOp.Keep, GlStencilOp.Incr, GlStencilOp.Incr);
    this.RenderWithBrush(startNodes, brush);
    SharedResourceState.Disable(GlTarget.StencilTest);
    // The stencil buffer is not cleared here, so the counts survive into the second pass.
    SharedResourceState.Clear(GlClearMask.Color | GlClearMask.Depth);
    if (nodes.HasEndNodes())
      this.RenderSides(nodes.GetBookmarkNodes());
    this.RenderTableNodes(nodes);
    SharedResourceState.Enable(GlTarget.StencilTest);
    // With reference 1 and mask 1, only the lowest stencil bit is compared. Pixels covered once or
    // three times pass; pixels covered twice do not.
    SharedResourceState.StencilFunc(GlStencilFunction.Equal, 1, 1);
    SharedResourceState.StencilOp(GlStencilOp.Keep, GlStencilOp.Keep, GlStencilOp.Keep);
    this.RenderWithBrush(startNodes, brush);
    SharedResourceState.Disable(GlTarget.StencilTest);
  }

  private void RenderSides(Glyph2[] glyphs)
  {
    if (glyphs == null)
      return;
    // && binds tighter than ||, so Heart always uses smooth sides, and Ellipse does unless the
    // outline level is Level3. All other shapes draw each contour at z 0 without neighbour
    // brushes.
    if (this.shapeType == ShapeType.Heart || this.shapeType == ShapeType.Ellipse && this.outlineLevel != OutlineLevel2.Level3)
    {
      this.RenderSmoothSides(glyphs);
    }
    else
    {
      for (int index = 0; index < glyphs.Length; ++index)
      {
        Glyph2 glyph = glyphs[index];
        for (int contourIndex = 0; contourIndex < glyph.GetCount(); ++contourIndex)
          this.canvas.DrawBatch(glyph.GetBatch(), glyph.GetBrush(), glyph[contourIndex], 0.0f);
      }
    }
  }

  /// <summary>
  /// Each glyph is drawn with its neighbours' brushes, wrapping at both ends. With four glyphs,
  /// glyph 0 gets the brushes of 3 and 1, and glyph 3 those of 2 and 0.
  /// </summary>
  private void RenderSmoothSides(Glyph2[] glyphs)
  {
    int lastIndex = glyphs.Length - 1;
    for (int index1 = 0; index1 < glyphs.Length; ++index1)
    {
      Glyph2 glyph = glyphs[index1];
      Brush2 previousBrush = (Brush2) null;
      Brush2 nextBrush = (Brush2) null;
      if (index1 == 0)
      {
        previousBrush = glyphs[lastIndex].GetBrush();
        nextBrush = glyphs[index1 + 1].GetBrush();
      }
      if (index1 == lastIndex)
      {
        previousBrush = glyphs[index1 - 1].GetBrush();
        nextBrush = glyphs[0].GetBrush();
      }
      if (index1 != 0 && index1 != lastIndex)
      {
        previousBrush = glyphs[index1 - 1].GetBrush();
        nextBrush = glyphs[index1 + 1].GetBrush();
      }
      for (int index2 = 0; index2 < glyph.GetCount(); ++index2)
        this.canvas.DrawBatchWithOffsets(glyph.GetBatch(), glyph.GetBrush(), glyph[index2], 0.0f, previousBrush, nextBrush);
    }
  }

  private void RenderWithBrush(Glyph2[] glyphs, Brush2 brush)
  {
    for (int index = 0; index < glyphs.Length; ++index)
    {
      Glyph2 glyph = glyphs[index];
      float z = this.ComputeDepth(glyph.GetLayerIndex(), index, glyphs.Length);
      foreach (Contour contour in glyph.GetContours())
        this.canvas.DrawBatch(glyph.GetBatch(), brush, contour, z);
    }
  }

  /// <summary>
  /// Returns layerIndex * 1000, but glyphs strictly between the first and last use depth + 150 when
  /// depth is positive. For example, layer 2 gives 2000 for index 0 of 5, and with depth 40, index
  /// 2 gives 190. Lists of one or two glyphs have no interior entries.
  /// </summary>
  private float ComputeDepth(int layerIndex, int index, int count)
  {
    float num = (float) layerIndex * 1000f;
    if (index > 0 && index < count - 1 && (double) this.depth > 0.0)
      num = this.depth + 150f;
    return num;
  }

  private void RenderTableNodes(CategorizedNodeList nodes)
  {
    if (!nodes.HasTableNodes())
      return;
    // Only Level1 uses segmented drawing with 12 segments; other levels draw table glyphs as
    // sides.
    if (this.outlineLevel == OutlineLevel2.Level1)
    {
      this.RenderSegmented(nodes, 12);
    }
    else
    {
      this.RenderSides(nodes.GetTableNodes());
    }
  }

  /// <summary>
  /// Walks the table glyphs in windows taken from the first start glyph's contours. Each window
  /// starts one stride past the previous end, its stride is that contour's count, and it spans
  /// segments - 1 strides. Inside a window, a glyph gets the brushes of the glyphs one stride
  /// before and after it; outside, both neighbours are null.
  /// </summary>
  private void RenderSegmented(CategorizedNodeList nodes, int segments)
  {
    int count;
    int index1;
    int segmentIndex = 0;
    int end;
    Glyph2[] tableNodes;
    Glyph2 glyph;
    int index2;
    Glyph2 first = nodes.GetStartNodes()[0];
    // Example with 12 segments: a first contour count of 4 gives start 4 and end 44. Indices 4 to
    // 43 use neighbours at ±4, while 0 to 3 and 44 use none.
    count = first[segmentIndex++].GetCount();
    int start = count;
    end = segments * count - count;
    tableNodes = nodes.GetTableNodes();
    for (index1 = 0; index1 < tableNodes.Length; ++index1)
    {
      glyph = tableNodes[index1];
      Brush2 previousBrush = (Brush2) null;
      Brush2 nextBrush = (Brush2) null;
      // Continuing the example, index 45 moves to the next window if another contour exists. With
      // that contour's count 3, start becomes 48 (old end plus old count) and end 81, so 45 to 47
      // get no neighbours.
      if (index1 > end && segmentIndex < first.GetCount())
      {
        start = end + count;
        count = first[segmentIndex].GetCount();
        end = start + segments * count - count;
        ++segmentIndex;
      }
      if (index1 >= start && index1 < end)
      {
        previousBrush = tableNodes[index1 - count].GetBrush();
        nextBrush = tableNodes[index1 + count].GetBrush();
      }
      for (index2 = 0; index2 < glyph.GetCount(); ++index2)
        this.canvas.DrawBatchWithColors(glyph.GetBatch(), glyph.GetBrush(), glyph[index2], previousBrush, nextBrush);
    }
  }

  /// <summary>
  /// Rounded rectangle, ellipse, smiley face and cloud callout never take the stencil path.
  /// Otherwise a glyph is complex if a contour after the first has its first item coinciding with
  /// the glyph's first contour, or if any contour with more than two items is not straight
  /// according to IsStraight.
  /// </summary>
  private bool IsComplex(Glyph2 glyph)
  {
    ShapeType type = this.shapeType;
    if (type == ShapeType.RoundRectangle || type == ShapeType.Ellipse || type == ShapeType.SmileyFace || type == ShapeType.CloudCallout)
      return false;
    for (int index = 0; index < glyph.GetCount(); ++index)
    {
      Contour contour = glyph[index];
      if (index > 0 && GeometryHelper3.Coincides(contour[0], glyph[0]) || !GeometryHelper3.IsStraight(contour) && contour.GetCount() > 2)
        return true;
    }
    return false;
  }

  private void EnsureSession()
  {
    this.UpdateSizes();
    // A session already stored under the key is reused as is; the window size is fixed when the
    // session is first created.
    IRawSession session = (IRawSession) this.cache[StringTable2.Lookup(-2076761476)];
    if (session == null)
    {
      CodeResult mode = new CodeResult(CodeRequest.Bits32, 16, 8);
      // The offscreen window is square, bufferSize on each side.
      IDocumentSession window = new OffscreenWindow(this.bufferSize, this.bufferSize, string.Empty, CreateFlags.None, mode, ControlContainer.GetDefault());
      session = new ConnectionProxy(mode, window.GetCursor(), true);
      // The session is made current once, at creation, so later state calls target it.
      session.EnsureCurrent();
      this.cache[StringTable2.Lookup(-2076761476)] = (object) session;
    }
  }

  private void UpdateSizes()
  {
    // High resolution uses buffer 1045 with divisor 325; otherwise 600 with 187.
    if (ShapeRenderer8.IsHighResolutionScreen())
    {
      this.bufferSize = 1045;
      this.scaleDivisor = 325;
    }
    else
    {
      this.bufferSize = 600;
      this.scaleDivisor = 187;
    }
  }

  private static bool IsHighResolutionScreen()
  {
    // Any exception while querying the screen is treated as not high resolution.
    try
    {
      return Screen.PrimaryScreen.Bounds.Height >= 1080;
    }
    catch (Exception)
    {
    }
    return false;
  }

  private void InitializeState()
  {
    SharedResourceState.Enable(GlTarget.Normalize);
    SharedResourceState.Enable(GlTarget.Blend);
    SharedResourceState.BlendFunc(GlBlendSource.SrcAlpha, GlBlendDestination.OneMinusSrcAlpha);
    SharedResourceState.Enable(GlTarget.DepthTest);
    this.transaction.Begin();
    // Clearing comes after Begin, so each render starts from transparent white with an empty depth
    // buffer.
    SharedResourceState.ClearColor(this.clearColor[0], this.clearColor[1], this.clearColor[2], this.clearColor[3]);
    SharedResourceState.Clear(GlClearMask.Color | GlClearMask.Depth);
  }

  private static void SetProjection(Matrix4x42 matrix)
  {
    SharedResourceState.MatrixMode(GlMatrixMode.Projection);
    // Loading identity and then multiplying replaces the current matrix with the given one,
    // instead of composing it with the previous render's matrix.
    SharedResourceState.LoadIdentity();
    SharedResourceState.MultiplyMatrix(ref matrix);
  }

  private static void SetModelView(Matrix4x42 matrix)
  {
    SharedResourceState.MatrixMode(GlMatrixMode.Modelview);
    SharedResourceState.LoadIdentity();
    SharedResourceState.MultiplyMatrix(ref matrix);
  }

  private void ApplyRotation()
  {
    // The calls compose in the order Z, X, Y; reordering them changes the final orientation.
    SharedResourceState.Rotate(this.rotationZ, 0.0f, 0.0f, 1f);
    SharedResourceState.Rotate(this.rotationX, 1f, 0.0f, 0.0f);
    SharedResourceState.Rotate(this.rotationY, 0.0f, 1f, 0.0f);
  }

  private void ApplyTranslation()
  {
    // Coordinates are rounded up before negation: position (10.2, -3.7) translates x and y by
    // (-11, 3), and z moves by -depth.
    SharedResourceState.Translate(-(float) Math.Ceiling((double) this.position.X), -(float) Math.Ceiling((double) this.position.Y), -this.depth);
  }

  private Border3 CaptureResult()
  {
    // Reading pixels needs a current connection, so its absence throws before any bitmap is made.
    if (ConnectionProxy.Current() == null)
      throw new ArgumentException(StringTable2.Lookup(-2076761448));
    // Integer division, e.g. position (700, 400) with divisor 187 gives scale 3, so a 600 buffer
    // reports 1800 by 1800. Coordinates below the divisor give scale 1, the buffer size.
    int scale = Math.Max(1, (int) Math.Max(this.position.X, this.position.Y) / this.scaleDivisor);
    int width;
    int height;
    byte[] data;
    using (Bitmap2 bitmap = new Bitmap2(this.bufferSize, this.bufferSize))
    {
      PixelBuffer pixels = bitmap.LockPixels();
      // The whole buffer is read from the origin into the locked bitmap memory as 8-bit RGBA.
      SharedResourceState.ReadPixels<byte>(0, 0, bitmap.GetWidth(), bitmap.GetHeight(), GlInternalFormat.Rgba, GlPixelType.UnsignedByte, pixels.GetData());
      pixels.Unlock();
      // Only the reported size is scaled; the PNG itself stays bufferSize square.
      width = bitmap.GetWidth() * scale;
      height = bitmap.GetHeight() * scale;
      using (MemoryStream memoryStream = new MemoryStream())
      {
        bitmap.Save((Stream) memoryStream, ImageFormat3.Png);
        data = memoryStream.ToArray();
      }
    }
    // The rectangle is centred on position: with position (700, 400) and size 1800, it starts at
    // (-200, -500).
    return new Border3(new PointF(this.position.X - (float) width / 2f, this.position.Y - (float) height / 2f), new SizeF((float) width, (float) height), data);
  }
}
