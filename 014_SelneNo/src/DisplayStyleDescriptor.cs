/// <summary>
/// Describes CssProperty.Display for keyword parsing. Empty values are rejected, and GetLookup
/// exposes one static table pairing key strings from StringDecoder with shared
/// ValueCatalog.StandardProperties values. CreateRoot returns bvof, the value of the table's first
/// entry.
/// </summary>
internal sealed class DisplayStyleDescriptor : RecordValueReader
{
	private static Registry<ValueBase> lookup;

	/// <summary>
	/// Runs once before the type is first used, so every instance shares the table, which is filled
	/// by sixteen ceqf calls. The last entry uses the same key and value as the first entry in
	/// OutlineStyleDescriptor's table.
	/// </summary>
	static DisplayStyleDescriptor()
	{
		lookup = new Registry<ValueBase>();
		lookup.ceqf(StringDecoder.DecodeString(312695884), ValueCatalog.StandardProperties.bvof);
		lookup.ceqf(StringDecoder.DecodeString(312695873), ValueCatalog.StandardProperties.bvog);
		lookup.ceqf(StringDecoder.DecodeString(312695893), ValueCatalog.StandardProperties.bvoh);
		lookup.ceqf(StringDecoder.DecodeString(312695920), ValueCatalog.StandardProperties.bvoi);
		lookup.ceqf(StringDecoder.DecodeString(312695909), ValueCatalog.StandardProperties.bvoj);
		lookup.ceqf(StringDecoder.DecodeString(312695831), ValueCatalog.StandardProperties.bvok);
		lookup.ceqf(StringDecoder.DecodeString(312695851), ValueCatalog.StandardProperties.bvol);
		lookup.ceqf(StringDecoder.DecodeString(312695862), ValueCatalog.StandardProperties.bvom);
		lookup.ceqf(StringDecoder.DecodeString(312696768), ValueCatalog.StandardProperties.bvon);
		lookup.ceqf(StringDecoder.DecodeString(312696809), ValueCatalog.StandardProperties.bvoo);
		lookup.ceqf(StringDecoder.DecodeString(312696718), ValueCatalog.StandardProperties.bvop);
		lookup.ceqf(StringDecoder.DecodeString(312696734), ValueCatalog.StandardProperties.bvoq);
		lookup.ceqf(StringDecoder.DecodeString(312696743), ValueCatalog.StandardProperties.bvor);
		lookup.ceqf(StringDecoder.DecodeString(312696754), ValueCatalog.StandardProperties.bvos);
		lookup.ceqf(StringDecoder.DecodeString(312696643), ValueCatalog.StandardProperties.bvot);
		lookup.ceqf(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.bvjh);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return StringDecoder.DecodeString(312702346);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetKind()
	{
		return CssProperty.Display;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override bool IsEmptyAllowed()
	{
		return false;
	}

	public override ValueBase CreateRoot()
	{
		return ValueCatalog.StandardProperties.bvof;
	}

	public override Registry<ValueBase> GetLookup()
	{
		return lookup;
	}
}
