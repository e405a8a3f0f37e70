/*
 * A shared command that trims first at odd indices and, for a list, moves the stack position
 * forward by half the list's count, rounded down.
 */
using ZenbeMex.Fields;
using System.Collections.Generic;

internal sealed class OddPositionAdvancer : CommandBase2
{
    protected override bool ShouldTrimFirst(int index)
    {
        return index % 2 == 1;
    }

    public static readonly OddPositionAdvancer Instance = new OddPositionAdvancer();

    public override void ProcessList(EvalStack stack, IList<CoordinateValue> aspects)
    {
        stack.SetPosition(stack.GetPosition() + aspects.Count / 2);
    }
}
