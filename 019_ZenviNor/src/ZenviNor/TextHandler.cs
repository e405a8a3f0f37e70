/*
 * Accepts only a ZvqValueHolder, otherwise throwing ArgumentException that names both types, and
 * hands its GetZvq value to the render state's brush.
 */
using System;

namespace ZenviNor;

internal sealed class TextHandler : ProcessorBase2
{
	public override void Process(Element5 element, bool flag, IRenderState state)
	{
		ZvqValueHolder obj = element as ZvqValueHolder ?? throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
		state.GetBrush().bfcg().dkrg(obj.GetZvq());
	}
}
