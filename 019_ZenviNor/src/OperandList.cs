/*
 * Wraps a coded value as a list of CssLength operands. When IsTwo() is false, the Primitives2.fjst
 * value sets the direct flag and leaves the list empty, and any other value becomes one operand.
 * Otherwise each NodeList item is converted in order.
 */
using System.Collections.Generic;

internal sealed class OperandList : TypedWrapper
{
	private bool isDirect;

	private IList<CssLength> operands = new List<CssLength>();

	private OperandList(CodedValue source)
		: base(source)
	{
		if (!IsTwo())
		{
			if (StyleCatalog.Primitives2.fjst == source)
			{
				isDirect = true;
			}
			else
			{
				operands.Add(CssLength.FromAny(source));
			}
			return;
		}
		foreach (CodedValue item in source as NodeList)
		{
			operands.Add(CssLength.FromAny(item));
		}
	}

	internal static OperandList Create(CodedValue source)
	{
		return new OperandList(source);
	}

	public bool IsDirect()
	{
		return isDirect;
	}

	public IList<CssLength> Operands()
	{
		return operands;
	}
}
