/*
 * Binds a gradient fill object to a PSD resource block through PsdDescriptorMapper. Attach stores
 * the block and loads the fill from it. Each change event on the fill writes the fill's properties
 * back into that block through Reset, and WriteTo appends the fill's shape layers to another
 * block's children.
 */
using System;
using System.Collections.Generic;

[StringValue]
internal sealed class ListControlAdapter : Processor
{
	private PsdResourceBlock resourceBlock;
	private GradientFillWrapper fill;

	public ListControlAdapter()
	{
		fill = new GradientFillWrapper();
		fill.AddChangedHandler2(new System.EventHandler(OnFillChanged));
	}

	private void OnFillChanged(object sender, System.EventArgs e)
	{
		Reset();
	}

	public override void Render(int[] pixels, ZenviNor.Rectangle bounds, int stride, ArgbColor4 color, ImageSource source)
	{
	}

	public override ChangeNotifier4 GetRoot()
	{
		return fill;
	}

	public override void SetRoot(ChangeNotifier4 root)
	{
		if (root == null || !(root is GradientFillWrapper))
		{
			throw new FormatException(ResourceStrings2.GetString(-923794732));
		}

		// The handler moves from the old fill to the new one, so only the current fill triggers
		// Reset.
		fill.RemoveChangedHandler2(new System.EventHandler(OnFillChanged));
		fill = (GradientFillWrapper)root;
		fill.AddChangedHandler2(new System.EventHandler(OnFillChanged));
	}

	public override void Attach(ContainerSegment segment)
	{
		// Attach must run before any fill change, because Reset hands this stored block to the
		// mapper.
		resourceBlock = (PsdResourceBlock)segment;
		PsdDescriptorMapper.ReadLayerItems(fill, segment);
	}

	public override void WriteTo(PsdResourceBlock block)
	{
		var children = new List<ContainerSegment>(block.GetChildren());
		PsdDescriptorMapper.AppendShapeLayers(fill, children);
		block.SetChildren(children.ToArray());
	}

	public override void Reset()
	{
		PsdDescriptorMapper.WriteLayerProperties(fill, resourceBlock);
	}

	public override int GetDepth()
	{
		return 1;
	}
}
