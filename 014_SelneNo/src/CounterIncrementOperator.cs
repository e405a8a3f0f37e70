/// <summary>
/// Parses a counter-increment value from a chain of tokens into an OptionList of names and numbers.
/// Two cases exit early and return a shared keyword value instead of the list.
/// </summary>
internal sealed class CounterIncrementOperator : TypeNameReader
{
	/// <summary>
	/// Holds one decoded keyword mapped to the none value; a string token that matches it ends
	/// parsing as none.
	/// </summary>
	private static Registry<ValueBase> knownTypes;
	static CounterIncrementOperator()
	{
		CounterIncrementOperator.knownTypes = new Registry<ValueBase>();
		CounterIncrementOperator.knownTypes.Register(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.NoneValue);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override string Name()
	{
		return StringDecoder.DecodeString(312701470);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty Operation()
	{
		return CssProperty.CounterIncrement;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsOptional()
	{
		return false;
	}
	public override ValueBase DefaultValue()
	{
		return ValueCatalog.StandardProperties.NoneValue;
	}
	public override Registry<ValueBase> GetKnownTypes()
	{
		return CounterIncrementOperator.knownTypes;
	}
	public override ValueBase ReadValue(Context2 context, ParseContext parseContext)
	{
		OptionList list = new OptionList();
		// An empty chain never enters the loop, so the result is an empty list.
		for (; context != null; context = context.Next())
		{
			switch (context.GetTokenType())
			{
			case 12:
				return ValueCatalog.StandardProperties.InheritValue;
			case 35:
			{
				// A matching keyword returns none at once and drops any items already collected.
				if (this.GetKnownTypes().Find(context.GetStringValue()) != null)
				{
					return ValueCatalog.StandardProperties.NoneValue;
				}
				list.Add(TextToken.CreateAlternate(context.GetStringValue()));
				break;
			}
			case 13:
			{
				list.Add(new UnitValue(context.GetNumberValue(), 1));
				break;
			}
			default:
			{
				// Any other token type aborts the whole parse with an error.
				throw ErrorFactory.CreateShortError(context.GetTokenType());
			}
			}
		}
		return list;
	}
}
