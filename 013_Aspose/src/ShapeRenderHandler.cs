/*
 * Replaces the context's current stock object with a ClipData that keeps its data and flags but
 * takes the record's value as status; nothing is drawn.
 */
using Aspose.Drawing;

internal sealed class ShapeRenderHandler : PointDrawerBase
{
	public ShapeRenderHandler()
	{
	}

	internal override void RenderShape(StateBase state, Aspose.Drawing.Graphics gfx, DeviceContext context)
	{
		var record = (StyleHeaderRecord)state;
		var status = record.GetValue();

		if (context.StockObject() != null)
		{
			context.StockObject(new ClipData(context.StockObject().GetData(),
				context.StockObject().GetFlags(), status));
		}
	}
}
