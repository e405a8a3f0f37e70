/*
 * Applies a shape reference's geometry, converted to the internal form, to the current brush
 * target; any other element type throws ArgumentException naming both types.
 */
using System;

internal sealed class ObjectHandler : ProcessorBase2 {
	public override void Process(Element5 element, bool flag, IRenderState state) {
		ShapeReference shape = element as ShapeReference;
		if (shape == null) {
			throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
		}
		state.GetBrush().GetTarget().Apply(GeometryConverter3.ToInternal(shape.GetGeometry()));
	}
}
