/*
 * Wraps a PatternFill as a two-part layer processor whose state moves between the fill and a
 * record's children through PsdDescriptorWriter. ApplyState must run before Reset, because only
 * ApplyState assigns source, and Reset writes the fill back into that record.
 */
using System.Collections.Generic;

[Label]
internal sealed class GradientOverlayHandler : RasterImageProcessor
{
	private PatternFill fill = new PatternFill();

	private NamedGroupRecord source;

	public override void SetSource(NamedGroupRecord child)
	{
		List<WmfObjectBase> list = new List<WmfObjectBase>(child.GetChildren());
		PsdDescriptorWriter.AddGeometryRecords(fill, list);
		child.SetChildren(list.ToArray());
	}

	public override int GetCount()
	{
		return 2;
	}

	public override void RenderPixels(int[] output, SelneNo.Rectangle region, int resolution, BlendMode tile, PsdLayer g)
	{
	}

	public override void Reset()
	{
		PsdDescriptorWriter.WriteShapeRecords(fill, source);
	}

	public override ObservableItem GetLayer()
	{
		return fill;
	}

	public override void SetLayer(ObservableItem value)
	{
		// Null and any type other than PatternFill both throw, so fill is never replaced by null.
		if (value == null || !(value is PatternFill))
		{
			throw new PsdFormatException2(StringTable.GetString(1522736157));
		}
		fill = (PatternFill)value;
	}

	public override void ApplyState(WmfObjectBase child)
	{
		source = (NamedGroupRecord)child;
		PsdDescriptorWriter.ReadShapeRecords(fill, child);
	}

	public GradientOverlayHandler()
	{
		fill.SetTitle(StringTable.GetString(1522727309));
	}
}
