/// <summary>
/// Describes the VoiceBalance property, which is indexed, takes its name from the string table and
/// defaults to CssValueSet.auak. The static constructor builds its table once, mapping five
/// string-table names to value codes, and GetEntries returns that same table object to every
/// instance.
/// </summary>
internal sealed class VoiceBalanceMetadata : TokenResolver
{
	private static NamedDictionary<ValueCodeBase> values;

	static VoiceBalanceMetadata()
	{
		VoiceBalanceMetadata.values = new NamedDictionary<ValueCodeBase>();
		// Setting a name a second time would replace its value, so each name must stay distinct
		// for all five codes to be reachable.
		VoiceBalanceMetadata.values.Set(StringTable.GetString(1522928303), CssValues.CssValueSet.auai);
		VoiceBalanceMetadata.values.Set(StringTable.GetString(1522928372), CssValues.CssValueSet.auak);
		VoiceBalanceMetadata.values.Set(StringTable.GetString(1522928272), CssValues.CssValueSet.auam);
		VoiceBalanceMetadata.values.Set(StringTable.GetString(1522926761), CssValues.CssValueSet.auaq);
		VoiceBalanceMetadata.values.Set(StringTable.GetString(1522926745), CssValues.CssValueSet.auar);
	}

	public VoiceBalanceMetadata()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetKeyName()
	{
		return StringTable.GetString(1522945066);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty2 GetPropertyKind()
	{
		return CssProperty2.VoiceBalance;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsIndexed()
	{
		return true;
	}

	public override ValueCodeBase GetDefaultValue()
	{
		// The default is also the value stored under the second name in the table.
		return CssValues.CssValueSet.auak;
	}

	public override NamedDictionary<ValueCodeBase> GetEntries()
	{
		return VoiceBalanceMetadata.values;
	}
}
