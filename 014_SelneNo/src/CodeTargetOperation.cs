/*
 * Describes one CSS property reader: its decoded name, its kind, that an empty value is accepted,
 * and its default value. A static registry maps five decoded keywords to the standard target
 * values. The registry is filled once in the static constructor and returned to every instance by
 * GetLookup.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

internal sealed class CodeTargetOperation : AbstractValueReader
{
	private static readonly Registry<ValueBase> lookup;

	static CodeTargetOperation()
	{
		lookup = new Registry<ValueBase>();
		lookup.Register(StringDecoder.DecodeString(312700407), ValueCatalog.StandardProperties.Target1);
		lookup.Register(StringDecoder.DecodeString(312700297), ValueCatalog.StandardProperties.Target2);
		lookup.Register(StringDecoder.DecodeString(312700316), ValueCatalog.StandardProperties.Target3);
		lookup.Register(StringDecoder.DecodeString(312700305), ValueCatalog.StandardProperties.Target4);
		lookup.Register(StringDecoder.DecodeString(312700327), ValueCatalog.StandardProperties.Target5);
	}

	[SpecialName]
	public override string GetName()
	{
		return StringDecoder.DecodeString(312675916);
	}

	[SpecialName]
	public override CssProperty GetKind()
	{
		return CssProperty.TargetName;
	}

	[SpecialName]
	public override bool IsEmptyAllowed()
	{
		return true;
	}

	/// <summary>
	/// The default is the same value that is registered under the first keyword.
	/// </summary>
	public override ValueBase CreateRoot()
	{
		return ValueCatalog.StandardProperties.Target1;
	}

	public override Registry<ValueBase> GetLookup()
	{
		return lookup;
	}
}
