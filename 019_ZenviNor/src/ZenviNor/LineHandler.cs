/*
 * Accepts only an EntityReference2, otherwise throwing ArgumentException that names both types,
 * and passes its geometry, converted by GeometryConverter3.ToInternal, to the render state's
 * brush.
 */
using System;

namespace ZenviNor;

internal sealed class LineHandler : ProcessorBase2
{
	public override void Process(Element5 element, bool flag, IRenderState state)
	{
		EntityReference2 obj = element as EntityReference2 ?? throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
		state.GetBrush().bfcg().dksl(GeometryConverter3.ToInternal(obj.fgdm()));
	}
}
