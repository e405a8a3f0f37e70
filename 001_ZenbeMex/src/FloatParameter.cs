/// <summary>
/// Float parameter that may wrap a vector transform; abmh hands the factory's wrapper of that
/// transform to ejis, so the parameterless form passes null to CreateWrapper.
/// </summary>
internal sealed class FloatParameter : ParameterBase<float>
{
private readonly IVectorTransform transform;
internal FloatParameter()
{
bkdk(StringTable2.Lookup(-2076932056));
}
internal FloatParameter(IVectorTransform source)
{
transform = source;
bkdk(source.GetType().Name + StringTable2.Lookup(-2076932014));
}
protected override void abmh(IBufferFactory factory)
{
ejis(factory.CreateWrapper(transform));
}
}
