/*
 * Describes a text-decoration-style property reader: a name, its CssProperty kind, no empty
 * values, and one static registry mapping five decoded keywords to standard property values, with
 * bvne as the default root.
 */
using System.Runtime.CompilerServices;

internal sealed class DecorationStyleRegistry : NamedValueReader
{
	private static Registry<ValueBase> lookup;

	static DecorationStyleRegistry()
	{
		// Built once in the static constructor and shared by every instance through GetLookup.
		lookup = new Registry<ValueBase>();
		lookup.ceqf(StringDecoder.DecodeString(312695672), ValueCatalog.StandardProperties.bvne);
		lookup.ceqf(StringDecoder.DecodeString(312695737), ValueCatalog.StandardProperties.bvnf);
		lookup.ceqf(StringDecoder.DecodeString(312695716), ValueCatalog.StandardProperties.bvnc);
		lookup.ceqf(StringDecoder.DecodeString(312695699), ValueCatalog.StandardProperties.bvnd);
		lookup.ceqf(StringDecoder.DecodeString(312699992), ValueCatalog.StandardProperties.bvqf);
	}

	[SpecialName]
	public override string GetName()
	{
		return StringDecoder.DecodeString(312676845);
	}

	[SpecialName]
	public override CssProperty GetKind()
	{
		return CssProperty.TextDecorationStyle;
	}

	[SpecialName]
	public override bool IsEmptyAllowed()
	{
		return false;
	}

	public override ValueBase CreateRoot()
	{
		// The default is the same value registered under the first keyword.
		return ValueCatalog.StandardProperties.bvne;
	}

	public override Registry<ValueBase> GetLookup()
	{
		return lookup;
	}
}
