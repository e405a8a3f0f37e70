/*
 * Parses the WhiteSpace property. Five keywords map to catalog values and empty input is allowed.
 * The root default is the value also registered under the first keyword.
 */
using System.Runtime.CompilerServices;
internal sealed class WhitespaceTokenRule : NamedValueReader
{
	private static Registry<ValueBase> lookup;

	[SpecialName]
	public override string GetName()
	{
		return StringDecoder.DecodeString(312703283);
	}

	[SpecialName]
	public override CssProperty GetKind()
	{
		return CssProperty.WhiteSpace;
	}

	[SpecialName]
	public override bool IsEmptyAllowed()
	{
		return true;
	}

	/// <summary>
	/// The lookup is filled once per type, and every instance shares it.
	/// </summary>
	static WhitespaceTokenRule()
	{
		lookup = new Registry<ValueBase>();
		lookup.ceqf(StringDecoder.DecodeString(312695121), ValueCatalog.StandardProperties.bvji);
		lookup.ceqf(StringDecoder.DecodeString(312701265), ValueCatalog.StandardProperties.bvpw);
		lookup.ceqf(StringDecoder.DecodeString(312696338), ValueCatalog.StandardProperties.bvpx);
		lookup.ceqf(StringDecoder.DecodeString(312701287), ValueCatalog.StandardProperties.bvpy);
		lookup.ceqf(StringDecoder.DecodeString(312701302), ValueCatalog.StandardProperties.bvpz);
	}

	public override ValueBase CreateRoot()
	{
		return ValueCatalog.StandardProperties.bvji;
	}

	public override Registry<ValueBase> GetLookup()
	{
		return lookup;
	}

	public override ValueBase CreateExpression(Context2 context, ParseContext parseContext)
	{
		ValueBase value = base.CreateExpression(context, parseContext);
		// The comparison is by reference: when the base parse yields the bvkw catalog value, the
		// root default is returned in its place, and any other result passes through.
		if ((object)value == ValueCatalog.StandardProperties.bvkw)
		{
			return CreateRoot();
		}
		return value;
	}
}
