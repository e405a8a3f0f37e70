/*
 * Builds SmartArt content: Apply adds a new node, then creates and applies a binder for each child
 * element. GetNodeCollection returns the base collection under a SmartArtReplicator parent,
 * otherwise the parent node's children.
 */
using Aspose.Slides;
using Aspose.Slides.SmartArt;

internal sealed class SmartArtFrame : SmartArtShapeBase, IComponentBinder
{
	internal override ISmartArtNodeCollection GetNodeCollection()
	{
		if (GetParent() is SmartArtReplicator)
		{
			return base.GetNodeCollection();
		}
		return GetParent2().GetNode2().ChildNodes;
	}

	public void Apply(ISlideComponent component, ITextFrame textFrame = null)
	{
		SetNode(SmartArtShapeBase.AddNewNode(this));
		for (int num = 0; num < GetElement().CountChildElements(); num++)
		{
			// Child elements are fetched 1-based, so loop index 0 maps to the first child.
			ElementNode4 element = GetElement().GetChildElement(num + 1) as ElementNode4;
			IComponentBinder binder = SmartArtShapeBase.CreateShape(this, element);
			if (binder is SmartArtFillApplier)
			{
				if (num < GetNode2().Shapes.Count)
				{
					ISmartArtShape shape = GetNode2().Shapes[num];
					binder.Apply(shape, GetNode2().TextFrame);
				}
			}
			binder?.Apply(null, null);
		}
	}
}
