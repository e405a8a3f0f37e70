/// <summary>
/// Registers a float indicator under a string-table key, prefixed by the transform's type name when
/// given one, whose calculator applies that transform.
/// </summary>
internal sealed class NamedValueProvider : IndicatorBase<float>
{
	private readonly IVectorTransform2 mTransform;

	internal NamedValueProvider()
	{
		SetKey(StringTable.cgza(1247128099));
	}

	internal NamedValueProvider(IVectorTransform2 transform)
	{
		mTransform = transform;
		SetKey(transform.GetType().Name + StringTable.cgza(1247128085));
	}

	protected override void ApplyOptions(IFilterPipeline pipeline)
	{
		SetCalculator(pipeline.Apply(mTransform));
	}
}
