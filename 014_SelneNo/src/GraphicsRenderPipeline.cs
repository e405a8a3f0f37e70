/*
 * Turns path, image, glyph and fill requests into calls on a GraphicsStateBuilder. The builder is
 * shared with three helpers: a brush converter, a pen applier built on that converter, and a page
 * tiler built on both the pen applier and this pipeline. The constructor must create them in that
 * order, because each helper needs the one before it. Images are decoded only to learn their pixel
 * size. The original bytes or stream are handed to the stream registry, and the draw can be
 * bracketed by a vertical flip. Text goes through a normalizer, and nothing is drawn when the
 * normalized text is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Drawing;
using Aspose.Rendering;
using PointF = System.Drawing.PointF;
using SizeF = System.Drawing.SizeF;
using FillMode = System.Drawing.Drawing2D.FillMode;

internal sealed class GraphicsRenderPipeline
{
    private readonly StreamRegistry streamRegistry;
    private readonly GraphicsStateBuilder stateBuilder;
    private readonly BrushConverter brushConverter;
    private readonly PenStyleApplier penStyleApplier;
    private readonly PageTiler pageTiler;
    /// <summary>
    /// Each null argument raises ArgumentNullException before any state is assigned. The stream
    /// registry comes from the config's options and is shared with the brush converter.
    /// </summary>
    public GraphicsRenderPipeline(ConfigBundle config, FloatEntityWriter writer, GraphicsStateBuilder builder)
    {
        if (config == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522696692));
        }
        if (writer == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522696697));
        }
        if (builder == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522696674));
        }
        this.streamRegistry = config.GetOptions();
        this.stateBuilder = builder;
        this.brushConverter = new BrushConverter(this.streamRegistry, builder);
        this.penStyleApplier = new PenStyleApplier(this.brushConverter, builder);
        this.pageTiler = new PageTiler(writer, builder, this, this.penStyleApplier);
    }
    public void DrawPolyline(List<PointF> points, SegmentKind kind)
    {
        // An empty point list sends nothing to the builder.
        if (points.Count == 0)
        {
            return;
        }
        PointF pointF = points[0];
        // Only the first point uses the segment kind. Every later point is a LineTo, so three
        // points with MoveTo produce MoveTo, LineTo, LineTo.
        if (kind == SegmentKind.MoveTo)
        {
            this.stateBuilder.MoveTo(pointF.X, pointF.Y);
        }
        else
        {
            this.stateBuilder.LineTo(pointF.X, pointF.Y);
        }
        for (int i = 1; i < points.Count; i++)
        {
            PointF pointF2 = points[i];
            this.stateBuilder.LineTo(pointF2.X, pointF2.Y);
        }
    }
    public void DrawBezier(BezierSegment3 segment, SegmentKind kind)
    {
        // The start point is sent only for MoveTo. Otherwise only the two control points and the
        // end point are passed on, as six coordinates.
        if (kind == SegmentKind.MoveTo)
        {
            this.stateBuilder.MoveTo(segment.GetStart().X, segment.GetStart().Y);
        }
        this.stateBuilder.ConcatMatrix(segment.GetControl1().X, segment.GetControl1().Y, segment.GetControl2().X, segment.GetControl2().Y, segment.GetEnd().X, segment.GetEnd().Y);
    }
    public void DrawImage(PointF location, SizeF size, byte[] data)
    {
        // The decoded image supplies only its pixel size. The raw bytes, not the decoded image,
        // are what get drawn.
        var image = ImageConverter.FromByteArray(data);
        bool flag = this.IsFlipped(size);
        this.DrawImage(data, location, image.Size, size, flag);
    }
    public void DrawImage(PointF location, SizeF size, Stream stream)
    {
        var image = ImageConverter.FromStream(stream);
        bool flag = this.IsFlipped(size);
        this.DrawImage(stream, location, image.Size, size, flag);
    }
    public void DrawGlyphs(GarmenixGlyphs glyphs)
    {
        string text = GlyphTextNormalizer.NormalizeText(glyphs);
        if (text != string.Empty)
        {
            // The font is applied once. The filled pass and the outlined pass then each decide on
            // their own whether to draw.
            this.ApplyFont(glyphs.dpqv());
            this.DrawFilledText(text, glyphs);
            this.DrawOutlinedText(text, glyphs);
        }
    }
    public void FlushText()
    {
        this.pageTiler.Render();
    }
    public void FillPath(BrushBase brush, FillMode fillMode)
    {
        // The fill rule is captured in a small state object, so the delegate run by RunWithMatrix
        // can set it while the computed transform is in effect.
        GraphicsRenderPipeline.FillRenderState state = new GraphicsRenderPipeline.FillRenderState();
        state.renderer = this;
        state.fillMode = GraphicsEnumConverter.ToFillRule(fillMode);
        // The transform is taken before the brush is applied. It may be null, as GetBrushTransform
        // explains.
        Transform2D transform = this.GetBrushTransform(brush);
        this.ApplyBrush(brush);
        this.stateBuilder.RunWithMatrix(transform, new IStartHandler(state.Fill));
    }
    public void BeginStroke(PenStyle2 pen)
    {
        this.penStyleApplier.Apply(pen);
        this.stateBuilder.ClosePath();
    }
    public void SetTransform(Transform2D transform)
    {
        this.stateBuilder.SetMatrix(transform);
    }
    public void EndDrawing()
    {
        this.stateBuilder.Stroke();
        this.stateBuilder.SaveState();
    }
    public void ClosePath()
    {
        this.stateBuilder.EndContext();
    }
    private void ApplyFont(TextFont font)
    {
        this.stateBuilder.SetFillColorSpace(ColorFormatter.FormatFont(font));
    }
    private void ApplyBrush(BrushBase brush)
    {
        this.stateBuilder.SetFontSize(this.brushConverter.ConvertBrush(brush));
    }
    private Transform2D GetBrushTransform(BrushBase brush)
    {
        // Hatch brushes always get a fresh identity transform. Otherwise the result is null unless
        // there is a current matrix and a wrapped brush with its own transform. In that case the
        // result is a clone of the current matrix multiplied by the brush transform, so Multiply
        // works on the clone and not on the builder's matrix.
        if (brush.GetBrushType() == DrBrushType.Hatch) return new Transform2D();
        WrappedBrushBase wrappedBrush = brush as WrappedBrushBase;
        if (this.stateBuilder.GetMatrix() == null || wrappedBrush == null || wrappedBrush.GetTransform() == null)
        {
            return null;
        }
        Transform2D transform = this.stateBuilder.GetMatrix().Clone();
        transform.Multiply(wrappedBrush.GetTransform());
        return transform;
    }
    private void DrawFilledText(string text, GarmenixGlyphs glyphs)
    {
        // The fill pass runs only when the normalizer reports an outline. It uses the glyphs'
        // brush and draws at the glyph origin.
        if (!GlyphTextNormalizer.HasOutline(glyphs))
        {
            return;
        }
        this.ApplyBrush(glyphs.dpqx());
        this.stateBuilder.ShowText(text, glyphs.dprf().X, glyphs.dprf().Y);
    }
    private void DrawOutlinedText(string text, GarmenixGlyphs glyphs)
    {
        // The outline pass runs only when the normalizer reports a valid advance. It uses the
        // glyphs' pen.
        if (!GlyphTextNormalizer.HasValidAdvance(glyphs))
        {
            return;
        }
        this.penStyleApplier.Apply(glyphs.dpra());
        this.stateBuilder.ShowTextAt(text, glyphs.dprf().X, glyphs.dprf().Y);
    }
    private bool IsFlipped(SizeF size)
    {
        // A flip needs both a current matrix with negative ScaleY and a negative target height.
        // For example, ScaleY -1 with height -50 gives true, and the image is then drawn with
        // height 50.
        return this.stateBuilder.GetMatrix() != null && this.stateBuilder.GetMatrix().ScaleY < 0f && size.Height < 0f;
    }
    private void DrawImage(byte[] data, PointF location, SizeF imageSize, SizeF targetSize, bool flipped)
    {
        // Byte input is wrapped in a MemoryStream so that both overloads share one drawing path.
        this.DrawImage(new MemoryStream(data), location, imageSize, targetSize, flipped);
    }
    private void DrawImage(Stream stream, PointF location, SizeF imageSize, SizeF targetSize, bool flipped)
    {
        // When flipped, the height is made positive and AddRectangle(1, -1) is called before the
        // draw and again after it, so the call brackets the draw.
        if (flipped)
        {
            targetSize.Height *= -1f;
            this.stateBuilder.AddRectangle(1f, -1f);
        }
        // The whole source image, from 0,0 at its pixel size, is mapped onto the target rectangle
        // at the given location.
        this.stateBuilder.DrawImage(this.streamRegistry.OpenStream(stream), 0f, 0f, imageSize.Width, imageSize.Height, location.X, location.Y, targetSize.Width, targetSize.Height);
        if (flipped)
        {
            this.stateBuilder.AddRectangle(1f, -1f);
        }
    }
    /// <summary>
    /// Holds the pipeline and the converted fill rule for the deferred Fill callback.
    /// </summary>
    private sealed class FillRenderState
    {
        public GraphicsRenderPipeline renderer;
        public PathFillMode fillMode;
        public FillRenderState()
        {
        }
        internal void Fill()
        {
            this.renderer.stateBuilder.SetPattern(this.fillMode);
        }
    }
}
