/*
 * Adapts a ShapeBase to the ShapeLayoutBase2 layout interface, answering most queries straight
 * from the shape's own properties. Sizes come from a cached SizeF that UpdateCachedSize refreshes.
 * It always reports itself as a text box, never as a picture or as rotated.
 */
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ShapeWrapper2 : ShapeLayoutBase2
{
	private readonly ShapeBase shape;

	internal ShapeWrapper2(ShapeBase shape)
	{
		this.shape = shape;
		// Seeds the cache with the shape's width and height, narrowed to float.
		cachedSize = new SizeF((float)shape.Width, (float)shape.Height);
	}

	internal override void Bind(TextboxNode node)
	{
		layoutSource = node;
	}

	internal override double PositionY
	{
		get
		{
			UpdateCachedSize();
			// PositionY yields the cached width, and PositionX yields the cached height.
			return cachedSize.Width;
		}
	}

	internal override double PositionX
	{
		get
		{
			UpdateCachedSize();
			return cachedSize.Height;
		}
	}

	internal override Node GetNode()
	{
		return shape;
	}

	internal override bool IsFloating
	{
		get
		{
			// True exactly when the anchor's wrap type is Inline.
			return shape.GetAnchorInfo().GetWrapType() == WrapType.Inline;
		}
	}

	internal override bool IsInlineShape()
	{
		return shape.IsImage;
	}

	internal override bool IsHidden
	{
		get
		{
			return ShapeLayoutBase2.HasImage(shape);
		}
	}

	internal override bool IsSpecial()
	{
		GroupShape2 group = shape.GetParentGroup();
		return group != null && group.IsTopLevel();
	}

	internal override bool HasImageData()
	{
		return shape.Hidden;
	}

	internal override string GetTitle()
	{
		return shape.HRef;
	}

	internal override string GetAltText()
	{
		return shape.Target;
	}

	internal override string GetLinkTarget()
	{
		return shape.ScreenTip;
	}

	internal override bool IsGroup()
	{
		return shape.IsGroupShape();
	}

	internal override bool IsPicture()
	{
		return false;
	}

	internal override bool IsTextBox()
	{
		return true;
	}

	internal override bool IsRotated()
	{
		return false;
	}

	internal override bool IsLocked()
	{
		// Only full Shape instances can answer. Any other ShapeBase yields false, both here and in
		// IsBehindText.
		Shape fullShape = shape as Shape;
		if (fullShape == null)
		{
			return false;
		}
		return fullShape.HasChart;
	}

	internal override bool IsBehindText()
	{
		Shape fullShape = shape as Shape;
		if (fullShape == null)
		{
			return false;
		}
		return fullShape.HasSmartArt;
	}

	internal override WrapType GetWrapType()
	{
		return shape.WrapType;
	}
}
