/*
 * Lays out a shape's text by moving the current node's pen position. Each glyph run either goes to
 * the subclass's Apply or advances the last point by its measured size, scaled by the x and y
 * scale of the transform captured at construction. Reset runs the codec chosen by the context's
 * layout kind and then copies the last point into the previous point.
 */
using System.Collections.Generic;
using PointF = System.Drawing.PointF;
using SizeF = SelneNo.SizeF;

internal abstract class ShapeLayoutBase
{
    private static readonly Dictionary<int, TextRunLayout>
        layouts = new Dictionary<int, TextRunLayout>()
        {
            { -1, new LayerTraverser() },
            {  1, new ChildNodeWalker() },
            {  3, new NamedReferenceResolver() }
        };

    private string formattedText;

    protected readonly Transform2D matrix;
    private readonly LoadContext2 block;
    private readonly ContextReference context;

    private int currentIndex;

    protected ShapeLayoutBase(LoadContext2 block)
    {
        this.block = block;
        this.context = block.GetCurrentNode().TextSettings;
        this.matrix = GetContextServices().GetTransform();
    }

    public string GetFormattedText() => formattedText;

    /// <summary>
    /// Only the first non-null value is kept, after running through ApplyReplacements; later calls
    /// change nothing.
    /// </summary>
    protected void ResolveText(string value)
    {
        if (this.formattedText == null && value != null)
            this.formattedText = GetRenderer().ApplyReplacements(value);
    }

    public LoadContext2 GetContext() => this.block;

    public ContextReference GetContextServices() => this.context;

    protected GraphicsState GetRenderer() => GetContext().GetCurrentNode();

    protected int GetCurrentIndex() => this.currentIndex;

    private void SetCurrentIndex(int value) => this.currentIndex = value;

    public void Reset()
    {
        CodecRegistry.GetCodec(GetContextServices().GetLayoutKind()).Layout(this);

        GraphicsState anno = GetRenderer();

        anno.SetPreviousPoint(anno.GetLastPoint());
    }

    protected abstract void Apply(GlyphRunBounds result);

    public void Apply(int index, GlyphRunBounds result)
    {
        // The index is stored before dispatch so the abstract Apply overload can read it through
        // GetCurrentIndex.
        this.SetCurrentIndex(index);

        if (result is ExpressionBase)
        {
            this.Apply(result);
            return;
        }

        this.MoveAnchor(index, result);
    }

    protected virtual SizeF MeasureShape(int index, GlyphRunBounds result)
        => new SizeF(result.GetRight(), result.GetBottom());

    private void MoveAnchor(int k, GlyphRunBounds result)
    {
        GraphicsState labelValueAnnotation = GetRenderer();
        PointF labelAnchorPoint, currentPoint;

        labelAnchorPoint = (PointF)labelValueAnnotation.GetLastPoint().Value;
        currentPoint = (PointF)labelValueAnnotation.GetPreviousPoint().Value;

        // Each size component is multiplied by the AbsoluteValue of the matching matrix scale; a
        // 10×4 size with scales 2 and 0.5 moves the point by (20, 2) from the last point.
        SizeF rect = MeasureShape(k, result);

        Transform2D sideSizeCorrectionMatrix = matrix;
        float sideXDirection
            = AffineMatrixUtils.AbsoluteValue(AffineMatrixUtils.GetScaleX(sideSizeCorrectionMatrix));
        float sideYDirection
            = AffineMatrixUtils.AbsoluteValue(AffineMatrixUtils.GetScaleY(sideSizeCorrectionMatrix));

        labelValueAnnotation.MoveTo(
            labelAnchorPoint.X + rect.Width * sideXDirection,
            labelAnchorPoint.Y + rect.Height * sideYDirection);

        Transform2D currentLabelTransformation
            = labelValueAnnotation.GetLastTransform();

        // The previous point is set again only when it differs from the old anchor yet equals the
        // anchor mapped through the transform read after MoveTo.
        if (currentPoint != labelAnchorPoint
            && currentPoint == currentLabelTransformation.TransformPoint(
                labelAnchorPoint))
        {
            labelValueAnnotation.SetPreviousPoint(
                currentLabelTransformation.TransformPoint(
                    labelAnchorPoint));
        }
    }
}
