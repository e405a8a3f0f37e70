/*
 * Walks a rendering node tree and multiplies its geometry by one factor, changing the nodes in
 * place. Scale stores the factor and calls Accept on the node. The Enter overrides then rescale
 * the points, rectangles, sizes, transforms, brushes, strokes and clips of each visited element.
 * Clips are themselves nodes, so they are walked with this same visitor. The factor lives in a
 * field that every helper reads, so it holds for the whole walk started by Scale. Fonts are
 * remembered in a table, and each one is resized at most once per visitor, and only when the
 * scaling flag is set.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Rendering;

internal sealed class ScalingVisitor : GarmenixRenderVisitor {
    private float factor;
    /// <summary>
    /// This flag only decides whether fonts are resized; all other geometry is scaled whatever its
    /// value.
    /// </summary>
    private bool scaling;
    /// <summary>
    /// Keys are the font objects themselves. The table is never cleared, so a font shared by many
    /// glyph runs, or met again in a later Scale call on this visitor, is handled only once.
    /// </summary>
    private readonly Hashtable scaledFonts = new Hashtable();
    #region Overrides of GarmenixRenderVisitor
    public ScalingVisitor() {
    }
    /// <summary>
    /// Visits GarmenixPage
    /// </summary>
    /// <param name="page">GarmenixPage</param>
    public override void EnterPage(GarmenixPage page) {
        // visiting page does not affect any properties of objects on Particular page
    }
    /// <summary>
    /// Visits aspPathFigure
    /// </summary>
    /// <param name="garmenixPathFigure">The aspPathFigure</param>
    public override void EnterPathFigure(GarmenixPathFigure garmenixPathFigure) {
        // visiting pathfigure does not affect any properties of objects on Particular page
    }
    /// <summary>
    /// Scales the node by the ratio of the new size to the old size
    /// </summary>
    /// <param name="node">The Node</param>
    /// <param name="oldSize">The old size</param>
    /// <param name="newSize">The new size</param>
    public void Scale(Aspose.Rendering.GarmenixNode node, UnitValue oldSize, UnitValue newSize) {
        // Both sizes are converted to int before the double division, so an old size of 100 and a
        // new size of 150 give a factor of 1.5. An old size that converts to 0 gives an infinite
        // or NaN factor.
        Scale(node, (double)(int)newSize / (double)(int)oldSize);
    }
    /// <summary>
    /// Scales the node by the factor
    /// </summary>
    /// <param name="node">The Node</param>
    /// <param name="factor">The Factor value</param>
    public void Scale(Aspose.Rendering.GarmenixNode node, double factor) {
        // The factor must be set before Accept because every Enter method reads it. It is narrowed
        // to float here.
        SetFactor((float)factor);
        node.Accept(this);
    }
    #region Overrides of GarmenixCanvas
    /// <summary>
    /// Visits Garmenix Canvas
    /// </summary>
    /// <param name="canvas">GarmenixCanvas</param>
    public override void EnterCanvas(GarmenixCanvas canvas) {
        if (canvas.GetRenderTransform() != null) {
            ScaleTransform(canvas.GetRenderTransform());
        }
        if (canvas.GetAlphaMask() != null) {
            // The mask is replaced by a scaled copy rather than changed in place.
            canvas.SetAlphaMask(Scale(canvas.GetAlphaMask()));
        }

        if (canvas.GetClip() != null) {
            // The clip is walked as a node of its own, so it is scaled by the same factor as the
            // canvas.
            canvas.GetClip().Accept(this);
        }
    }

    /// <summary>
    /// Position is scaled as well as size. With factor 2, a rectangle at (10,20) sized 30x40
    /// becomes (20,40) sized 60x80, so only the origin stays fixed.
    /// </summary>
    public RectangleF Scale(RectangleF rect) {
        return new RectangleF(
           rect.X * GetFactor(),
           rect.Y * GetFactor(),
           rect.Width * GetFactor(),
           rect.Height * GetFactor());
    }

    /// <summary>
    /// Visits GarmenixGlyphs
    /// </summary>
    /// <param name="garmenixGlyphs">The garmenixGlyphs</param>
    public override void EnterGlyphs(GarmenixGlyphs garmenixGlyphs) {
        if (garmenixGlyphs.GetClip() != null) {
            garmenixGlyphs.GetClip().Accept(this);
        }
        if (garmenixGlyphs.GetRenderTransform() != null) {
            ScaleTransform(garmenixGlyphs.GetRenderTransform());
        }
        if (garmenixGlyphs.GetFont() != null) {
            ScaleFont(garmenixGlyphs.GetFont());
        }

        // The size and the line advance are always scaled. The font, by contrast, is resized in
        // place only when scaling is on.
        garmenixGlyphs.SetSize(Scale(garmenixGlyphs.GetSize()));
        garmenixGlyphs.SetLineAdvance(Scale(garmenixGlyphs.GetLineAdvance()));
    }
    /// <summary>
    /// Visits GarmenixPath
    /// </summary>
    /// <param name="path">The GarmenixPath</param>
    public override void EnterPath(GarmenixPath path) {
        if (path.GetRenderTransform() != null) {
            ScaleTransform(path.GetRenderTransform());
        }

        if (path.GetFill() != null) {
            ScaleBrush(path.GetFill());
        }
        if (path.GetStroke() != null) {
            ScaleStroke(path.GetStroke());
        }

        if (path.GetClip() != null) {
            path.GetClip().Accept(this);
        }
    }

    /// <summary>
    /// Visits GarmenixPolyLineSegment
    /// </summary>
    /// <param name="polyLineSegment">PolyLineSegment</param>
    public override void EnterPolyLineSegment(GarmenixPolyLineSegment polyLineSegment) {
        // Points are read and written back by index, so the list itself is modified.
        for (int i = 0; i < polyLineSegment.GetPoints().Count; i++) {
            polyLineSegment.GetPoints()[i] = Scale(polyLineSegment.GetPoints()[i]);
        }
    }

    /// <summary>
    /// Visits a bezier segment
    /// </summary>
    /// <param name="segment">The bezier segment</param>
    public override void EnterBlock(BezierSegment2 segment) {
        // A new point set is filled from the scaled old points and then stored, so each of the
        // four points is scaled exactly once.
        BezierSegment3 newPoints = default(BezierSegment3);
        newPoints.SetControl1(Scale(segment.GetPoints().GetControl1()));
        newPoints.SetControl2(Scale(segment.GetPoints().GetControl2()));
        newPoints.SetEnd(Scale(segment.GetPoints().GetEnd()));
        newPoints.SetStart(Scale(segment.GetPoints().GetStart()));
        segment.SetPoints(newPoints);
    }

    /// <summary>
    /// Visits a raster node
    /// </summary>
    /// <param name="item">The raster node</param>
    public override void EnterItem(RasterNode item) {
        if (item.Mask() != null) {
            item.SetMask(Scale(item.Mask()));
        }
        item.SetBounds(Scale(item.GetBounds()));
        item.SetSize(Scale(item.Size()));
    }
    /// <summary>
    /// Visits GarmenixBookmark
    /// </summary>
    /// <param name="garmenixBookmark">GarmenixBookmark</param>
    public override void EnterBookmark(GarmenixBookmark garmenixBookmark) {
        garmenixBookmark.SetLocation(Scale(garmenixBookmark.GetLocation()));
    }
    /// <summary>
    /// Visits GarmenixOutlineItem
    /// </summary>
    /// <param name="garmenixOutlineItem">GarmenixOutlineItem</param>
    public override void EnterOutlineItem(GarmenixOutlineItem garmenixOutlineItem) {
        garmenixOutlineItem.SetOrigin(Scale(garmenixOutlineItem.Origin()));
    }
    /// <summary>
    /// Visits GarmenixTextField
    /// </summary>
    /// <param name="garmenixTextField">GarmenixTextField</param>
    public override void EnterTextField(GarmenixTextField garmenixTextField) {
        garmenixTextField.SetBoundingBox(Scale(garmenixTextField.GetBoundingBox()));
        garmenixTextField.SetSize(Scale(garmenixTextField.GetSize()));
    }
    /// <summary>
    /// Visits GarmenixCheckBox
    /// </summary>
    /// <param name="garmenixCheckBox">GarmenixCheckBox</param>
    public override void EnterCheckBox(GarmenixCheckBox garmenixCheckBox) {
        garmenixCheckBox.SetBoundingBox(Scale(garmenixCheckBox.GetBoundingBox()));
        // The size is multiplied by the factor directly, without going through a Scale overload.
        garmenixCheckBox.SetSize(garmenixCheckBox.Size() * GetFactor());
    }
    /// <summary>
    /// Visits GarmenixComboBox
    /// </summary>
    /// <param name="garmenixComboBox">GarmenixComboBox</param>
    public override void EnterComboBox(GarmenixComboBox garmenixComboBox) {
        garmenixComboBox.SetBoundingBox(Scale(garmenixComboBox.GetBoundingBox()));
    }
    /// <summary>
    /// Visits GarmenixGroup
    /// </summary>
    /// <param name="garmenixGroup">GarmenixGroup</param>
    public override bool EnterGroup(GarmenixGroup garmenixGroup) {
        // Groups carry no geometry of their own to scale here.
        return true;
    }
    #endregion
    #endregion
    #region Private properties

    private JumpLink Scale(JumpLink value) {
        // Only the link's bounds are scaled; its destination is kept as it is.
        return new JumpLink(Scale(value.GetBounds()), value.GetDestination());
    }
    private void ScaleTransform(AffineMatrix2 matrix) {
        // The factor is applied on the output side and its inverse on the input side. The matrix's
        // own scale and rotation therefore come out unchanged, while its translation is multiplied
        // by the factor. With factor 2, a shift of (5,0) becomes (10,0), and a plain 3x scale
        // stays 3x.
        matrix.Scale(GetFactor(), GetFactor(), MatrixOrder.Append);
        matrix.Scale((float)(1d / GetFactor()), (float)(1d / GetFactor()), MatrixOrder.Prepend);
    }
    private void ScaleFont(TextFontMetrics font) {
        if (scaledFonts.Contains(font)) {
            return;
        }
        // The font is recorded before the scaling check. A font seen while scaling is off is
        // therefore never resized later, even if scaling is turned on afterwards.
        scaledFonts.Add(font, font);
        if (scaling) {
            font.SetSize(font.GetSize() * GetFactor());
        }
    }
    private void ScaleBrush(BrushBase brush) {
        TextureBrushBase textureBrush = brush as TextureBrushBase;
        // Only texture brushes carry a transform to rescale; any other brush is left untouched.
        if (textureBrush == null) {
            return;
        }

        ScaleTransform(textureBrush.Brush());
        BrushKind brushType = brush.GetBrushType();
        // The reported brush type decides which extra geometry is rescaled. A linear gradient gets
        // its rectangle scaled. A path gradient gets a path set from its scaled bounds, and that
        // path is then walked with this visitor.
        switch (brushType) {
            case BrushKind.LinearGradient:
                GradientBrush linearGradientBrush = (GradientBrush)(object)brush;
                linearGradientBrush.SetRectangle(Scale(linearGradientBrush.GetRectangle()));
                break;
            case BrushKind.PathGradient:
                PathGradientBrush2 pathGradientBrush = (PathGradientBrush2)(object)brush;
                pathGradientBrush.SetPath(Scale(pathGradientBrush.GetPathBounds()));
                pathGradientBrush.GetPath().Accept(this);
                break;
        }
    }
    private void ScaleStroke(StrokeStyle stroke) {
        // The stroke width grows with the factor so that lines keep their thickness relative to
        // the scaled geometry.
        stroke.Width(stroke.Width() * GetFactor());
    }
    private PointF Scale(PointF value) {
        return new PointF(value.X * GetFactor(), value.Y * GetFactor());
    }

    private SizeF Scale(SizeF value) {
        return new SizeF(value.Width * GetFactor(), value.Height * GetFactor());
    }

    #endregion
    #region Public properties

    public bool IsScaling() {
        return scaling;
    }

    /// <summary>
    /// This affects only fonts that have not yet been recorded in the table.
    /// </summary>
    public void SetScaling(bool value) {
        scaling = value;
    }

    private float GetFactor() {
        return factor;
    }

    private void SetFactor(float value) {
        factor = value;
    }

    #endregion
}
