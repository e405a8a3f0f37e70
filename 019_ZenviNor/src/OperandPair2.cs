/// <summary>
/// Wraps a coded node list as two percentage operands, built once in the constructor and exposed
/// read-only. CreatePair is the only way to construct one.
/// </summary>
internal sealed class OperandPair2 : TypedWrapper
{
	private readonly PercentageValue firstOperand;

	private readonly PercentageValue secondOperand;

	private OperandPair2(CodedValue element)
		: base(element)
	{
		NodeList nodes = element as NodeList;
		// Any node count other than one reads the first two nodes. A single node becomes both
		// operands, which then share one instance.
		if (nodes.GetCount() != 1)
		{
			firstOperand = PercentageValue.Create(nodes[0]);
			secondOperand = PercentageValue.Create(nodes[1]);
		}
		else
		{
			PercentageValue operand = PercentageValue.Create(nodes[0]);
			secondOperand = operand;
			firstOperand = operand;
		}
	}

	internal static OperandPair2 CreatePair(CodedValue element)
	{
		return new OperandPair2(element);
	}

	public PercentageValue GetFirstOperand()
	{
		return firstOperand;
	}

	public PercentageValue GetSecondOperand()
	{
		return secondOperand;
	}
}
