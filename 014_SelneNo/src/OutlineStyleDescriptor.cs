/// <summary>
/// Describes CssProperty.OutlineStyle and rejects empty values. GetLookup returns a static
/// ten-entry table, filled once by the static constructor, that pairs StringDecoder keys with
/// shared ValueCatalog.StandardProperties values. CreateRoot returns bvjh, the value of the first
/// entry, which reuses the key and value of DisplayStyleDescriptor's last entry.
/// </summary>
internal sealed class OutlineStyleDescriptor : NamedValueReader
{
	private static Registry<ValueBase> lookup;

	static OutlineStyleDescriptor()
	{
		lookup = new Registry<ValueBase>();
		lookup.ceqf(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.bvjh);
		lookup.ceqf(StringDecoder.DecodeString(312694801), ValueCatalog.StandardProperties.bvnb);
		lookup.ceqf(StringDecoder.DecodeString(312695716), ValueCatalog.StandardProperties.bvnc);
		lookup.ceqf(StringDecoder.DecodeString(312695699), ValueCatalog.StandardProperties.bvnd);
		lookup.ceqf(StringDecoder.DecodeString(312695672), ValueCatalog.StandardProperties.bvne);
		lookup.ceqf(StringDecoder.DecodeString(312695737), ValueCatalog.StandardProperties.bvnf);
		lookup.ceqf(StringDecoder.DecodeString(312695626), ValueCatalog.StandardProperties.bvng);
		lookup.ceqf(StringDecoder.DecodeString(312695652), ValueCatalog.StandardProperties.bvnh);
		lookup.ceqf(StringDecoder.DecodeString(312695647), ValueCatalog.StandardProperties.bvni);
		lookup.ceqf(StringDecoder.DecodeString(312695635), ValueCatalog.StandardProperties.bvnj);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return StringDecoder.DecodeString(312702872);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetKind()
	{
		return CssProperty.OutlineStyle;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override bool IsEmptyAllowed()
	{
		return false;
	}

	public override ValueBase CreateRoot()
	{
		return ValueCatalog.StandardProperties.bvjh;
	}

	public override Registry<ValueBase> GetLookup()
	{
		return lookup;
	}
}
