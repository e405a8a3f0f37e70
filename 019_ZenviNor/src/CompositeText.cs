/*
 * Builds a name for a four-operand composite expression by joining each operand's built name
 * between looked-up strings; setting a name always throws.
 */
using System.Runtime.CompilerServices;

internal sealed class CompositeText : CompositeExpression
{
	[SpecialName]
	public override string BuildName()
	{
		// The same lookup key separates each pair of operands.
		return ResourceStrings2.GetString(-923512071) + FirstOperand.BuildName() + ResourceStrings2.GetString(-923333588) + SecondOperand.BuildName() + ResourceStrings2.GetString(-923333588) + ThirdOperand.BuildName() + ResourceStrings2.GetString(-923333588) + FourthOperand.BuildName() + ResourceStrings2.GetString(-923333629);
	}

	[SpecialName]
	public override void SetName(string value)
	{
		// Every assignment fails with code 15.
		throw new CodedException(15);
	}
}
