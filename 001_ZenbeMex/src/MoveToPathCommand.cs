/*
 * Moves the EvalStack's current path to the point (x, y) evaluated from the first two coordinates,
 * declaring two parameters; without a path it does nothing.
 */
using System.Collections.Generic;

internal sealed class MoveToPathCommand : CommandBase2
{
    public MoveToPathCommand()
    {
    }

    public static readonly MoveToPathCommand Instance = new MoveToPathCommand();

    public override void ApplyMoveTo(EvalStack dest, IList<CoordinateValue> points)
    {
        if (dest.GetPath() == null)
            return;

        double x1 = points[0].Evaluate();
        double y1 = points[1].Evaluate();
        dest.GetPath().MoveTo(x1, y1);
    }

    protected override int ParameterCount()
    {
        return 2;
    }
}
