/// <summary>
/// Describes how the RubyOverhang property's value is read: a static registry maps four decoded
/// keywords to the standard None, Start, End and Auto values, empty values are allowed and Auto is
/// the starting value.
/// </summary>
internal sealed class RubyFormat : NamedValueReader
{
	private static Registry<ValueBase> lookup;

	static RubyFormat()
	{
		// Filled once by the static constructor and shared by every instance through GetLookup.
		lookup = new Registry<ValueBase>();
		lookup.Add(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.None);
		lookup.Add(StringDecoder.DecodeString(312697388), ValueCatalog.StandardProperties.Start);
		lookup.Add(StringDecoder.DecodeString(312697376), ValueCatalog.StandardProperties.End);
		lookup.Add(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.Auto);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return StringDecoder.DecodeString(312676092);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetKind()
	{
		return CssProperty.RubyOverhang;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override bool IsEmptyAllowed()
	{
		return true;
	}

	public override ValueBase CreateRoot()
	{
		return ValueCatalog.StandardProperties.Auto;
	}

	public override Registry<ValueBase> GetLookup()
	{
		return lookup;
	}
}
