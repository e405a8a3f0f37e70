/*
 * Draws nothing with the Graphics and only passes the record's size to the options' t method.
 */
using System.Drawing;

internal sealed class PaintAdapter : Renderer
{
	public PaintAdapter()
	{
	}

	internal override void Draw(RecordBase4 record, Graphics graphics, DrawOptions options)
	{
		SizedRecord2				sized				= (SizedRecord2)record;
		options.t(sized.GetSize());
	}
}
