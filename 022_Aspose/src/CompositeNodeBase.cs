using System.Drawing;
using Aspose.Rendering;

/// <summary>
/// SVG Composite node.
/// </summary>
internal abstract class CompositeNodeBase : GarmenixCompositeNode, ClipSource
{
    #region Fields

    /// <summary>
    /// Node transform.
    /// </summary>
    protected AffineMatrix2 transform;

    /// <summary>
    /// Clipping path.
    /// </summary>
    protected GarmenixPath clipPath;

    /// <summary>
    /// BlendMode.
    /// </summary>
    protected GarmenixBlendMode blendMode = GarmenixBlendMode.Normal;

    /// <summary>
    /// Opacity.
    /// </summary>
    protected float opacity = 1f;

    private Bitmap bitmap;
    #endregion

    protected CompositeNodeBase()
    {
    }

    #region Properties

    /// <summary>
    /// Gets node transformation matrix.
    /// </summary>
    public AffineMatrix2 GetTransform() => transform;

    /// <summary>
    /// Sets node transformation matrix.
    /// </summary>
    public void SetTransform(AffineMatrix2 value)
    {
        transform = value;
    }

    /// <summary>
    /// Gets clipping path.
    /// </summary>
    public virtual GarmenixPath GetClipPath() => clipPath;

    /// <summary>
    /// Sets clipping path.
    /// </summary>
    public virtual void SetClipPath(GarmenixPath value)
    {
        clipPath = value;
    }

    /// <summary>
    /// Gets blend mode.
    /// </summary>
    public GarmenixBlendMode GetBlendMode() => blendMode;

    /// <summary>
    /// Sets blend mode.
    /// </summary>
    public void SetBlendMode(GarmenixBlendMode value)
    {
        blendMode = value;
    }

    /// <summary>
    /// Gets node opacity.
    /// </summary>
    public float GetOpacity() => opacity;

    /// <summary>
    /// Sets node opacity.
    /// </summary>
    public void SetOpacity(float value)
    {
        opacity = value;
    }

    /// <summary>
    /// Gets node's rasterized content.
    /// </summary>
    public Bitmap GetBitmap() => bitmap;

    /// <summary>
    /// Sets node's rasterized content.
    /// </summary>
    public void SetBitmap(Bitmap value)
    {
        bitmap = value;
    }
    #endregion

    #region Transformation

    /// <summary>
    /// Passes the points to the base implementation with the node transform combined into the matrix.
    /// </summary>
    /// <param name="ref_old"></param>
    /// <param name="ref_new"></param>
    /// <param name="transformatrix">Additional transformation matrix.</param>
    public override void jpx(ref PointF ref_old, ref PointF ref_new, AffineMatrix2 transformatrix)
    {
        AffineMatrix2 matr;
        // When both matrices exist, a copy of the given matrix is combined with the node
        // transform, so neither the caller's matrix nor the node's stored transform is changed.
        if (transformatrix != null && this.GetTransform() != null)
        {
            matr = transformatrix.avdt();
            matr.avdw(this.GetTransform());
        }
        else
        {
            // When only one of them exists that one is used as is; when neither does, null is
            // passed on.
            matr = transformatrix ?? this.GetTransform();
        }
        base.jpx(ref ref_old, ref ref_new, matr);
    }

    /// <summary>
    /// Prepends translation.
    /// </summary>
    public void Translate(float dx, float dy) => this.Translate(dx, dy, System.Drawing.Drawing2D.MatrixOrder.Prepend);

    /// <summary>
    /// Applies translation in the given order.
    /// </summary>
    public void Translate(float dx, float dy, System.Drawing.Drawing2D.MatrixOrder order)
    {
        AffineMatrix2 matrix = new AffineMatrix2();
        matrix.alrz(dx, dy);
        // Append instead applies the step after the current transform, in the parent's
        // coordinates, so the same call can move the node differently.
        this.ApplyTransform(matrix, order);
    }

    /// <summary>
    /// Prepends scaling.
    /// </summary>
    public void Scale(float dx, float dy) => this.Scale(dx, dy, System.Drawing.Drawing2D.MatrixOrder.Prepend);

    /// <summary>
    /// Applies scaling in the given order.
    /// </summary>
    public void Scale(float dx, float dy, System.Drawing.Drawing2D.MatrixOrder order)
    {
        AffineMatrix2 matrix = new AffineMatrix2();
        matrix.alry(dx, dy);
        this.ApplyTransform(matrix, order);
    }

    /// <summary>
    /// Prepends rotation.
    /// </summary>
    public void Rotate(float angle) => this.Rotate(angle, System.Drawing.Drawing2D.MatrixOrder.Prepend);

    /// <summary>
    /// Applies rotation in the given order.
    /// </summary>
    public void Rotate(float angle, System.Drawing.Drawing2D.MatrixOrder order)
    {
        AffineMatrix2 matrix = new AffineMatrix2();
        // The angle goes to the single-argument alry overload, unlike Scale, which uses the
        // two-argument one.
        matrix.alry(angle);
        this.ApplyTransform(matrix, order);
    }

    /// <summary>
    /// Prepends transformation.
    /// </summary>
    public void ApplyTransform(AffineMatrix2 matrix) => this.ApplyTransform(matrix, System.Drawing.Drawing2D.MatrixOrder.Prepend);

    /// <summary>
    /// Transforms node.
    /// </summary>
    public void ApplyTransform(AffineMatrix2 transformationMatrix, System.Drawing.Drawing2D.MatrixOrder matrixOrder)
    {
        // The change is sent as a visitor through jpx, not written to the transform field
        // directly, so the visitor decides which nodes it reaches.
        jpx(new TransformOperation(transformationMatrix, matrixOrder));
    }
    #endregion

    /// <summary>
    /// Holds the matrix and order for one ApplyTransform call; both are fixed at construction.
    /// </summary>
    private sealed class TransformOperation : GarmenixRenderVisitor
    {
        private readonly AffineMatrix2 transformationMatrix;

        private readonly System.Drawing.Drawing2D.MatrixOrder matrixOrder;

        public TransformOperation(AffineMatrix2 transformationMatrix, System.Drawing.Drawing2D.MatrixOrder matrixOrder)
        {
            this.transformationMatrix = transformationMatrix;
            this.matrixOrder = matrixOrder;
        }
    }
}
