using Aspose.PSD;
using Aspose.PSD.Effects;
using Aspose.PSD.Extensions;

/// <summary>
///     Represents an effect changing shape of the layer using some geometric transformation.
/// </summary>
internal sealed class TransformFilter : LayerHandlerBase
{
    /// <summary>
    ///     Transformation matrix to use in the transformation.
    /// </summary>
    private Matrix matrix;

    /// <summary>
    ///     Type of the transformation applied to the layer.
    /// </summary>
    private TransformEffectType transformType;

    /// <summary>
    ///     Value indicating how new matrix should be appended to the existing.
    /// </summary>
    private MatrixOrder matrixOrder;

    /// <summary>
    ///     Initializes a new instance of the <see cref="TransformFilter" /> class.
    /// </summary>
    public TransformFilter() : base()
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="TransformFilter" /> class.
    /// </summary>
    /// <param name="source">
    ///     Filter to copy the transformation from.
    /// </param>
    public TransformFilter(TransformFilter source) : base()
    {
        // The matrix is copied so the two filters never share one instance.
        this.SetTransform(new Matrix(source.GetTransform()));
        this.SetEffectType(source.GetEffectType());
        // The order is copied from the source as well.
        this.SetMatrixOrder(source.GetMatrixOrder());
    }

    /// <summary>
    ///     Gets transformation matrix.
    /// </summary>
    /// <returns>
    ///     Transformation matrix.
    /// </returns>
    public Matrix GetTransform()
    {
        return this.matrix;
    }

    /// <summary>
    ///     Sets transformation matrix.
    /// </summary>
    /// <param name="value">
    ///     Transformation matrix.
    /// </param>
    public void SetTransform(Matrix value)
    {
        this.matrix = value;
    }

    /// <summary>
    ///     Gets type of the transformation applied to the layer.
    /// </summary>
    /// <returns>
    ///     Type of the transformation.
    /// </returns>
    public TransformEffectType GetEffectType()
    {
        return this.transformType;
    }

    /// <summary>
    ///     Sets type of the transformation applied to the layer.
    /// </summary>
    /// <param name="value">
    ///     Type of the transformation.
    /// </param>
    public void SetEffectType(TransformEffectType value)
    {
        this.transformType = value;
    }

    /// <summary>
    ///     Gets value indicating how new matrix should be appended to the existing.
    /// </summary>
    /// <returns>
    ///     Order of the matrix multiplication.
    /// </returns>
    public MatrixOrder GetMatrixOrder()
    {
        return this.matrixOrder;
    }

    /// <summary>
    ///     Sets value indicating how new matrix should be appended to the existing.
    /// </summary>
    /// <param name="value">
    ///     Order of the matrix multiplication.
    /// </param>
    public void SetMatrixOrder(MatrixOrder value)
    {
        this.matrixOrder = value;
    }

    protected override void RenderCore(
        RasterImage img,
        System.Drawing.Bitmap bmp,
        System.Drawing.Graphics gr)
    {
        // The graphics object keeps a copy of the converted matrix, so it is disposed here.
        var gdiMatrix = this.GetTransform().ToGdiMatrix();

        switch (this.GetEffectType())
        {
            case TransformEffectType.Prepend:
                // The current transform is disposed before being replaced by the layer matrix.
                gr.Transform.Dispose();
                gr.Transform = gdiMatrix;
                break;

            default:
                // The local enum is cast directly, so its values must match the GDI+ MatrixOrder
                // values.
                gr.MultiplyTransform(gdiMatrix, (System.Drawing.Drawing2D.MatrixOrder)this.GetMatrixOrder());
                break;
        }
        gdiMatrix?.Dispose();
    }

    /// <summary>
    /// Determines whether the specified TransformFilter is equal to the current object.
    /// </summary>
    /// <param name="other">
    /// The TransformFilter to compare with the current object.
    /// </param>
    /// <returns>
    /// Value indicating whether the specified TransformFilter is equal to the current object.
    /// </returns>
    protected bool IsEqualTo(TransformFilter other)
    {
        // Matrices are compared with Equals, so two matrices count as equal only as far as the
        // matrix type defines equality.
        return this.SettingsEquals(other) && Equals(this.GetTransform(), other.GetTransform()) && this.GetEffectType() == other.GetEffectType() && this.GetMatrixOrder() == other.GetMatrixOrder();
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="obj">
    /// Object to compare with the current object.
    /// </param>
    /// <returns>
    /// Value indicating whether the specified object is equal to the current object.
    /// </returns>
    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // Exact type match is required, so a derived type never equals a base instance.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.IsEqualTo((TransformFilter)obj);
    }

    /// <summary>
    /// Gets hash code of this instance.
    /// </summary>
    /// <returns>
    /// Hash code of this instance.
    /// </returns>
    public override int GetHashCode()
    {
        unchecked
        {
            int result = base.GetHashCode();
            // A null matrix hashes as 0; 397 is an odd prime that spreads the combined fields.
            result = (result * 397) ^ (this.GetTransform() != null ? this.GetTransform().GetHashCode() : 0);
            result = (result * 397) ^ (int)this.GetEffectType();
            result = (result * 397) ^ (int)this.GetMatrixOrder();
            return result;
        }
    }
}
