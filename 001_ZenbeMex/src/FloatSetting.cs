/// <summary>
/// Float parameter with a looked-up name whose applied value is the factory's default.
/// </summary>
internal sealed class FloatSetting : ParameterBase<float>
{
	internal FloatSetting()
	{
		SetName(StringTable2.Lookup(-2076933917));
	}

	protected override void ApplyValue(IBufferFactory factory)
	{
		SetValue(factory.CreateDefault());
	}
}
