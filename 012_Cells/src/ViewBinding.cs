/// <summary>
/// Ties a chart item to a shape entry created with the Chart kind. Synchronize copies the base
/// state first, then has this target copy from the other's target using the same context.
/// </summary>
internal sealed class ViewBinding : CellData {
	[Tracked]
	private ChartItem target;

	internal ViewBinding(ShapeCollection2 shapes, ChartItem chart) : base(shapes, ShapeKind4.Chart, shapes) {
		this.target = chart;
	}

	internal ChartItem GetTarget() {
		return this.target;
	}

	public ChartItem TargetValue() {
		return this.target;
	}

	internal void Synchronize(ViewBinding other, CopyContext context) {
		{
			base.CopyFrom(other, context);
			target.bwou(other.target, context);
		}
	}
}
