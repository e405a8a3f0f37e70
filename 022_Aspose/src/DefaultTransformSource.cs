/// <summary>
/// Supplies a new default AffineMatrix2 from each CreateTransform call and passes the options on to
/// the base.
/// </summary>
internal sealed class DefaultTransformSource : IBrush
{
	public DefaultTransformSource(IBrush.TransformOptions options)
	    : base(options)
	{
	}

	protected override AffineMatrix2 CreateTransform()
	{
	    return new AffineMatrix2();
	}
}
