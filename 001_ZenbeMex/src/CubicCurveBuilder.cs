/*
 * Builds a cubic Bezier path from the last four numbers in the argument list. When fewer than four
 * are given, it finishes the state without emitting a path.
 */
using System.Collections.Generic;

internal sealed class CubicCurveBuilder : ListCapacityTrimmer
{
	public CubicCurveBuilder()
	{
	}

	public static readonly CubicCurveBuilder Instance = new CubicCurveBuilder();

	public override void BuildPath(DecodeState state, IList<BigNumber> args)
	{
		if (args.Count < 4)
		{
			state.Finish();
			return;
		}

		BezierPath path = new BezierPath();
		// Only the last four arguments are used, so with six arguments, indices 2 to 5 are taken.
		path.AppendPoint(args[args.Count - 4].AsDouble());
		path.AppendControlPoint(args[args.Count - 3].AsDouble());
		path.AppendControlPoint(args[args.Count - 2].AsDouble());
		path.AppendPoint(args[args.Count - 1].AsDouble());
		path.SetFlatness(0d);
		state.EmitAndFinish(path);
	}

	protected override bool ExceedsLimit(int count)
	{
		// Only counts 1 and 5 are reported as exceeding the limit.
		return count == 1 || count == 5;
	}
}
