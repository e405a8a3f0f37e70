/*
 * Base for the wrapper shapes built over SmartArt elements. The constructor resolves the element's
 * placeholder and name values, links to a parent that shares this base type, and caches layout
 * styles. CreateShape chooses the concrete wrapper from the element's kind string and returns null
 * for a missing or unlisted kind. Node collections come from the nearest SmartArtReplicator up the
 * parent chain, and AddNewNode adds to that collection.
 */
using Aspose.Slides;
using Aspose.Slides.SmartArt;

internal abstract class SmartArtShapeBase : PlaceholderShapeBase
{
	private ISmartArtNode node;

	private SmartArtShapeBase parentNode;

	protected SmartArtShapeBase(FillFormatContainer a, DocumentNode2 b)
		: base(a, b)
	{
		SetPrimaryShape(ShapeKind.PlaceholderKind.ResolveNode(GetElement()));
		SetSecondaryShape(ShapeKind.NameKind.ResolveNode(GetElement()));
		SetParent2(GetParent() as SmartArtShapeBase);
		cachedContent = PlaceholderShapeBase.CollectLayoutStyles(this);
	}

	internal ISmartArtNode GetNode2()
	{
		return node;
	}

	internal void SetNode(ISmartArtNode smartArtNode)
	{
		node = smartArtNode;
	}

	internal SmartArtShapeBase GetParent2()
	{
		return parentNode;
	}

	private void SetParent2(SmartArtShapeBase parentNode)
	{
		this.parentNode = parentNode;
	}

	public ShapeType GetShapeType()
	{
		IEquatableCssValue attributeValue = ShapeKind.FigureKind.ResolveNode(GetElement());
		int value = -1;
		if (attributeValue == null)
		{
			return (ShapeType)value;
		}
		// A missing attribute gives -1, while text that is not an integer gives 0, because
		// TryParse resets value when it fails.
		int.TryParse(attributeValue.GetStringValue(), out value);
		return (ShapeType)value;
	}

	internal override bool IsLayoutEligible
	{
		get
		{
			// A shape takes part in layout only when its parent is none of these three kinds.
			if (GetParent() is ShapeMarker2 || GetParent() is GroupShapeWrapper)
			{
				return false;
			}
			return !(GetParent() is SmartArtShapeBase);
		}
	}

	internal virtual ISmartArtNodeCollection GetNodeCollection()
	{
		SmartArtReplicator smartArt = GetParent() as SmartArtReplicator;
		if (smartArt == null)
		{
			// When the direct parent is not a SmartArtReplicator, the lookup recurses through the
			// SmartArt parent recorded by the constructor.
			return GetParent2().GetNodeCollection();
		}
		return smartArt.SmartArt().AllNodes;
	}

	internal static IComponentBinder CreateShape(FillFormatContainer container, ElementNode4 element)
	{
		ShapeKind4 shapeKind = ShapeKind4.FromElement(element);
		if (shapeKind == null)
		{
			return null;
		}
		string text = shapeKind.GetStringValue();
		switch (text)
		{
		case "GroupShape":
			return new GroupShapeWrapper(container, element);
		case "SmartArtShape":
			return new SmartArtFillApplier(container, element);
		case "SmartArtNode":
			return new SmartArtFrame(container, element);
		case "SmartArt":
			return new SmartArtReplicator(container, element);
		default:
			return null;
		}
	}

	internal static ISmartArtNode AddNewNode(SmartArtShapeBase shape)
	{
		return shape.GetNodeCollection().AddNode();
	}
}
