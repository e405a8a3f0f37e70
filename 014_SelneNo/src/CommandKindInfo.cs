/// <summary>
/// Describes the link target property and its values.
/// </summary>
internal sealed class CommandKindInfo : NamedValueReader
{
	/// <summary>
	/// Represents the value lookup.
	/// </summary>
	private static Registry<ValueBase> lookup;

	static CommandKindInfo()
	{
		lookup = new Registry<ValueBase>();
		lookup.Add(StringDecoder.DecodeString(312700347), ValueCatalog.StandardProperties.Window);
		lookup.Add(StringDecoder.DecodeString(312700236), ValueCatalog.StandardProperties.Tab);
		lookup.Add(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.None);
	}

	/// <inheritdoc />
	public override string GetName()
	{
		return StringDecoder.DecodeString(312675930);
	}

	/// <inheritdoc />
	public override CssProperty GetKind()
	{
		return CssProperty.TargetNew;
	}

	/// <inheritdoc />
	public override bool IsEmptyAllowed()
	{
		return false;
	}

	/// <inheritdoc />
	public override ValueBase CreateRoot()
	{
		return ValueCatalog.StandardProperties.Window;
	}

	/// <inheritdoc />
	public override Registry<ValueBase> GetLookup()
	{
		return lookup;
	}
}
