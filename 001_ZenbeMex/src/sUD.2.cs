/*
 * Handles a two-float line-to command: transforms the point, extends the last figure or starts
 * one, then records the point as current.
 */
using System;
using System.Drawing;
using System.Linq;

internal sealed class sUD : cUD
{
	public sUD(TUL context)
		: base(MUL.LineTo, context, 2)
	{
	}

	protected override void cUDiFd(ReadOnlySpan<float> parameters)
	{
		PointF pointF = new PointF(parameters[0], parameters[1]);
		pointF = m().I().Y().X(pointF);
		eUL state = m().U();
		Qy lastFigure = state.c().g().g().LastOrDefault();
		// With no figure yet, one is created from the state's t() value.
		if (lastFigure == null)
		{
			Qy item = Qy.B(state.t(), pointF);
			state.c().g().g().Add(item);
		}
		else
		{
			lastFigure.e(state.t(), pointF);
		}
		state.n(pointF);
	}
}
