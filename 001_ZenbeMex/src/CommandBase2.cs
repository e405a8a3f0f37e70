/*
 * Checks the operand list on the stack before ProcessList runs. A pending width flag may drop the
 * first operand, and too few operands clear the stack instead of being processed.
 */
using System.Collections.Generic;

internal abstract class CommandBase2 : ListVisitorBase
{
    protected CommandBase2()
    {
    }

    public override void Process(EvalStack stack)
    {
        IList<CoordinateValue> operands = stack.GetOperands();
        if (stack.HasPendingWidth())
        {
            // With a minimum of 2, three operands lose the first one, while two operands keep it.
            if (ShouldTrimFirst(operands.Count))
            {
                operands.RemoveAt(0);
            }
            stack.SetPendingWidth(false);
        }

        if (operands.Count < GetMinimumCount())
        {
            stack.ClearOperands();
            return;
        }

        ProcessList(stack, operands);
    }

    protected virtual bool ShouldTrimFirst(int count)
    {
        return count > GetMinimumCount();
    }
}
