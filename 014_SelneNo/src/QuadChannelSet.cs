/// <summary>
/// Holds four CssLength components from a style value and is built only through Create, since the
/// constructor is private. The auad value sets all four to auto. Any other value must be a
/// QuadArgumentNode, whose four quadruple items each become one component.
/// </summary>
internal sealed class QuadChannelSet : StyleValueBase
{
	private CssLength componentA;

	private CssLength componentB;

	private CssLength componentC;

	private CssLength componentD;

	private QuadChannelSet(ValueCodeBase value)
		: base(value)
	{
		if (value == CssValues.CssValueSet.auad)
		{
			componentA = CssLength.Auto();
			componentB = CssLength.Auto();
			componentC = CssLength.Auto();
			componentD = CssLength.Auto();
			return;
		}
		// The cast throws InvalidCastException if the value is not a QuadArgumentNode.
		Quadruple quadruple = ((QuadArgumentNode)GetValue()).CreateValue();
		componentA = CssLength.Create((ValueCodeBase)quadruple.GetFirst());
		componentB = CssLength.Create((ValueCodeBase)quadruple.GetSecond());
		componentC = CssLength.Create((ValueCodeBase)quadruple.GetThird());
		componentD = CssLength.Create((ValueCodeBase)quadruple.GetFourth());
	}

	internal static QuadChannelSet Create(ValueCodeBase value)
	{
		return new QuadChannelSet(value);
	}

	public CssLength GetComponentA()
	{
		return componentA;
	}

	public CssLength GetComponentB()
	{
		return componentB;
	}

	public CssLength GetComponentC()
	{
		return componentC;
	}

	public CssLength GetComponentD()
	{
		return componentD;
	}
}
