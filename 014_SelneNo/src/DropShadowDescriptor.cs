/*
 * Describes a property of kind TargetPosition that does not allow an empty value. Its default is
 * bvkz, and it accepts four names, each mapped to a standard value in a registry shared by every
 * instance.
 */
using SelneNo;

internal sealed class DropShadowDescriptor : NamedValueReader
{
	private static Registry<ValueBase> lookup;

	/// <summary>
	/// Runs once for the type. GetLookup returns this same registry every time, so any change made
	/// to it is seen by all callers.
	/// </summary>
	static DropShadowDescriptor()
	{
		lookup = new Registry<ValueBase>();
		lookup.ceqf(StringDecoder.DecodeString(312696448), ValueCatalog.StandardProperties.bvkz);
		lookup.ceqf(StringDecoder.DecodeString(312700226), ValueCatalog.StandardProperties.bvjs);
		lookup.ceqf(StringDecoder.DecodeString(312700247), ValueCatalog.StandardProperties.bvwa);
		lookup.ceqf(StringDecoder.DecodeString(312700267), ValueCatalog.StandardProperties.bvwb);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return StringDecoder.DecodeString(312675947);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetKind()
	{
		return CssProperty.TargetPosition;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsEmptyAllowed()
	{
		return false;
	}

	public override ValueBase CreateRoot()
	{
		// The default is the same value that the first name registered above maps to.
		return ValueCatalog.StandardProperties.bvkz;
	}

	public override Registry<ValueBase> GetLookup()
	{
		return lookup;
	}
}
