/*
 * Describes the VoiceDuration property, which is not inherited, takes its name from the string
 * table and defaults to CssValueSet.auad. Its static table holds one name mapped to that same
 * default value, and every instance returns that table.
 */
using System.Windows.Forms;

internal sealed class VoiceDurationMetadata : LookupResolverBase
{
	private static NamedDictionary<ValueCodeBase> values;

	static VoiceDurationMetadata()
	{
		VoiceDurationMetadata.values = new NamedDictionary<ValueCodeBase>();
		VoiceDurationMetadata.values.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.auad);
	}

	public VoiceDurationMetadata()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return StringTable.GetString(1522945030);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty2 GetBreakKind()
	{
		return CssProperty2.VoiceDuration;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsInherited()
	{
		return false;
	}

	public override ValueCodeBase GetDefaultValue()
	{
		return CssValues.CssValueSet.auad;
	}

	/// <summary>
	/// The table is static, so every instance returns the same object.
	/// </summary>
	public override NamedDictionary<ValueCodeBase> GetTable()
	{
		return VoiceDurationMetadata.values;
	}
}
