/// <summary>
/// ObjectValueReader whose registry, built once in the static constructor, maps six decoded keyword
/// strings to StandardProperties None, XWeak, Weak, Medium, Strong and XStrong, in that order.
/// CreateRoot returns None as the starting value, empty values are rejected, and GetKind reports
/// CssProperty.RestAfter. Every caller of GetRegistry receives the same shared registry instance.
/// </summary>
internal sealed class TiffFormatInfo : ObjectValueReader
{
	private static Registry<ValueBase> registry;

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return StringDecoder.DecodeString(312676157);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetKind()
	{
		return CssProperty.RestAfter;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsEmptyAllowed()
	{
		return false;
	}

	public override ValueBase CreateRoot()
	{
		return ValueCatalog.StandardProperties.None;
	}

	public override Registry<ValueBase> GetRegistry()
	{
		return registry;
	}

	static TiffFormatInfo()
	{
		registry = new Registry<ValueBase>();
		registry.Register(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.None);
		registry.Register(StringDecoder.DecodeString(312699591), ValueCatalog.StandardProperties.XWeak);
		registry.Register(StringDecoder.DecodeString(312699608), ValueCatalog.StandardProperties.Weak);
		registry.Register(StringDecoder.DecodeString(312694573), ValueCatalog.StandardProperties.Medium);
		registry.Register(StringDecoder.DecodeString(312699631), ValueCatalog.StandardProperties.Strong);
		registry.Register(StringDecoder.DecodeString(312699616), ValueCatalog.StandardProperties.XStrong);
	}
}
