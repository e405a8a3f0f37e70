/*
 * Appends a shape's dashed outline to the list as extra shapes. DashedPathTracer is used when
 * e.dbyc().ceei() is non-zero, DashedStrokeConverter otherwise. With GetKeepWrapping, only the
 * entries added from the saved count onward pass through PathSegmentHelper.bban.
 */
using System.Collections.Generic;

internal sealed class ConversionStage : ShapeWrapper2
{
	internal ConversionStage(DrawingShape d, CollectOptions e) : base(d, e)
	{
	}

	protected override void AddShapeFragments(List<DrawingShape> d, DrawingShape e)
	{
		int count = d.Count;
		(((int)e.dbyc().ceei() != 0) ? new DashedPathTracer() : new DashedStrokeConverter()).AppendOutlines(d, e);
		if (this.GetKeepWrapping())
		{
			for (int i = count; i < d.Count; i++)
			{
				d[i] = PathSegmentHelper.bban(d[i]);
			}
		}
	}
}
