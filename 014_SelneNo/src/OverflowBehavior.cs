internal sealed class OverflowBehavior : NamedValueReader
{
	private static Registry<ValueBase> lookup;

	/// <summary>
	/// Built once when the type is first used and shared by every instance.
	/// </summary>
	static OverflowBehavior()
	{
		lookup = new Registry<ValueBase>();
		lookup.ceqf(StringDecoder.DecodeString(312694815), ValueCatalog.StandardProperties.bvov);
		lookup.ceqf(StringDecoder.DecodeString(312694801), ValueCatalog.StandardProperties.bvnb);
		lookup.ceqf(StringDecoder.DecodeString(312695036), ValueCatalog.StandardProperties.bvje);
		lookup.ceqf(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.bvjg);
	}

	public override string GetName()
	{
		return StringDecoder.DecodeString(312676197);
	}

	public override CssProperty GetOverflowMode()
	{
		return CssProperty.OverflowX;
	}

	public override bool IsLocked()
	{
		return false;
	}

	/// <summary>
	/// The default is the same value as the first entry registered in the lookup.
	/// </summary>
	public override ValueBase GetDefaultColor()
	{
		return ValueCatalog.StandardProperties.bvov;
	}

	public override Registry<ValueBase> GetLookup()
	{
		return lookup;
	}
}
