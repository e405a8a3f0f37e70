/*
 * Parses the PlayDuring property. Four keywords map to catalog values, the root default is a
 * one-item OptionList, and an expression collects a value from each linked context into an
 * OptionList. Empty values are not allowed.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
internal sealed class PlayDuringTokenRule : RecordValueReader
{
	private static Registry<ValueBase> lookup;

	[SpecialName]
	public override string GetName()
	{
		return StringDecoder.DecodeString(312702641);
	}

	[SpecialName]
	public override CssProperty GetKind()
	{
		return CssProperty.PlayDuring;
	}

	[SpecialName]
	public override bool IsEmptyAllowed()
	{
		return false;
	}

	/// <summary>
	/// The lookup is filled once per type, and every instance shares it.
	/// </summary>
	static PlayDuringTokenRule()
	{
		lookup = new Registry<ValueBase>();
		lookup.ceqf(StringDecoder.DecodeString(312699062), ValueCatalog.StandardProperties.bvmn);
		lookup.ceqf(StringDecoder.DecodeString(312695798), ValueCatalog.StandardProperties.bvkd);
		lookup.ceqf(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.bvjg);
		lookup.ceqf(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.bvjh);
	}

	public override ValueBase CreateRoot()
	{
		return new OptionList(new ValueBase[] { ValueCatalog.StandardProperties.bvjg });
	}

	public override Registry<ValueBase> GetLookup()
	{
		return lookup;
	}

	/// <summary>
	/// The loop parses the given context before checking it, so at least one value is always added;
	/// for example, three linked contexts give a three-item list.
	/// </summary>
	public override ValueBase CreateExpression(Context2 context, ParseContext parseContext)
	{
		List<ValueBase> list = new List<ValueBase>();
		do
		{
			list.Add(base.CreateExpression(context, parseContext));
			context = context.__n3e50055970a61cd72dff2346();
		}
		while (context != null);
		return new OptionList((IList<ValueBase>)list);
	}
}
