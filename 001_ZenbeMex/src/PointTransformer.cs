/// <summary>
/// Transforms a point tensor with the supplied vector math.
/// </summary>
internal sealed class PointTransformer : IVectorTransform2
{
	#region Constructors

	/// <summary>
	/// Creates an instance of the <see cref="PointTransformer"/> object.
	/// </summary>
	public PointTransformer() 
	{ 
	}

	#endregion

    #region Methods

    /// <summary>
    /// Returns the translated tensor.
    /// </summary>
    /// <param name="tensor">The tensor to transform.</param>
    /// <param name="math">The vector math that performs the translation.</param>
    public Tensor<float> Transform(Tensor<float> tensor, IVectorMath math)
    {
        // Adds no logic of its own; the result is whatever math.Translate returns for this tensor.
        return math.Translate(tensor);
    }

    #endregion
}
